/*
 * Defines QueryAttribute, a single-use property attribute that carries an optional parameter name
 * and a query type defaulting to QueryType.Equal. It sits alongside an alterAttr extension method
 * on strings.
 */
using System;

namespace TorriMex.ServiceOperation.Attr
{
    public static class AttStringExtensions
    {
        public static void alterAttr(this String Source, QueryType queryType)
        {

        }
     
    }
    [AttributeUsage(AttributeTargets.Property,AllowMultiple = false)]
    public class QueryAttribute : Attribute
    {
        private QueryType _queryType;
        public QueryAttribute()
        { queryType = QueryType.Equal; }
        public string parmName { get; set; }
        public QueryType queryType
        {
            get { return _queryType; }
            set
            {
                _queryType = value;                
            }
        }
       
    }
}
