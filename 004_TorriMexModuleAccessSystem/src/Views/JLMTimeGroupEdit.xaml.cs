/*
 * Code-behind for the JLMTimeGroupEdit view. It loads the XAML-declared content on construction
 * and exposes the window through IWindow by forwarding each interface member to the inherited
 * implementation of the same name.
 */
using System.Windows;

namespace TorriMex.Module.AccessSystem.Views
{
	/// <summary>
	/// JLMTimeGroupEdit.xaml 的交互逻辑
	/// </summary>
	public partial class JLMTimeGroupEdit : TorriMex.Common.Dialog.IWindow
	{
        public JLMTimeGroupEdit()
		{
			// This must run before the window is shown or bound, because it creates the elements
			// declared in XAML.
			this.InitializeComponent();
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
