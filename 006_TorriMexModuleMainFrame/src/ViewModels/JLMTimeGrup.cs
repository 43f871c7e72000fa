/*
 * Context-menu item that opens the time-period editor dialog and passes the clicked object as the
 * fgDevice parameter. It is enabled only when the current node is a JLMLockerViewModel whose data
 * is a FourGAccessDevice that is online.
 */
using TorriMex.Module.AccessSystem.ViewModels;
using TorriMex.ServiceOperation.Device;
using Unity.Resolution;
using System;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// 时间分组设置
    /// </summary>
    public class JLMTimeGrup : TreeViewContentMenuBase
    {
        public override string Name
        {
            get { return "设置时段"; }
        }
        public override void doCmd(object obj)
        {
            doShowDialog<JLMTimeGroupEditViewModel>(new ParameterOverride("fgDevice", obj));
        }
        protected override void doSetEnable()
        {
            try
            {
                // Enable is reset first, so any other node type, or an offline device, leaves the
                // item disabled.
                Enable = false;
                if (CurrentNode is JLMLockerViewModel)
                {
                    if (data is FourGAccessDevice && (data as FourGAccessDevice).IsOnline)
                        Enable = true;
                }
            }
            catch (Exception e)
            {
                // An exception raised while checking the node is wrapped and rethrown with a
                // parameter-error message.
                throw new DalsaVo.SysaniaExceptionNotExit("参数错误", e);
            }
        }
    }
}
