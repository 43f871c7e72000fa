/*
 * Code-behind for PrivilegeView. The constructor loads its XAML content, and IWindow is
 * implemented explicitly, with each member forwarding to the same-named inherited window member
 * for callers that hold only the interface.
 */
using System.Windows;

namespace TorriMex.Module.AccessSystem.Views
{
    /// <summary>
    /// PrivilegeView.xaml 的交互逻辑
    /// </summary>
    public partial class PrivilegeView : TorriMex.Common.Dialog.IWindow
    {
        public PrivilegeView()
        {
            InitializeComponent();
        }

        #region implement the IWindow interface
        void TorriMex.Common.Dialog.IWindow.Show()
        {
            Show();
        }

        void TorriMex.Common.Dialog.IWindow.Close()
        {
            Close();
        }

        bool TorriMex.Common.Dialog.IWindow.Activate()
        {
            // Passes back the inherited Activate result, which tells the caller whether the window
            // was brought to the foreground.
            return Activate();
        }

        object TorriMex.Common.Dialog.IWindow.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        bool? TorriMex.Common.Dialog.IWindow.ShowDialog()
        {
            return ShowDialog();
        }
        #endregion
    }
}
