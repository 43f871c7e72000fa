/*
 * Window that ChartsModule registers under the EventDashBoard name; its code-behind loads the XAML
 * and implements IWindow explicitly, with each member forwarding to the same-named Window member,
 * e.g. ShowDialog returns Window.ShowDialog's result.
 */
using TorriMex.Common.Dialog;
using System.Windows;

namespace TorriMex.Module.Charts.Views
{
    /// <summary>
    /// EventFrequency.xaml 的交互逻辑
    /// </summary>
    public partial class EventFrequency : Window, IWindow
    {
        public EventFrequency()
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
