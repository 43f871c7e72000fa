/*
 * Code-behind for the ChooseEmployee view. The constructor loads the content declared in XAML, and
 * each IWindow member forwards to the window's own inherited member, so code holding only an
 * IWindow reference can open, focus, bind and close it.
 */
using System.Windows;


namespace TorriMex.Module.AccessSystem.Views
{
	/// <summary>
	/// ChooseEmployee.xaml 的交互逻辑
	/// </summary>
	public partial class ChooseEmployee : TorriMex.Common.Dialog.IWindow
	{
        public ChooseEmployee()
		{
			this.InitializeComponent();
        }
        #region implement the IWindow interface
        void TorriMex.Common.Dialog.IWindow.Show()
        {
            // The simple name binds to the inherited public Show, not to this explicit interface
            // member, so the call does not recurse.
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
