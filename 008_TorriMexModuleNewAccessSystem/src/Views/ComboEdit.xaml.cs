/*
 * A WPF window whose layout comes from its XAML markup. It exposes show, close, activate, modal
 * show and DataContext through IWindow, and each of those members forwards to the matching
 * inherited Window member.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// ComboEdit.xaml 的交互逻辑 
    /// </summary>
    public partial class ComboEdit : Window, IWindow
    {
        public ComboEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because this is an explicit implementation, this.Show() binds to Window.Show instead of
        /// calling itself again.
        /// </summary>
        void IWindow.Show()
        {
            this.Show();
        }

        void IWindow.Close()
        {
            this.Close();
        }

        bool IWindow.Activate()
        {
            return this.Activate();
        }

        object IWindow.DataContext
        {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
