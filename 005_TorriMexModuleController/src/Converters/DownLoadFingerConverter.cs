/*
 * Converts a DoorType to Visibility. It gives Visible for any door type except doubleInOut, TwoIn,
 * ThreeIn, ThreeOut and TwoOut, and Hidden otherwise.
 */
using TorriMex.ServiceOperation.Device;
using System;
using System.Windows;
using System.Windows.Data;

namespace TorriMex.Module.Controller.Converters
{
    public class DownLoadFingerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                    System.Globalization.CultureInfo culture)
        {
            // Hidden is the fallback, so null or non-DoorType values hide the element while it
            // keeps its layout space.
            Visibility result = Visibility.Hidden;
            if(value != null)
            {
                if(value is DoorType)
                {
                    if ((DoorType)value != DoorType.doubleInOut
                        && (DoorType)value != DoorType.TwoIn  
                  && (DoorType)value != DoorType.ThreeIn
                 && (DoorType)value != DoorType.ThreeOut 
                  && (DoorType)value != DoorType.TwoOut)
                    {
                        result = Visibility.Visible;
                    }
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                                System.Globalization.CultureInfo culture)
        {
            // Only one-way use works; a binding that writes back would throw here.
            throw new NotImplementedException();
        }
    }
}
