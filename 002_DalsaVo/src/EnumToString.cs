using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace DalsaVo
{
    /// <summary>
    /// Enum values and their [Description] texts, both ways.
    /// </summary>
    public static class EnumToString
    {
        /// <summary>
        /// The [Description] text, or the member name when there is none.
        /// </summary>
        public static string GetName(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attr = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr != null ? attr.Description : value.ToString();
        }

        /// <summary>
        /// The member whose [Description] text or name equals text.
        /// </summary>
        public static object GetValue(Type enumType, string text)
        {
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if ((attr != null && attr.Description == text) || field.Name == text)
                    return field.GetValue(null);
            }
            throw new ArgumentException(string.Format("{0} 中没有 {1}", enumType.Name, text));
        }

        public static List<EnumerationMember> GetEnumList<T>()
        {
            List<EnumerationMember> list = new List<EnumerationMember>();
            foreach (Enum value in Enum.GetValues(typeof(T)))
            {
                list.Add(new EnumerationMember { Value = value, Description = GetName(value) });
            }
            return list;
        }
    }

    /// <summary>
    /// One enum value with its display text, for list binding.
    /// </summary>
    public class EnumerationMember
    {
        public object Value { get; set; }

        public string Description { get; set; }
    }
}
