/*
 * Code-behind that lets callers holding only an IWindow reference open, close, focus or bind this
 * WPF window. Every IWindow member forwards to the same-named Window member.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// ComboManagement.xaml 的交互逻辑  
    /// </summary>
    public partial class ComboManagement : Window, IWindow
    {
        public ComboManagement()
        {
            InitializeComponent();
        }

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

        /// <summary>
        /// Opens the window modally and returns its DialogResult after it closes, so the caller
        /// waits here until then.
        /// </summary>
        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
