/*
 * Code-behind for the PrivilegeEdit window. It builds the window from its markup and lets dialog
 * code drive it through IWindow, whose explicit members delegate to the window's own members.
 */
namespace TorriMex.Module.AccessSystem.Views
{
    /// <summary>
    /// PrivilegeEdit.xaml 的交互逻辑
    /// </summary>
    public partial class PrivilegeEdit : TorriMex.Common.Dialog.IWindow
    {
        public PrivilegeEdit()
        {
            InitializeComponent();
        }

        #region implement the IWindow interface
        void TorriMex.Common.Dialog.IWindow.Show()
        {
            // Show returns at once and leaves the window open alongside its owner.
            Show();
        }

        void TorriMex.Common.Dialog.IWindow.Close()
        {
            Close();
        }

        bool TorriMex.Common.Dialog.IWindow.Activate()
        {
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
