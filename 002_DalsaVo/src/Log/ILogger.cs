/*
 * Declares a logger interface that has no members.
 */
namespace DalsaVo.Log
{
    public interface ILogger
    {
    }
}
