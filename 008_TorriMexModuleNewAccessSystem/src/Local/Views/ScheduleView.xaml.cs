// Prism库类
using Microsoft.Practices.Prism.Commands;

// 系统内部类
using TorriMex.Common.Dialog;
namespace TorriMex.Module.NewAccessSystem.Local.Views
{
    /// <summary>
    /// ScheduleView.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleView : System.Windows.Window, IWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ScheduleView()
        {
            // Builds the window's controls from its XAML markup before IWindow callers can show or
            // bind it.
            InitializeComponent();

        }


        #region EVENT CONTROL
        /// <summary>
        /// The explicit implementations forward to the Window's own members. The unqualified calls
        /// bind to those members, so none of them recurses into itself.
        /// </summary>
        void IWindow.Show()
        {
            Show();
        }

        void IWindow.Close()
        {
            Close();
        }
        bool IWindow.Activate()
        {
            return Activate();
        }
        object IWindow.DataContext
        {
            get
            {
                return this.DataContext;
            }
            set
            {
                this.DataContext = value;
            }
        }
        /// <summary>
        /// Blocks until the window closes, then passes back the nullable result of the inherited
        /// ShowDialog unchanged.
        /// </summary>
        bool? IWindow.ShowDialog()
        {
            return ShowDialog();
        }
        #endregion

    }
}
