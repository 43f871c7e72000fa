/*
 * Turns the values of a multi-binding into a SolidColorBrush. With two values, an event level and
 * a bool, an Emergency level with true gets EnvironmentInfo.tEmergencyColor and every other such
 * pair gets tNormalColor. With a single event level the brush uses bSelectColor. Any other input
 * gives black. Each color setting is a string parsed as a signed ARGB integer.
 */
using TorriMex.Basic;
using TorriMex.ServiceOperation.Event;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace TorriMex.Module.MainFrame.Converters
{
    /// <summary>
    /// Converts a given EventLevel to One Color Which can be choosen in the envionment
    /// </summary>
    public class EventLevelColorConverter:IMultiValueConverter
    {
        private System.Drawing.Color getEventForeground(EventLevel el)
        {
            switch (el)
            {
                case EventLevel.Emergency:
                    // int.Parse throws FormatException on a setting that is not an integer; for
                    // example -65536 is 0xFFFF0000, which is opaque red.
                    return System.Drawing.Color.FromArgb(int.Parse(EnvironmentInfo.tEmergencyColor));
                default:
                    return System.Drawing.Color.FromArgb(int.Parse(EnvironmentInfo.tNormalColor));
                   
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            System.Drawing.Color forecolor = System.Drawing.Color.Black;
            if (values.Length == 2 && values[0] is EventLevel && values[1] is bool)
            {
                bool isSend = (bool)values[1];
                // A false flag falls through to the normal color, even for an Emergency level.
                if (isSend)
                { 
                    forecolor = getEventForeground((EventLevel)values[0]); //根据事件级别获取颜色
                }
                else 
                { forecolor = System.Drawing.Color.FromArgb(int.Parse(EnvironmentInfo.tNormalColor)); }
            }

            if (values.Length == 1 && values[0] is EventLevel)
            {
                forecolor = System.Drawing.Color.FromArgb(int.Parse(EnvironmentInfo.bSelectColor));
            }

            // Copies each channel from the System.Drawing color into a WPF color.
            return new SolidColorBrush(System.Windows.Media.Color.FromArgb(forecolor.A, forecolor.R, forecolor.G, forecolor.B));
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
