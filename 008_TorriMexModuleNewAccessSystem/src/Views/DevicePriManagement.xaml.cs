/*
 * Connects a XAML-defined WPF window to IWindow. Each interface member is implemented explicitly
 * and hands its call to the inherited Window member of the same name.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// DevicePriManagement.xaml 的交互逻辑  
    /// </summary>
    public partial class DevicePriManagement : Window, IWindow
    {
        public DevicePriManagement()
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
        /// Assigning DataContext on the window lets the bindings in its markup resolve against the
        /// assigned object, because child elements inherit it.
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
