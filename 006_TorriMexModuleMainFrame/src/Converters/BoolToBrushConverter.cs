/*
 * Fixes BoolToValueConverter to Brush so XAML, lacking generics, can instantiate it.
 */
using System.Windows.Media;

namespace TorriMex.Module.MainFrame.Converters
{
    public class BoolToBrushConverter : TorriMex.Common.Converters.BoolToValueConverter<Brush>
    {
    }
}
