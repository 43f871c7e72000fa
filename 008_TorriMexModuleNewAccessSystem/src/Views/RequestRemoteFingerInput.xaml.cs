/*
 * A WPF window loaded from XAML that exposes IWindow through explicit members, each forwarding to
 * Window. Callers can therefore set its DataContext and then show it either modelessly or modally.
 */
using System.Windows;
using System.Windows.Controls;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Common.Dialog;

namespace TorriMex.Module.NewAccessSystem.Views
{
    /// <summary>
    /// RequestRemoteFingerInput.xaml 的交互逻辑  
    /// </summary>
    public partial class RequestRemoteFingerInput : Window, IWindow
    {
        public RequestRemoteFingerInput()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Modeless: returns immediately and leaves the window open alongside others.
        /// </summary>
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
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Modal: waits for the window to close and returns its DialogResult.
        /// </summary>
        bool? IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
