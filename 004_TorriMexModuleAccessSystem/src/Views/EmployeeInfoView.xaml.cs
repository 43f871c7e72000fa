/*
 * Code-behind for EmployeeInfoView. Its constructor only loads the content declared in XAML.
 */
namespace TorriMex.Module.AccessSystem.Views
{
    /// <summary>
    /// EmployeeInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class EmployeeInfoView
    {
        public EmployeeInfoView()
        {
            InitializeComponent();
        }
    }
}
