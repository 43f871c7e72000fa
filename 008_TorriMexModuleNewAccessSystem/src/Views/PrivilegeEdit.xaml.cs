/*
 * A WPF window whose only code loads its XAML and maps each explicit IWindow member onto the
 * inherited Window member of the same name.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// PrivilegeEdit.xaml 的交互逻辑 
    /// </summary>
    public partial class PrivilegeEdit : Window, IWindow
    {
        /// <summary>
        /// The constructor runs InitializeComponent first, so the controls declared in the markup
        /// exist before any IWindow call arrives.
        /// </summary>
        public PrivilegeEdit()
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
