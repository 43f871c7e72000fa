/*
 * Edits the names shown for expansion outputs 2 to 4 of one cabinet device and sends a parameter
 * command to that device. The names live in a CabinDeviceExtendInfo read from expand.info in the
 * config folder, or filled with defaults when the file is missing or yields null. The name
 * properties read and write straight through to that object. Each checkbox property writes its own
 * code into the command's parm1 when checked, and SaveCommand sends the command only when a device
 * is set and parm1 is positive. Two flags decide which field output 2's name reads and which label
 * output 2 shows.
 */
using DalsaVo;
using DalsaVo.Serializ;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System.IO;
using System.Windows;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 控制器类型扩展控制
    /// </summary>
    public class CabinExpandControlViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Backing field for ExpandInfo; every name property dereferences it, so it is expected to
        /// be non-null after load().
        /// </summary>
        CabinDeviceExtendInfo _info;
        SerializObject so = new SerializObject();
        const string fileName = "expand.info";

        private string filePath
        {
            get
            {
                return Path.Combine(ApplicationFilePath.configPath, fileName);
            }
        }
        /// <summary>
        /// load() runs first, so ExpandInfo exists before any binding reads the name properties.
        /// The command is fixed as SetDeviceParam for the given device, and only parm1 changes
        /// later.
        /// </summary>
        public CabinExpandControlViewModel(CabinDevice device)
            : base(WindowNames.ExpandOutputControl)
        {
            load();
            cabinDevice = device;
            Cmd = new CmdInfo();
            Cmd.cmdType = CmdType.SetDeviceParam;
            Cmd.device = cabinDevice;
        }


        public CabinDevice cabinDevice { get; private set; }
        bool _isSelectExtinguisher;

        /// <summary>
        /// 是否勾选了灭火装置的选项(调整输出口2的名称和打开灭火装置的名称对应关系)
        /// </summary>
        public bool IsSelectExtinguisher
        {
            get
            {
                return _isSelectExtinguisher;
            }
            set
            {
                _isSelectExtinguisher = value;
                RaisePropertyChanged("IsSelectExtinguisher");
                // Output2Name reads a different field depending on this flag, so its binding is
                // refreshed too.
                RaisePropertyChanged("Output2Name");
            }
        }
        /// <summary>
        /// 显示输出口2勾选了灭火装置的名称Or输出口2的名称
        /// </summary>
        public string Output2Name
        {
            // With IsSelectExtinguisher set, this reads and writes Output2OpenExtinguisherName;
            // otherwise it uses Output2InName, the same storage as the Output2InName property.
            get
            {
                if (_isSelectExtinguisher)
                {
                    return ExpandInfo.Output2OpenExtinguisherName;
                }
                return ExpandInfo.Output2InName;
            }
            set
            {
                if (_isSelectExtinguisher)
                {
                    ExpandInfo.Output2OpenExtinguisherName = value;
                }
                else
                    ExpandInfo.Output2InName = value;
                RaisePropertyChanged("Output2Name");
            }
        }

        /// <summary>
        /// 输出口2的显示名称
        /// 启用输出口2时显示输出口2，否则显示灭火装置
        /// </summary>
        public string Output2Label
        {
            get
            {
                // This reads the public field _isOutput2Enable directly: the output-2 label is
                // returned when it is true and the extinguisher label otherwise.
                if (_isOutput2Enable)
                    return "输出口2";
                return "灭火装置";
            }
        }

        /// <summary>
        /// 是否使用的输出口2
        /// </summary>
        public bool IsOutput2Enable
        {
           
            get
            {
                return _isOutput2Enable;
            }
            set
            {
                _isOutput2Enable = value;
                RaisePropertyChanged("IsOutput2Enable");
                // Output2Label is derived from this value, so it is refreshed with it.
                RaisePropertyChanged("Output2Label");
            }
        }


        /// <summary>
        /// 显示数据对象
        /// </summary>
        public CabinDeviceExtendInfo ExpandInfo
        {
            get
            {
                return _info;
            }
            set
            {
                _info = value;
                RaisePropertyChanged("ExpandInfo");
            }
        }

        /// <summary>
        /// 输出口2输入状态名称
        /// </summary>
        public string Output2InName
        {
            get
            {
                return ExpandInfo.Output2InName;
            }
            set
            {
                ExpandInfo.Output2InName = value;
                RaisePropertyChanged("Output2InName");
            }
        }

        /// <summary>
        /// 输出口2输出状态名称
        /// </summary>
        public string Output2OutName
        {
            get
            {
                return ExpandInfo.Output2OutName;
            }
            set
            {
                ExpandInfo.Output2OutName = value;
                RaisePropertyChanged("Output2OutName");
            }
        }

        /// <summary>
        /// 输出口3输入状态名称
        /// </summary>
        public string Output3InName
        {
            get
            {
                return ExpandInfo.Output3InName;
            }
            set
            {
                ExpandInfo.Output3InName = value;
                RaisePropertyChanged("Output3InName");
            }
        }

        /// <summary>
        /// 输出口3输出名字
        /// </summary>
        public string Output3OutName
        {
            get
            {
                return ExpandInfo.Output3OutName;
            }
            set
            {
                ExpandInfo.Output3OutName = value;
                RaisePropertyChanged("Output3OutName");
            }
        }

        /// <summary>
        /// 输出口4输入状态名字
        /// </summary>
        public string Output4InName
        {
            get
            {
                return ExpandInfo.Output4InName;
            }
            set
            {
                ExpandInfo.Output4InName = value;
                RaisePropertyChanged("Output4InName");
            }
        }

        /// <summary>
        /// 输出口4输出名称
        /// </summary>
        public string Output4OutName
        {
            get
            {
                return ExpandInfo.Output4OutName;
            }
            set
            {
                ExpandInfo.Output4OutName = value;
                RaisePropertyChanged("Output4OutName");
            }
        }
        /// <summary>
        /// 加载控制器扩展数据结构
        /// </summary>
        private void load()
        {
            // An existing file is deserialized. A missing file, or a null result, falls back to a
            // new object with initDefault values.
            if (File.Exists(filePath))
            {
                ExpandInfo = so.DeSerialize<CabinDeviceExtendInfo>(filePath);
            }
            if (ExpandInfo == null)
            {
                ExpandInfo = new CabinDeviceExtendInfo();
                ExpandInfo.initDefault();
            }
            // Output 2 is enabled only when the loaded info does not enable the extinguisher on
            // output 2; otherwise _isOutput2Enable keeps its default false.
            if (!ExpandInfo.EnableOutput2OpenExtinguisher)
                IsOutput2Enable = true;
            RaisePropertyChanged("ExpandInfo");
        }

        #region CheckBox-部分
        /// <summary>
        /// One flag per checkbox. No setter clears the others, so several flags can be true at
        /// once, while parm1 holds only the code of the box checked last.
        /// </summary>
        bool _in2Checked, _ExtinguisherChecked, _out2Checked, _in3Checked, _out3Checked, _in4Checked, _out4Checked;
        /// <summary>
        /// Read directly by Output2Label and written through IsOutput2Enable.
        /// </summary>
        public bool _isOutput2Enable;
        /// <summary>
        /// Command sent by doSave; device and cmdType are set in the constructor, and parm1 is set
        /// by the checkbox setters.
        /// </summary>
        CmdInfo Cmd;
        /// <summary>
        /// 输出口2的状态输入
        /// </summary>
        public bool In2Checked
        {
            get
            {
                return _in2Checked;
            }
            set
            {
                _in2Checked = value;
                // Checking stores this box's code (3) in parm1; unchecking leaves parm1 as it was,
                // so doSave sends the code of the box checked last.
                if (value)
                {
                    Cmd.parm1 = 3;
                }
                RaisePropertyChanged("In2Checked");
            }
        }

        /// <summary>
        /// 灭火装置选择
        /// </summary>
        public bool ExtinguisherChecked
        {
            get
            {
                return _ExtinguisherChecked;
            }
            set
            {
                _ExtinguisherChecked = value;
                if (value)
                {
                    // Same pattern: checking the extinguisher box stores 0x10 in parm1.
                    Cmd.parm1 = 0x10;
                }
                RaisePropertyChanged("ExtinguisherChecked");
            }
        }

        /// <summary>
        /// 输出口2的状态输出
        /// </summary>
        public bool Out2Checked
        {
            get
            {
                return _out2Checked;
            }
            set
            {
                _out2Checked = value;
                if (value)
                {
                    Cmd.parm1 = 4;
                }
                RaisePropertyChanged("Out2Checked");
            }
        }



        /// <summary>
        /// 输出口3的状态输入
        /// </summary>
        public bool In3Checked
        {
            get
            {
                return _in3Checked;
            }
            set
            {
                _in3Checked = value;
                if (value)
                {
                    Cmd.parm1 = 0x0B;
                }
                RaisePropertyChanged("In3Checked");
            }
        }

        /// <summary>
        /// 输出口3的状态输出
        /// </summary>
        public bool Out3Checked
        {
            get
            {
                return _out3Checked;
            }
            set
            {
                _out3Checked = value;
                if (value)
                {
                    Cmd.parm1 = 0x0C;
                }
                RaisePropertyChanged("Out3Checked");
            }
        }



        /// <summary>
        /// 输出口4的状态输入
        /// </summary>
        public bool In4Checked
        {
            get
            {
                return _in4Checked;
            }
            set
            {
                _in4Checked = value;
                if (value)
                {
                    Cmd.parm1 = 0x0D;
                }
                RaisePropertyChanged("In4Checked");
            }
        }

        /// <summary>
        /// 输出口4的状态输出
        /// </summary>
        public bool Out4Checked
        {
            get
            {
                return _out4Checked;
            }
            set
            {
                _out4Checked = value;
                if (value)
                {
                    Cmd.parm1 = 0x0E;
                }
                RaisePropertyChanged("Out4Checked");
            }
        }
        #endregion
    

        DelegateCommand _saveCommand;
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
            // Nothing is sent, and no message appears, while the device is null or no box has been
            // checked (parm1 not positive); the result of excuteCmd decides which message is
            // shown.
            if (Cmd.device != null && Cmd.parm1 > 0)
            {
                if (Cmd.excuteCmd())
                {
                    UserMessageBox.Info("命令发送成功", "系统信息");
                }
                else
                {
                    UserMessageBox.Info("命令发送失败", "系统信息");
                }
            }          
        }
    }
}
