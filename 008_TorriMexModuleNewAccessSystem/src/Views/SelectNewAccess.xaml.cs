/*
 * Code-behind only loads the XAML; IWindow lets the container resolve it under 选择新联网控制器.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 选择新联网控制器: SelectNewAccessViewModel.
    /// </summary>
    public partial class SelectNewAccess : Window, IWindow
    {
        public SelectNewAccess()
        {
            InitializeComponent();
        }
    }
}
