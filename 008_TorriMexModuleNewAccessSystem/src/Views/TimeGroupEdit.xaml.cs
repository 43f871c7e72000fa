/*
 * Window without logic of its own; IWindow lets the container hand it out under 新时段编辑.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// 新时段编辑: TimeGroupViewModel and LocalTimeGroupViewModel.
    /// </summary>
    public partial class TimeGroupEdit : Window, IWindow
    {
        public TimeGroupEdit()
        {
            InitializeComponent();
        }
    }
}
