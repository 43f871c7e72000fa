/*
 * Code-behind for the UserRelatedEquipment window: it loads its XAML and implements IWindow
 * explicitly, so the window is driven through that interface.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// UserRelatedEquipment.xaml 的交互逻辑
    /// </summary>
    public partial class UserRelatedEquipment : Window, IWindow
    {
        public UserRelatedEquipment()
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

        /// <summary>
        /// Reads and writes FrameworkElement.DataContext directly, so a value set here is what the
        /// XAML bindings read.
        /// </summary>
        object IWindow.DataContext { get => this.DataContext; set => this.DataContext = value; }

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
