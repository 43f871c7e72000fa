/*
 * Lets the DicManagement window be used as an IWindow by forwarding each interface member to its
 * own member of the same name.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// DicManagement.xaml 的交互逻辑
    /// </summary>
    public partial class DicManagement : IWindow
    {
        public DicManagement()
        {
            InitializeComponent();
        }
        void IWindow.Show() => Show();
        void IWindow.Close() => Close();
        bool IWindow.Activate() => Activate();
        /// <summary>
        /// Reads and writes the window's own DataContext, so a value set through IWindow reaches
        /// its bindings.
        /// </summary>
        object IWindow.DataContext { get => this.DataContext; set => this.DataContext = value; }
        bool? IWindow.ShowDialog() => ShowDialog();
    }
}
