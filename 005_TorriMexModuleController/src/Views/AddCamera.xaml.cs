/*
 * Window that implements IWindow and has no logic beyond loading its XAML layout.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Controller.Views
{
    /// <summary>
    /// AddCamera.xaml 的交互逻辑
    /// </summary>
    public partial class AddCamera : Window,IWindow
    {
        public AddCamera()
        {
            // Creates the declared controls and connects named fields to them.
            InitializeComponent();
        }
    }
}
