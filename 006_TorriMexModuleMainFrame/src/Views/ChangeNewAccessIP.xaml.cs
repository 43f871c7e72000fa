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
    /// 更改新联网IP地址窗口
    /// </summary>
    public partial class ChangeNewAccessIP : Window, Common.Dialog.IWindow
    {
        /// <summary>
        /// Takes no arguments and keeps no state of its own, so this dialog adds nothing beyond
        /// what its XAML markup declares.
        /// </summary>
        public ChangeNewAccessIP()
        {
            // Builds the controls declared in the XAML. Must run before any named element is
            // touched, or those generated fields are still null.
            InitializeComponent();
        }
    }
}
