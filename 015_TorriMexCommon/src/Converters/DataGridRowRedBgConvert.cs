using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TorriMex.Common.Converters
{
    /// <summary>
    /// Row background: red while the row's value is above 0 (rights not yet sent), else none.
    /// </summary>
    public class DataGridRowRedBgConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToInt32(value) > 0 ? Brushes.Red : Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
