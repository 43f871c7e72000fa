/*
 * Code-behind for the BasicSettings window, an IWindow whose constructor just builds the UI
 * declared in its XAML.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// BasicSettings.xaml 的交互逻辑
    /// </summary>
    public partial class BasicSettings : Window, IWindow
    {
        public BasicSettings()
        {
            InitializeComponent();
        }
    }
}
