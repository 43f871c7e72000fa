/*
 * Window without logic of its own; IWindow lets NewAccessModule register it under 人员权限列表.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 人员权限列表: SelectPriViewModel and LocalSelectPriViewModel.
    /// </summary>
    public partial class SelectPri : Window, IWindow
    {
        public SelectPri()
        {
            InitializeComponent();
        }
    }
}
