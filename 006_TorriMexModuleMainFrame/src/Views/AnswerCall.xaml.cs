/*
 * Forwards each IWindow member to the AnswerCall window's own member of the same name.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// AnswerCall.xaml 的交互逻辑
    /// </summary>
    public partial class AnswerCall : IWindow
    {
        public AnswerCall()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Explicit implementation, so unqualified Show() binds to the window's own Show, not
        /// recursively to IWindow.Show.
        /// </summary>
        void IWindow.Show() => Show();
        void IWindow.Close() => Close();
        bool IWindow.Activate() => Activate();
        object IWindow.DataContext { get => this.DataContext; set => this.DataContext = value; }
        bool? IWindow.ShowDialog() => ShowDialog();
    }
}
