/*
 * Reuses the ImportDataViewModel flow for a full permission refresh of one controller: SendControl
 * calls refreshAccessControllerPrivilege, and the overrides supply the notice text, the operation
 * name and a 300000 wait timeout for the base class.
 */
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Cmd;
using DalsaVo;

namespace TorriMex.Module.Controller.ViewModels
{
    public class DownloadAccessDataViewModel : ImportDataViewModel
    {
        public DownloadAccessDataViewModel(AccessDevice device)
            : base(device)
        { 
        }

        protected override bool SendControl()
        {
            return CurrentDevice.refreshAccessControllerPrivilege();
        }

        public override string Info
        {
            get
            {
                return "先清除该控制器所有的权限,将系统里的权限数据写入到联网控制器,此过程会持续几分钟，请耐心等待。 下载成功之后，请再手动下载指纹信息！";
            }
        }

        public override int WaitTimeout
        {
            get
            {
                return 300000;
            }
        }


        public override string OperationName
        {
            get
            {
                return "刷新控制器数据";
            }
        }
    }
}
