/*
 * Code-behind for the change-map window: it loads its XAML and implements IWindow explicitly,
 * forwarding each member to the matching Window member, so callers holding an IWindow can show,
 * activate, close and bind it.
 */
namespace TorriMex.Module.Region.Views
{
    using TorriMex.Common.Dialog;
    using System.Windows;
using System.Windows.Controls;

public partial class ChangeMap : Window, IWindow
    {
        public ChangeMap()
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

        /// <summary>
        /// Setting this through IWindow is how a view model such as ChangeMapViewModel becomes the
        /// window's binding source.
        /// </summary>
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

        bool? IWindow.ShowDialog()
        {
            return base.ShowDialog();
        }
    }
}
