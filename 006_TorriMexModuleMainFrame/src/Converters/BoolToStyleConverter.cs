/*
 * BoolToValueConverter closed over Style so XAML can create it.
 */
using System.Windows;

namespace TorriMex.Module.MainFrame.Converters
{
    public class BoolToStyleConverter : TorriMex.Common.Converters.BoolToValueConverter<Style>
    {
    }
}
