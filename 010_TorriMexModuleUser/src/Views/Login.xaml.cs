using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Input;

namespace TorriMex.Module.User.Views
{
    public partial class Login : Window, IWindow
    {
        public Login()
        {
            InitializeComponent();
        }

        private void passwordTxt_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ICommand)passwordTxt.Tag).Execute(passwordTxt.Password);
        }
    }
}
