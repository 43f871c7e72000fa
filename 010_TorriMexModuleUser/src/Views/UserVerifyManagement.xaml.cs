/*
 * Code-behind for the UserVerifyManagement window: it loads its XAML and implements IWindow
 * explicitly, with every member delegating to the Window member of the same name.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// UserVerifyManagement.xaml 的交互逻辑
    /// </summary>
    public partial class UserVerifyManagement : Window, IWindow
    {
        public UserVerifyManagement()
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

        object IWindow.DataContext { get => this.DataContext; set => this.DataContext = value; }

        /// <summary>
        /// Modal: returns only after the window closes, with its DialogResult.
        /// </summary>
        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
