/*
 * Code-behind for the EmployeeEdit view. It loads its XAML content in the constructor and
 * implements IWindow explicitly, with every member passing straight through to the matching
 * inherited window member.
 */
namespace TorriMex.Module.AccessSystem.Views
{
    /// <summary>
    /// EmployeeEdit.xaml 的交互逻辑
    /// </summary>
    public partial class EmployeeEdit : TorriMex.Common.Dialog.IWindow
    {
        public EmployeeEdit()
        {
            InitializeComponent();
        }
        #region implement the IWindow interface
        void TorriMex.Common.Dialog.IWindow.Show()
        {
            Show();
        }

        void TorriMex.Common.Dialog.IWindow.Close()
        {
            Close();
        }

        bool TorriMex.Common.Dialog.IWindow.Activate()
        {
            return Activate();
        }

        object TorriMex.Common.Dialog.IWindow.DataContext
        {
            // Writes the inherited DataContext, so a value set through the interface is what this
            // view's XAML bindings resolve against.
            get { return DataContext; }
            set { DataContext = value; }
        }

        bool? TorriMex.Common.Dialog.IWindow.ShowDialog()
        {
            return ShowDialog();
        }
        #endregion
    }
}
