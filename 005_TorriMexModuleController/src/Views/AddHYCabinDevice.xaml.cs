/*
 * A WPF window that can be driven through the IWindow dialog abstraction, with each interface
 * member forwarding to the matching Window member.
 */
namespace TorriMex.Module.Controller.Views
{
    using System;
    using System.Windows;

    /// <summary>An add HyCabin device.</summary>
    public partial class AddHYCabinDevice : Window, TorriMex.Common.Dialog.IWindow
    {
        /// <summary>Initializes a new instance of the TorriMex.Module.Controller.Views.AddHYCabinDevice class.</summary>
        public AddHYCabinDevice()
        {
            // Builds the window's content from its XAML markup.
            this.InitializeComponent();
        }

        void TorriMex.Common.Dialog.IWindow.Show()
        {
            // In an explicit implementation, this.Show binds to Window.Show rather than back to
            // this member, so there is no recursion; Close and Activate work likewise.
            this.Show();
        }

        void TorriMex.Common.Dialog.IWindow.Close()
        {
            this.Close();
        }

        bool TorriMex.Common.Dialog.IWindow.Activate()
        {
            return this.Activate();
        }

        object TorriMex.Common.Dialog.IWindow.DataContext
        {
            get
            {
                return this.DataContext;
            }

            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Blocks until the window closes, then returns Window.ShowDialog's result unchanged.
        /// </summary>
        Nullable<bool> TorriMex.Common.Dialog.IWindow.ShowDialog()
        {
            return this.ShowDialog();
        }
    }
}
