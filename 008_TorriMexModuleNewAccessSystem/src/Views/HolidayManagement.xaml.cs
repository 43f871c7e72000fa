/*
 * Code-behind for a XAML-defined WPF window. It implements IWindow by forwarding Show, Close,
 * Activate, ShowDialog and DataContext to the Window base class, and it adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// HolidayManagement.xaml 的交互逻辑  
    /// </summary>
    public partial class HolidayManagement : Window, IWindow
    {
        public HolidayManagement()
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
        /// Blocks until the window closes and then returns DialogResult, which is null if nothing
        /// set it.
        /// </summary>
        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
