using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Input;

namespace TorriMex.Module.Controller.Views
{
    public partial class AddPhone : Window, IWindow
    {
        #region Constructors ==============================================================

        /// <summary>
        /// Loads the XAML layout; named fields are unset until this call.
        /// </summary>
        public AddPhone()
        {
            InitializeComponent();
        }

        #endregion Constructors

        private void passwordTxt_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((ICommand)passwordTxt.Tag).Execute(passwordTxt.Password);
        }
    }
}
