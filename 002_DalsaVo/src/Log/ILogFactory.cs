/*
 * Contract for a factory that creates an ILogger.
 */
namespace DalsaVo.Log
{
    public interface ILogFactory
    {
        ILogger CreateLogger();
    }
}
