/*
 * Code-behind for the NCardsGroup view. The constructor loads its XAML content. A cancel click
 * handler closes the window, and the explicit IWindow members forward to the inherited window
 * members so callers can manage it through the interface.
 */
using System.Windows;


namespace TorriMex.Module.AccessSystem.Views
{
	/// <summary>
	/// NCardsGroup.xaml 的交互逻辑
	/// </summary>
	public partial class NCardsGroup : TorriMex.Common.Dialog.IWindow
	{
        public NCardsGroup()
		{
			this.InitializeComponent();
        }

        /// <summary>
        /// Closes the window with no other action, so nothing is saved or returned when cancelling.
        /// </summary>
        private void btCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        #region implement the IWindow interface
        void TorriMex.Common.Dialog.IWindow.Show()
        {
            Show();
        }

        void TorriMex.Common.Dialog.IWindow.Close()
        {
            // The simple name reaches the inherited Close, not this explicit member, so there is
            // no recursion.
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
