using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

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

        private void password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            ((ICommand)box.Tag).Execute(box.Password);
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
        /// This blocks until the window closes and returns its DialogResult, whereas Show returns
        /// at once and leaves the caller running.
        /// </summary>
        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
