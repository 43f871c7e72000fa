/*
 * Non-generic BoolToValueConverter for Cursor values, declarable as a XAML resource.
 */
using System.Windows.Input;

namespace TorriMex.Module.MainFrame.Converters
{
    public class BoolToCursorConverter : TorriMex.Common.Converters.BoolToValueConverter<Cursor>
    {
    }
}
