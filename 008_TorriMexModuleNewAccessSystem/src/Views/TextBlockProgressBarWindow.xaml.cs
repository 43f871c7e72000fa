/*
 * Code-behind only loads the XAML; IWindow lets NewAccessModule register it under 任务进度展示窗体 for two
 * view models.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 任务进度展示窗体: CommonTextBlockProgressBarViewModel and TextBlockProgressBarViewModel.
    /// </summary>
    public partial class TextBlockProgressBarWindow : Window, IWindow
    {
        public TextBlockProgressBarWindow()
        {
            InitializeComponent();
        }
    }
}
