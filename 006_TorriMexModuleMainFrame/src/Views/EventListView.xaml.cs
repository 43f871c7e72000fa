#region using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using TorriMex.Common;
using TorriMex.Common.Logger;
using TorriMex.Common.Const;
using TorriMex.Common.Settings;
using TorriMex.Common.Service;
using TorriMex.Common.Helper;
using TorriMex.Common.Service.Log;
using System.Windows.Threading;
using MessageBox = System.Windows.Forms.MessageBox;

using Microsoft.Practices.Prism.Regions;

using TorriMex.Module.User;
using ServiceSystem = TorriMex.Module.NewAccessSystem.Service;
using DeviceCenter = TorriMex.Device.Service.Common;

using PLogger = TorriMex.Common.Logger.PredefinedCategory;

using CommonControls = TorriMex.Common.Controls;

#endregion

namespace TorriMex.Module.MainFrame.Views
{
    public partial class EventListView : Window, Common.Dialog.IWindow
    {
        /// <summary>
        /// Event list window with no setup of its own; it takes no arguments and keeps no state
        /// outside its markup.
        /// </summary>
        public EventListView()
        {
            // Builds the XAML tree and assigns named elements. Code that touches them must come
            // after this line.
            InitializeComponent();
        }
    }
}
