/*
 * Code-behind for a WPF window that only loads its XAML layout and implements IWindow.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class AccessDeviceRemoteOpenDoor : Window, IWindow
    {
        #region Constructors ==============================================================

        public AccessDeviceRemoteOpenDoor()
        {
            // Must run in the constructor so named XAML elements exist before anything uses them.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
