/*
 * Code-behind for a WPF window implementing IWindow. Its only work is loading the layout declared
 * in its XAML.
 */
#region using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using TorriMex.Common;

using Microsoft.Practices.Prism.Regions;

using TorriMex.Module.User;



using Sysania.Device;

#endregion

namespace TorriMex.Module.MainFrame.Views
{
    /// <summary>
    /// 新联网同步设备所有功能
    /// </summary>
    public partial class NewAccessDevSyncInfo : Window, Common.Dialog.IWindow
    {
        public NewAccessDevSyncInfo()
        {
            // Named controls from the XAML stay null until this call returns.
            InitializeComponent();
       
        }

    
    }
}
