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
using TorriMex.Common.Region;

using Microsoft.Practices.Prism.Regions;

using TorriMex.Module.User;
using TorriMex.Module.NewAccessSystem.Service;

using PLogger = TorriMex.Common.Logger.PredefinedCategory;

using ServiceSystem = TorriMex.Module.NewAccessSystem.Service;

using CommonControls = TorriMex.Common.Controls;
using Sysania.Device;
using Sysania.Base.Helper;
using Sysania.Device.NewCOM.Model;

#endregion

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// 新联网同步设备所有功能
    /// </summary>
    public partial class NewAccessDevSyncInfo : Window, Common.Dialog.IWindow
    {
        /// <summary>
        /// Constructor does no setup besides loading the markup, so the synced device information
        /// shown here is not passed in through this class.
        /// </summary>
        public NewAccessDevSyncInfo()
        {
            // Creates the elements declared in XAML. Named controls are null until this runs, so
            // later constructor code must follow it.
            InitializeComponent();
       
        }

    
    }
}
