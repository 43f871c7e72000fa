/*
 * Code-behind for a WPF UserControl rather than a Window, so it must be placed inside another view
 * to be seen, and it does not implement IWindow.
 */
#region using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using TorriMex.Common;

using Microsoft.Practices.Prism.Regions;

using TorriMex.Module.User;



using Sysania.Device;

#endregion

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// 新连网查询
    /// </summary>
    public partial class NewDataInquery : System.Windows.Controls.UserControl
    {
        public NewDataInquery()
        {
            // Loads the paired XAML content. Nothing else is configured here.
            InitializeComponent();

        }

    }
}
