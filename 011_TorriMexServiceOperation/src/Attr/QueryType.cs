/*
 * Names the three comparison modes a query can use.
 */
namespace TorriMex.ServiceOperation.Attr
{
    public enum QueryType { 
        Equal,
        Like,
        within
    }
}
