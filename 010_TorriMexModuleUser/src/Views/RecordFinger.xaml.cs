/*
 * Code-behind for the RecordFinger window: it builds its XAML content in the constructor and
 * implements IWindow by forwarding each member to Window.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.User.Views
{
    /// <summary>
    /// RecordFinger.xaml 的交互逻辑
    /// </summary>
    public partial class RecordFinger : Window, IWindow
    {
        public RecordFinger()
        {
            InitializeComponent();
        }

        void IWindow.Show()
        {
            Show();
        }

        void IWindow.Close()
        {
            // this.Close() resolves to Window.Close, because explicit IWindow members can only be
            // reached through an IWindow reference.
            this.Close();
        }

        bool IWindow.Activate()
        {
            return this.Activate();
        }

        object IWindow.DataContext { get => this.DataContext; set => this.DataContext = value; }

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
