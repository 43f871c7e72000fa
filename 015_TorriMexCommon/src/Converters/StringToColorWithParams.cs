using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TorriMex.Common.Converters
{
    /// <summary>
    /// A brush of the colour named by the converter parameter, e.g. ConsoleColor.Blue.
    /// </summary>
    public class StringToColorWithParams : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(parameter.ToString()));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
