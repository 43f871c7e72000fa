/*
 * WPF window that ChartsModule registers under the DeviceList name; it satisfies IWindow through
 * explicit members, each of which calls the matching Window member.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Charts.Views
{
    /// <summary>
    /// DeviceList.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceList : Window, IWindow
    {
        /// <summary>
        /// Same forwarding as the other views.
        /// </summary>
        public DeviceList()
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

        bool IWindow.Activate()
        {
            return this.Activate();
        }

        object IWindow.DataContext
        {
            // DataContext passes straight through, so a view model assigned through IWindow
            // becomes the WPF binding source.
            get => this.DataContext; set => this.DataContext = value;
        }

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
