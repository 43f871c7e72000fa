/*
 * Code-behind for the UserVerifyEdit window: it loads its XAML and exposes show, close, activate,
 * modal display and the data context through IWindow.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// UserVerifyEdit.xaml 的交互逻辑
    /// </summary>
    public partial class UserVerifyEdit : Window, IWindow
    {
        public UserVerifyEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show() is Window.Show, which opens the window without blocking, unlike ShowDialog below.
        /// </summary>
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

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
