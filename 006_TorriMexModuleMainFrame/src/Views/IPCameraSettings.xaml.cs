/*
 * IPCameraSettings window implementing IWindow; the constructor calls InitializeComponent, which
 * builds the controls from its XAML.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// IPCameraSettings.xaml 的交互逻辑
    /// </summary>
    public partial class IPCameraSettings : Window, IWindow
    {
        public IPCameraSettings()
        {
            InitializeComponent();
        }
    }
}
