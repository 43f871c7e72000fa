/*
 * FingerSettings window that implements IWindow and holds no code beyond loading its XAML in the
 * constructor.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// FingerSettings.xaml 的交互逻辑
    /// </summary>
    public partial class FingerSettings : Window, IWindow
    {
        public FingerSettings()
        {
            InitializeComponent();
        }
    }
}
