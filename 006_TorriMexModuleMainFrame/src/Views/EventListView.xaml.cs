/*
 * Code-behind for a WPF window implementing IWindow. It has no summary and no logic beyond its
 * constructor.
 */
#region using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using TorriMex.Common;
using System.Windows.Threading;
using MessageBox = System.Windows.Forms.MessageBox;

using Microsoft.Practices.Prism.Regions;

using TorriMex.Module.User;



#endregion

namespace TorriMex.Module.MainFrame.Views
{
    public partial class EventListView : Window, Common.Dialog.IWindow
    {
        public EventListView()
        {
            // Loads the XAML-defined layout and connects its named elements to this partial class.
            InitializeComponent();
        }
    }
}
