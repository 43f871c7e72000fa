using System.Windows.Controls;

namespace TorriMex.Common.CustomControl
{
    /// <summary>
    /// Text box of the connection settings window; no watermark text is set there.
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
    }
}
