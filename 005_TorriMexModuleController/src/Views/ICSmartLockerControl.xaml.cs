/*
 * Code-behind for a WPF window that only loads its XAML markup and implements IWindow.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class ICSmartLockerControl : Window, IWindow
    {
        #region Constructors ==============================================================

        public ICSmartLockerControl()
        {
            // Builds the window content from the paired XAML file.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
