/*
 * Code-behind for the add-region window: it loads its XAML and implements IWindow explicitly,
 * forwarding each member to the matching Window member, so callers holding an IWindow can show,
 * activate, close and bind it.
 */
namespace TorriMex.Module.Region.Views
{
    using TorriMex.Common.Dialog;
    using System.Windows;
    using System.Windows.Controls;

    public partial class AddRegion : Window, IWindow
    {
        public AddRegion()
        {
            this.InitializeComponent();
        }

        bool IWindow.Activate()
        {
            return base.Activate();
        }

        void IWindow.Close()
        {
            base.Close();
        }

        void IWindow.Show()
        {
            base.Show();
        }

        object IWindow.DataContext
        {
            get
            {
                return base.DataContext;
            }
            set
            {
                base.DataContext = value;
            }
        }

        /// <summary>
        /// Blocks until the window closes and returns Window.ShowDialog's nullable result.
        /// </summary>
        bool? IWindow.ShowDialog()
        {
            return base.ShowDialog();
        }
    }
}
