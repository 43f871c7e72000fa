/*
 * Loads the dialog's XAML; Window's own public members satisfy the IWindow contract.
 */
using System.Windows;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.Controller.Views
{
    public partial class SmartLockerControl : Window, IWindow
    {
        public SmartLockerControl()
        {
            InitializeComponent();
        }
    }
}
