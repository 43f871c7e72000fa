/*
 * Code-behind for the VerifyFinger window: it implements IWindow by forwarding to Window and, once
 * the window has loaded, runs the view model's InitCommand.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using TorriMex.Module.User.ViewModels;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// VerifyFinger.xaml 的交互逻辑
    /// </summary>
    public partial class VerifyFinger : Window, IWindow
    {
        public VerifyFinger()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must already be a VerifyFingerViewMode when this runs, or the cast or member
        /// access throws. Execute() is called with no parameter.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((VerifyFingerViewMode)DataContext).InitCommand.Execute();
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
