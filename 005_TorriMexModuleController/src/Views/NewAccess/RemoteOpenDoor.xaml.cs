/*
 * Window implementing IWindow; all of its content and behaviour come from the matching XAML
 * markup.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Controller.Views.NewAccess
{
    /// <summary>
    /// RemoteOpenDoor.xaml 的交互逻辑
    /// </summary>
    public partial class RemoteOpenDoor : Window, IWindow
    {
        public RemoteOpenDoor()
        {
            // Generated from the XAML; builds the declared elements and assigns named fields.
            InitializeComponent();
        }
    }
}
