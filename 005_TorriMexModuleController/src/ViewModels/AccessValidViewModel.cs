/*
 * Edits the weekly validity days of one or more FourGAccessDevice units. An AccessValidVo holds
 * the value being edited, and the Day1 to Day7 properties read and write its flags. Only a
 * single-device selection starts from that device's current value. SaveCommand sends the vo's
 * realData to every device in turn and closes the window only if all of them accept it.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
namespace TorriMex.Module.Controller.ViewModels
{
    public class AccessValidViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// The same list passed to the constructor; doSave walks it in order.
        /// </summary>
        private List<FourGAccessDevice> list;
        public AccessValidViewModel(List<FourGAccessDevice> devices)
            : base(WindowNames.AccessValid)
        {
            // With more than one device there is no common starting value, so the vo keeps its
            // defaults and the edited days replace each device's setting.
            if (devices != null && devices.Count == 1)
            {
                vo.realData = devices[0].getAccessValue();
            }
            list = devices;
        }
        /// <summary>
        /// This field initializer runs before the constructor body, so vo already exists when the
        /// single-device value is loaded into it.
        /// </summary>
        AccessValidVo vo = new AccessValidVo();
        /// <summary>
        /// Each Day property forwards to the matching flag on vo and raises its own change
        /// notification.
        /// </summary>
        public bool Day1
        {
            get
            {
                return vo.Day1;
            }
            set
            {
                vo.Day1 = value;
                RaisePropertyChanged("Day1");
            }
        }
        public bool Day2
        {
            get
            {
                return vo.Day2;
            }
            set
            {
                vo.Day2 = value;
                RaisePropertyChanged("Day2");
            }
        }
        public bool Day3
        {
            get
            {
                return vo.Day3;
            }
            set
            {
                vo.Day3 = value;
                RaisePropertyChanged("Day3");
            }
        }
        public bool Day4
        {
            get
            {
                return vo.Day4;
            }
            set
            {
                vo.Day4 = value;
                RaisePropertyChanged("Day4");
            }
        }
        public bool Day5
        {
            get
            {
                return vo.Day5;
            }
            set
            {
                vo.Day5 = value;
                RaisePropertyChanged("Day5");
            }
        }
        public bool Day6
        {
            get
            {
                return vo.Day6;
            }
            set
            {
                vo.Day6 = value;
                RaisePropertyChanged("Day6");
            }
        }
        public bool Day7
        {
            get
            {
                return vo.Day7;
            }
            set
            {
                vo.Day7 = value;
                RaisePropertyChanged("Day7");
            }
        }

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
        /// <summary>
        /// result starts false, so an empty list shows the failure message.
        /// </summary>
        private void doSave()
        {
            bool result = false;
            foreach (FourGAccessDevice dev in list)
            {
                result = dev.updateAccessValid(vo.realData);
                if (!result)
                {
                    // Stops at the first device that rejects the update. Devices updated before it
                    // keep the new value, and the window stays open.
                    break;
                }
            }
            if (result)
            {
                UserMessageBox.Info("命令执行成功","系统信息");
                Close();
            }
            else
            {
                UserMessageBox.Error("命令执行失败","错误");
            }
        }
    }
}
