/*
 * Code-behind for a WPF window that only loads its XAML layout and implements IWindow.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class NewAccessDeviceSetting : Window, IWindow
    {
        #region Constructors ==============================================================

        public NewAccessDeviceSetting()
        {
            // Builds the visual tree from markup; named XAML elements are null until this runs.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
