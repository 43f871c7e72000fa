/*
 * Loads the extended-output names from expand.info in the configuration directory, or from
 * defaults when the file is absent or yields nothing. The user edits them in place and they are
 * written back to the same file on save. The constructor pairs each output name property with an
 * ExpandInfo check in checkList, and doSave writes nothing while hasError is set.
 */
using System.IO;
using DalsaVo;
using DalsaVo.Serializ;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 编辑扩展输出的名称，保存在配置目录的expand.info，远程控制扩展输出读取它
    /// </summary>
    public class CabinExpandEditViewModel : ChildWindowViewModelBase
    {
        SerializObject so = new SerializObject();
        private DelegateCommand _saveCommand;

        private string filePath
        {
            get { return Path.Combine(ApplicationFilePath.configPath, "expand.info"); }
        }

        public CabinExpandEditViewModel()
            : base(WindowNames.EidtExpandOutput)
        {
            if (File.Exists(filePath))
                ExpandInfo = so.DeSerialize<CabinDeviceExtendInfo>(filePath);
            // Also covers a file that exists but deserializes to null, so ExpandInfo is never null
            // once the constructor finishes.
            if (ExpandInfo == null)
            {
                ExpandInfo = new CabinDeviceExtendInfo();
                ExpandInfo.initDefault();
            }
            checkList.Add("Output2InName", ExpandInfo.check2In);
            checkList.Add("Output2OutName", ExpandInfo.check2Out);
            checkList.Add("Output2OpenExtinguisherName", ExpandInfo.check2OpenExtinguisher);
            checkList.Add("Output3InName", ExpandInfo.check3In);
            checkList.Add("Output3OutName", ExpandInfo.check3Out);
            checkList.Add("Output4InName", ExpandInfo.check4In);
            checkList.Add("Output4OutName", ExpandInfo.check4Out);
        }

        public CabinDeviceExtendInfo ExpandInfo { get; private set; }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        private void doSave()
        {
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }
            // MakeChange is set only after a successful write. If the write fails the window stays
            // open, so the user's edits are kept.
            if (so.Serialize(filePath, ExpandInfo))
            {
                MakeChange = true;
                Close();
            }
            else
                UserMessageBox.Error("保存出错", "错误");
        }
    }
}
