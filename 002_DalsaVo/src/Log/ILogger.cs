namespace DalsaVo.Log
{
    /// <summary>
    /// A logger made by ILogFactory.
    /// </summary>
    public interface ILogger
    {
    }
}
