/*
 * WPF window, also an IWindow, with no code beyond loading the layout declared in its XAML.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Controller.Views.YK
{
    /// <summary>
    /// YKCabinRemoteControl.xaml 的交互逻辑
    /// </summary>
    public partial class YKCabinRemoteControl : Window, IWindow
    {
        public YKCabinRemoteControl()
        {
            // Builds the declared controls and wires named fields before any other use.
            InitializeComponent();
        }
    }
}
