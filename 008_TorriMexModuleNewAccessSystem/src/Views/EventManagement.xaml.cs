/*
 * A WPF window built from XAML that implements IWindow explicitly. Each interface call passes to
 * the inherited Window member, so the window can be managed without referencing its concrete type.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// EventManagement.xaml 的交互逻辑
    /// </summary>
    public partial class EventManagement : Window, IWindow
    {
        public EventManagement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Show is modeless: it returns immediately and the window stays open beside other windows,
        /// unlike ShowDialog below.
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
