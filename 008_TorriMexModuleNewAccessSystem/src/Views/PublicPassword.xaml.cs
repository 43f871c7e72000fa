/*
 * Code-behind for a WPF window that implements IWindow explicitly. Every interface member
 * delegates to the base Window, so callers can show it modally or modelessly and supply its
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// PublicPassword.xaml 的交互逻辑 
    /// </summary>
    public partial class PublicPassword : Window, IWindow
    {
        public PublicPassword()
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

        /// <summary>
        /// Reads and writes the window's own DataContext, which the bindings declared in its XAML
        /// resolve against.
        /// </summary>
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
