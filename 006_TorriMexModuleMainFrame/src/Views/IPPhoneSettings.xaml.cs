/*
 * IPPhoneSettings window, an IWindow whose code-behind does nothing but load the layout from its
 * XAML.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// IPPhoneSettings.xaml 的交互逻辑
    /// </summary>
    public partial class IPPhoneSettings : Window, IWindow
    {
        public IPPhoneSettings()
        {
            InitializeComponent();
        }
    }
}
