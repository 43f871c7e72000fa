using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.Controller.Views
{
    public partial class CopyDeviceData : Window, IWindow
    {
        public CopyDeviceData()
        {
            InitializeComponent();
            // A running request may not be left until the view model allows it.
            Closing += (s, e) => e.Cancel = !closeButton.IsEnabled;
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
