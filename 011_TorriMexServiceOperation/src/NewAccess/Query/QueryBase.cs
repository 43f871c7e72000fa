/*
 * Builds a SQL where clause from the public properties of a query object that carry a Query
 * attribute. getParms collects each such property with a non-empty value. getQuery renders each
 * one as a like, in or equality test on the attribute's column. getInList prepares the values for
 * an in test. Subclasses only declare annotated properties.
 */
using TorriMex.ServiceOperation.Attr;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace TorriMex.ServiceOperation.NewAccess.Query
{
    public class QueryBase : IQuery
    {
        public QueryBase() { }

        /// <summary>
        /// Properties whose value is null or prints as empty text are skipped, so a query with
        /// nothing set returns an empty string. Only the first Query attribute of a property is
        /// used. Each fragment ends in " and", and cutting the last three characters removes the
        /// final "and". For example, devName ab and deviceType 2 give "where  dnm like '%ab%' and
        /// dt='2' ".
        /// </summary>
        public string getParms()
        {
            Dictionary<QueryAttribute, string> values = new Dictionary<QueryAttribute, string>();
            StringBuilder str = new StringBuilder();
            Type type = this.GetType();
            PropertyInfo[] propertyInfos = type.GetProperties();
            foreach (PropertyInfo mPropertyInfo in propertyInfos)
            {
                QueryAttribute[] infos = (QueryAttribute[])mPropertyInfo
                    .GetCustomAttributes(typeof(QueryAttribute), false);
                if (infos != null && infos.Length > 0)
                {
                    object vl = mPropertyInfo.GetValue(this, null);
                    if (vl != null && vl.ToString().Length > 0)
                    {
                        values.Add(infos[0], vl.ToString());
                    }
                }

            }
            if (values.Count > 0)
            {
                str.Append("where ");
                foreach (var val in values)
                {
                    str.Append(getQuery(val.Key, val.Value));
                }
                return str.ToString().Substring(0, str.Length - 3);
            }
            else
                return "";
        }

        public void alternative(string propertyName, QueryType queryType)
        {

        }

        /// <summary>
        /// Any type other than Like and within is written as a quoted equality, so numbers are
        /// compared as text, e.g. dt='2'. Single quotes in the value are doubled.
        /// </summary>
        private string getQuery(QueryAttribute att, string value)
        {
            switch (att.queryType)
            {
                case QueryType.Like:
                    return string.Format(" {0} like '%{1}%' and", att.parmName, value.Replace("'", "''"));
                case QueryType.within:
                    return string.Format(" {0} in({1}) and", att.parmName, getInList(value));
            }
            return string.Format(" {0}='{1}' and", att.parmName, value.Replace("'", "''"));
        }

        /// <summary>
        /// Integers are written bare in invariant form. Other items lose one pair of surrounding
        /// quotes and are then quoted again with inner quotes doubled, e.g. "1, 'x', o'k" gives
        /// 1,'x','o''k'. Blank items are dropped, so an all-blank value gives an empty list.
        /// </summary>
        private static string getInList(string value)
        {
            List<string> items = new List<string>();
            foreach (string part in value.Split(','))
            {
                string item = part.Trim();
                if (item.Length == 0)
                    continue;
                long number;
                if (long.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    items.Add(number.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                        item = item.Substring(1, item.Length - 2);
                    items.Add("'" + item.Replace("'", "''") + "'");
                }
            }
            return string.Join(",", items);
        }
    }
}
