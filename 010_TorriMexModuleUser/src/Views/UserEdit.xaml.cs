/*
 * Code-behind for the UserEdit window: it loads its XAML and implements IWindow explicitly, so
 * each interface call lands on the matching Window member.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// UserEdit.xaml 的交互逻辑
    /// </summary>
    public partial class UserEdit : Window, IWindow
    {
        public UserEdit()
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
            // Returns the result of Window.Activate, which tells whether the window was brought to
            // the foreground.
            return this.Activate();
        }

        object IWindow.DataContext { get => this.DataContext; set => this.DataContext = value; }

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
