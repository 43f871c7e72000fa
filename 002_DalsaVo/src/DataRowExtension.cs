using System.Collections.Generic;
using System.Data;

namespace DalsaVo
{
    /// <summary>
    /// Column values of server rows, which arrive as text; a null or blank cell gives the default.
    /// </summary>
    public static class DataRowExtension
    {
        /// <summary>
        /// A column the query did not select reads as empty (device rows come from several column lists).
        /// </summary>
        public static string stringValue(this DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? row[column].ToString() : string.Empty;
        }

        public static int intValue(this DataRow row, string column)
        {
            string s = row[column].ToString();
            return string.IsNullOrWhiteSpace(s) ? 0 : int.Parse(s);
        }

        public static byte byteValue(this DataRow row, string column)
        {
            string s = row[column].ToString();
            return string.IsNullOrWhiteSpace(s) ? (byte)0 : byte.Parse(s);
        }

        public static ulong ulongValue(this DataRow row, string column)
        {
            string s = row[column].ToString();
            return string.IsNullOrWhiteSpace(s) ? 0 : ulong.Parse(s);
        }

        public static List<T> list<T>(this DataTable table) where T : IFillData<T>, new()
        {
            List<T> result = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                item.fillData(row);
                result.Add(item);
            }
            return result;
        }
    }
}
