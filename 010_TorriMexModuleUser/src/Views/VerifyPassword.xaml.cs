/*
 * Code-behind for the VerifyPassword window: it implements IWindow by forwarding to Window, and it
 * passes key-up events from passwordTxt to the view model's KeyUpCommand.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using TorriMex.Module.User.ViewModels;
using System.Windows.Input;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// VerifyPassword.xaml 的交互逻辑
    /// </summary>
    public partial class VerifyPassword : Window, IWindow
    {
        public VerifyPassword()
        {
            InitializeComponent();
        }

        private void passwordTxt_KeyUp(object sender, KeyEventArgs e)
        {
            // Requires a DataContext of type VerifyPasswordViewModel.
            ICommand keyUp = ((VerifyPasswordViewModel)DataContext).KeyUpCommand;
            // The whole KeyEventArgs is passed as the command parameter, so the view model can
            // check which key was released.
            keyUp.Execute(e);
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
