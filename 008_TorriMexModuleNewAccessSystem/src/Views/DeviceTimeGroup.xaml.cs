/*
 * Code-behind for a WPF window. After InitializeComponent loads its XAML, the explicit IWindow
 * members let code that knows only the interface drive the window.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// DeviceTimeGroup.xaml 的交互逻辑  
    /// </summary>
    public partial class DeviceTimeGroup : Window, IWindow
    {
        public DeviceTimeGroup()
        {
            InitializeComponent();
        }

        void IWindow.Show()
        {
            this.Show();
        }

        /// <summary>
        /// Forwards to Window.Close. A closed WPF window cannot be shown again, so reopening
        /// requires a new instance.
        /// </summary>
        void IWindow.Close()
        {
            this.Close();
        }

        bool IWindow.Activate()
        {
            return this.Activate();
        }

        object IWindow.DataContext
        {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
