/*
 * Defines a contract for objects that fill themselves from a DataRow.
 */
using System.Data;

namespace TorriMex.ServiceOperation
{
    interface IFillData
    {
        void fillData(DataRow row);
    }
}
