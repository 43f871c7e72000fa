using System;
using System.Globalization;
using System.Windows.Data;
using DalsaVo;

namespace TorriMex.Common.Converters
{
    /// <summary>
    /// Shows an enum value by its description; other values pass through.
    /// </summary>
    public class GetNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Enum ? EnumToString.GetName((Enum)value) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
