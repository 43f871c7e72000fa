/*
 * WPF window typed as IWindow whose code-behind only loads its XAML.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class JLMLockerControl : Window, IWindow
    {
        public JLMLockerControl()
        {
            // Loads the markup so the window has content.
            InitializeComponent();
        }
    }
}
