/*
 * Code-behind for a user control whose content comes entirely from its XAML markup, adding no
 * logic of its own.
 */
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.Commands.CustomControl
{
    public partial class SysaniaLinkButton : UserControl
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SysaniaLinkButton()
        {
            // Builds the control's content from its XAML markup.
            InitializeComponent();
        }
        #endregion
    }
}
