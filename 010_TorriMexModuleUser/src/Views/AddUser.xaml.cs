/*
 * Code-behind for the add-user window: it loads its XAML and implements IWindow explicitly,
 * forwarding each member to the Window member of the same name.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// AddUser.xaml 的交互逻辑
    /// </summary>
    public partial class AddUser : Window, IWindow
    {
        public AddUser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show() here binds to Window.Show, not to this explicit member, so the call does not
        /// recurse.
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
