/*
 * WPF window typed as IWindow whose code-behind only loads its XAML.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Controller.Views
{
    public partial class AccessGroupSetting : Window, IWindow
    {
        public AccessGroupSetting()
        {
            // Builds the window content from markup.
            InitializeComponent();
        }
    }
}
