/*
 * Code-behind for a WPF window that adds no logic of its own and implements IWindow.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class AccessDeviceRemoteControl : Window, IWindow
    {
        #region Constructors ==============================================================

        public AccessDeviceRemoteControl()
        {
            // Loads the window's XAML markup; without it the window shows none of its declared
            // content.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
