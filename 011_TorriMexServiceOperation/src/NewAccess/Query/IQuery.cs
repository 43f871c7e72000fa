/*
 * Implementers return their query parameters as one string through getParms.
 */
namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public interface IQuery
    {
        string getParms();
    }

}
