/*
 * Non-generic BoolToValueConverter over Object, for picking arbitrary values from XAML.
 */
using System;
using System.Windows;

namespace TorriMex.Module.MainFrame.Converters
{
    public class BoolToObjectConverter : TorriMex.Common.Converters.BoolToValueConverter<Object>
    {
    }
}
