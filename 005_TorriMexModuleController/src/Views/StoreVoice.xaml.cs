/*
 * Loads the dialog's XAML; Window's public members satisfy the IWindow contract.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.Controller.Views
{
    public partial class StoreVoice : Window, IWindow
    {
        public StoreVoice()
        {
            InitializeComponent();
        }
    }
}
