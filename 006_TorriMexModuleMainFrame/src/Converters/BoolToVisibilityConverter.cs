/*
 * BoolToValueConverter closed over Visibility so XAML can create it.
 */
using System.Windows;

namespace TorriMex.Module.MainFrame.Converters
{
    public class BoolToVisibilityConverter : TorriMex.Common.Converters.BoolToValueConverter<Visibility>
    {
    }
}
