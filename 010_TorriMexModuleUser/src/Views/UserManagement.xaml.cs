/*
 * Code-behind for the UserManagement window: apart from loading its XAML, it only adapts Window to
 * IWindow through explicit members that forward to Window.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// UserManagement.xaml 的交互逻辑
    /// </summary>
    public partial class UserManagement : Window, IWindow
    {
        public UserManagement()
        {
            // Builds the controls declared in UserManagement.xaml before any DataContext is
            // assigned through IWindow.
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

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
