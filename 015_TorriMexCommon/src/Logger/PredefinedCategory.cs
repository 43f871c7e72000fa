namespace TorriMex.Common.Logger
{
    /// <summary>
    /// Named by the PLogger alias of the main frame views; no category is used yet.
    /// </summary>
    public enum PredefinedCategory
    {
    }
}
