/*
 * Controller selection dialog. OK simply closes, while Cancel first clears the list's selected
 * item, so the selection is empty after a cancel.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.Controller.Views
{
    public partial class SelectController : Window, IWindow
    {
        public SelectController()
        {
            InitializeComponent();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            controllerList.SelectedItem = null;
            Close();
        }
    }
}
