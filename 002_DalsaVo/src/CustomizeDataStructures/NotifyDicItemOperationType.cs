/*
 * Internal labels for dictionary changes: add, remove and clear.
 */
namespace DalsaVo.CustomizeDataStructures
{
    internal enum NotifyDicItemOperationType
    {
        Add = 0,
        Remove,
        Clear,
    }
}
