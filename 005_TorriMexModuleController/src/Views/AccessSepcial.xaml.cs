/*
 * Window that implements IWindow; all of its content comes from the paired XAML file.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class AccessSepcial : Window, IWindow
    {
        #region Constructors ==============================================================

        public AccessSepcial()
        {
            // Without this call the window opens blank and its named elements stay null.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
