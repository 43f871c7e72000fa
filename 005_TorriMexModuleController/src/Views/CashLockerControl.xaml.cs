/*
 * Code-behind for a WPF window with no logic of its own, exposed through IWindow.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class CashLockerControl : Window, IWindow
    {
        #region Constructors ==============================================================

        public CashLockerControl()
        {
            // Loads the XAML layout; skipping it leaves the window empty.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
