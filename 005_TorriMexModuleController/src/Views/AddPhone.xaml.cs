/*
 * Code-behind for a WPF window that only loads its XAML layout and implements IWindow.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class AddPhone : Window, IWindow
    {
        #region Constructors ==============================================================

        public AddPhone()
        {
            // Loads the markup before the constructor returns, so callers get a fully built
            // window.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
