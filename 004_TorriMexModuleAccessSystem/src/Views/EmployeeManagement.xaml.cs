/*
 * Code-behind for the EmployeeManagement view. The constructor loads its XAML content. Explicit
 * IWindow members forward Show, Close, Activate, ShowDialog and DataContext to the inherited
 * window, so callers can drive it through the interface alone.
 */
using System.Windows;

namespace TorriMex.Module.AccessSystem.Views
{
    /// <summary>
    /// EmployeeManagement.xaml 的交互逻辑
    /// </summary>
    public partial class EmployeeManagement : TorriMex.Common.Dialog.IWindow
    {
        public EmployeeManagement()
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
            return Activate();
        }

        object TorriMex.Common.Dialog.IWindow.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        bool? TorriMex.Common.Dialog.IWindow.ShowDialog()
        {
            // Returns whatever the inherited modal ShowDialog returns. The call blocks the caller
            // until this window closes.
            return ShowDialog();
        }
        #endregion
    }
}
