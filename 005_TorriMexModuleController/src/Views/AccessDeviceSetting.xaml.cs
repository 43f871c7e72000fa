/*
 * Code-behind for a WPF window with no behaviour beyond loading its markup, exposed as IWindow.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class AccessDeviceSetting : Window, IWindow
    {
        #region Constructors ==============================================================

        public AccessDeviceSetting()
        {
            // Builds the visual tree from the paired XAML file.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
