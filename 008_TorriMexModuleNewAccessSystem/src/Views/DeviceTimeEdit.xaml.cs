/*
 * A WPF window whose only code wires IWindow onto the base Window. Show, Close, Activate,
 * ShowDialog and DataContext each forward unchanged.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// DeviceTimeEdit.xaml 的交互逻辑  
    /// </summary>
    public partial class DeviceTimeEdit : Window, IWindow
    {
        public DeviceTimeEdit()
        {
            InitializeComponent();
        }

        void IWindow.Show()
        {
            this.Show();
        }

        void IWindow.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Returns Window.Activate's result, which is true when the window was brought to the
        /// foreground and activated.
        /// </summary>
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
