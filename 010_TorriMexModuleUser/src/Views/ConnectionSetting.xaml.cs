/*
 * Code-behind for the connection-settings window, which loads its XAML and lets code holding an
 * IWindow show, close, activate or open it modally and set its data context.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// ConnectionSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectionSetting : Window, IWindow
    {
        public ConnectionSetting()
        {
            InitializeComponent();
        }

        void IWindow.Show()
        {
            Show();
        }

        void IWindow.Close()
        {
            this.Close();
        }

        bool IWindow.Activate()
        {
            return this.Activate();
        }

        object IWindow.DataContext { get => this.DataContext; set => this.DataContext = value; }

        /// <summary>
        /// Blocks until the window closes and returns its DialogResult.
        /// </summary>
        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
