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
    /// 新连网查询
    /// </summary>
    public partial class NewDataInquery : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// A UserControl, unlike the other views here, so it cannot be shown as a dialog on its
        /// own; it must be placed inside a host element.
        /// </summary>
        public NewDataInquery()
        {
            // Loads the XAML content of the query panel. Anything reading its named controls has
            // to run after this call.
            InitializeComponent();

        }

    }
}
