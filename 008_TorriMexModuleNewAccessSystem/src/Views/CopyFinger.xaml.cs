/*
 * Code-behind for a WPF window. The constructor builds the content declared in XAML, and the
 * explicit IWindow members pass each call directly to the base Window.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// CopyFinger.xaml 的交互逻辑  
    /// </summary>
    public partial class CopyFinger : Window, IWindow
    {
        /// <summary>
        /// InitializeComponent creates the elements declared in the markup, so it has to run before
        /// the window is used.
        /// </summary>
        public CopyFinger()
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

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
