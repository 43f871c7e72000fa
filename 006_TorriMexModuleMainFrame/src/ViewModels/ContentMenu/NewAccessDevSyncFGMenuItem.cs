/*
 * Context-menu entry for tree nodes, derived from TreeViewContentMenuBase. Its Name getter returns
 * a fixed Chinese caption and it overrides doCmd, while the enable logic stays with the base
 * class.
 */
using Microsoft.Practices.Prism.Commands;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess;
using TorriMex.Module.MainFrame.Views;


namespace TorriMex.Module.MainFrame.ViewModels.ContentMenu
{
    /// <summary>
    /// 用于同步设备中指纹的菜单
    /// </summary>
    public class NewAccessDevSyncFGMenuItem : TreeViewContentMenuBase
    {
        public override void doCmd(object obj)
        {
            
        }

       
        public override string Name
        {
            get
            {
                return "同步设备指纹";
            }
        }
       
       

    }
}
