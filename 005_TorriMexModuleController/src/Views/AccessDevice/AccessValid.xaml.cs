/*
 * WPF window implementing IWindow; its constructor only builds the content declared in its XAML.
 */
using TorriMex.Common.Dialog;
using System.Windows;
using System.Windows.Controls;

namespace TorriMex.Module.Controller.Views.AccessDevice
{
    /// <summary>
    /// AccessValid.xaml 的交互逻辑
    /// </summary>
    public partial class AccessValid : Window,IWindow
    {
        public AccessValid()
        {
            // Named XAML elements are not available until this call returns.
            InitializeComponent();
        }
    }
}
