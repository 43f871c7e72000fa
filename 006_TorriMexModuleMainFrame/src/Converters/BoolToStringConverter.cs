/*
 * BoolToValueConverter closed over string so XAML can create it.
 */
namespace TorriMex.Module.MainFrame.Converters
{
    public class BoolToStringConverter : TorriMex.Common.Converters.BoolToValueConverter<string>
    {
    }
}
