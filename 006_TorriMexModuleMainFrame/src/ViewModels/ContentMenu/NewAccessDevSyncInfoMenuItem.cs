/*
 * Tree context-menu entry that opens NewAccessDevSyncInfoViewModel as a dialog, handing it the
 * current tree node through a Unity ParameterOverride. doSetEnable recomputes Enable from the
 * current node and its data each time it runs, after raising a change notice for Icon.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using TorriMex.ServiceOperation.Event;
using Unity.Resolution;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess;
using TorriMex.Module.MainFrame.Views;
using DalsaVo;

namespace TorriMex.Module.MainFrame.ViewModels.ContentMenu
{
    /// <summary>
    /// 用于同步设备信息的菜单
    /// </summary>
    public class NewAccessDevSyncInfoMenuItem : TreeViewContentMenuBase
    {
        public override void doCmd(object obj)
        {
            // ParameterOverride matches a constructor parameter by name, so the view model's
            // parameter must stay named node or Unity will not inject CurrentNode.
            base.doShowDialog<NewAccessDevSyncInfoViewModel>(new ParameterOverride("node", CurrentNode));
        }

        /// <summary>
        /// Enabled for any region or tunnel node, and for a NewAccessDevice only while it is
        /// online; everything else is disabled. Any exception is rethrown as
        /// SysaniaExceptionNotExit.
        /// </summary>
        protected override void doSetEnable()
        {
            try
            {
                // Raised before any check, so bindings to Icon refresh even when a later check
                // throws.
                RaisePropertyChanged("Icon");

                if (CurrentNode is RegionNodeViewModel)
                {
                    this.Enable = true;
                    return;
                }
                if (CurrentNode is TunnelNodeViewModel)
                {
                    this.Enable = true;
                    return;
                }
                // Unlike the two checks above, this one tests data rather than CurrentNode, so a
                // device counts only through that object.
                if (data is NewAccessDevice)
                {
                    NewAccessDevice dev = (NewAccessDevice)data;
                    if (dev.IsOnline)
                    {  
                            this.Enable = true;                      
                    }
                    else
                    {
                        Enable = false;
                    }
                }
                else
                    Enable = false;
            }
            catch (Exception e)
            {
                throw new SysaniaExceptionNotExit("参数错误", e);
            }
        }
       
        public override string Name
        {

            get
            {
                return "同步设备信息";
            }
        }
    }
}
