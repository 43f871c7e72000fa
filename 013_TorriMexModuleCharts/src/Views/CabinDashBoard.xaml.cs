/*
 * Code-behind for the cabin statistics window: it implements IWindow by forwarding each member to
 * the Window member of the same name, which lets ChartsModule register it under the CabinDashBoard
 * name.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Charts.Views
{
    public partial class CabinDashBoard : Window, IWindow
    {
        public CabinDashBoard()
        {
            InitializeComponent();
        }

        void IWindow.Show()
        {
            this.Show();
        }

        void IWindow.Close()
        {
            this.Close();
        }

        bool IWindow.Activate()
        {
            return this.Activate();
        }

        object IWindow.DataContext
        {
            get => this.DataContext; set => this.DataContext = value;
        }

        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
