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
    /// 信道路由-设备同步时间
    /// </summary>
    public partial class ChangeTime : Window, Common.Dialog.IWindow
    {
        /// <summary>
        /// Parameterless and stateless: the device-time dialog's whole content comes from its XAML
        /// markup, and nothing else is set up here.
        /// </summary>
        public ChangeTime()
        {
            // Loads the markup and wires up its named elements. Any code added to this constructor
            // that uses those elements belongs after this call.
            InitializeComponent();
        }
    }
}
