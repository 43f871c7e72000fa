/*
 * Code-behind for the change-password window: it loads its XAML and exposes the window through
 * IWindow, with each explicit member delegating to the matching Window member.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// ChangeUserPassword.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeUserPassword : Window,IWindow
    {
        public ChangeUserPassword()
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

        /// <summary>
        /// Assigning through IWindow sets the window's own DataContext, which is the binding source
        /// for its XAML.
        /// </summary>
        object IWindow.DataContext { get => this.DataContext; set => this.DataContext = value; }

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
