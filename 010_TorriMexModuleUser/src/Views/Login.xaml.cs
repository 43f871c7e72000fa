/*
 * Code-behind of the login window, registered under WindowNames.Login; it only loads its XAML.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    public partial class Login : Window, IWindow
    {
        public Login()
        {
            InitializeComponent();
        }
    }
}
