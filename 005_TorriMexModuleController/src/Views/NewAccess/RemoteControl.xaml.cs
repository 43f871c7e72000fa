/*
 * WPF window, also an IWindow, whose constructor only loads the layout declared in its XAML file.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Controller.Views.NewAccess
{
    /// <summary>
    /// RemoteControl.xaml 的交互逻辑
    /// </summary>
    public partial class RemoteControl : Window, IWindow
    {
        public RemoteControl()
        {
            // Anything that touches named XAML elements must come after this call.
            InitializeComponent();
        }
    }
}
