// Prism库类
using Microsoft.Practices.Prism.Commands;

// 系统内部类
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Local.Views
{
    /// <summary>
    /// HollidayItemView.xaml 的交互逻辑
    /// </summary>
    public partial class HollidayItemView :System.Windows.Window,  IWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public HollidayItemView()
        {
            // Builds the window's controls from its XAML markup; this runs before any IWindow
            // member is used.
            InitializeComponent();

        }


        #region EVENT CONTROL
        /// <summary>
        /// These are explicit IWindow members, so they can be reached only through the interface.
        /// Each unqualified call binds to the inherited Window member, not back to the interface
        /// member.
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
        /// <summary>
        /// Maps to the inherited WPF DataContext, so bindings in the XAML see the view model set
        /// through IWindow.
        /// </summary>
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
        bool? IWindow.ShowDialog()
        {
            return ShowDialog();
        }
        #endregion

    }
}
