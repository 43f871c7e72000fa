/*
 * Dialog view model for editing a device's maintenance fields. Every property reads and writes
 * straight through to the device passed to the constructor and raises change notifications for the
 * view. ReNameCommand saves by calling device.changeTime and closes the window only on success.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;
using System;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public class ChangeTimeViewModel : ChildWindowViewModelBase
    {
        public ChangeTimeViewModel(TorriMex.ServiceOperation.Device.Device device, string type)
            : base(WindowNames.ChangeTime)
        {
            this.device = device;
        }

        public override string Title
        {
            get
            {
                return "编辑维护信息";
            }
        }
        /// <summary>
        /// Setters change the device object immediately, before any save, so edits remain on that
        /// object even if changeTime fails or the window is closed.
        /// </summary>
        public string wh
        {
            get
            {
                return device.wh;
            }
            set
            {
                device.wh = value;
                RaisePropertyChanged("wh");
            }
        }
        public string whNx
        {
            get
            {
                return device.whNx;
            }
            set
            {
                device.whNx = value;
                RaisePropertyChanged("whNx");
            }
        }
        public string whPhone
        {
            get
            {
                return device.whPhone;
            }
            set
            {
                device.whPhone = value;
                RaisePropertyChanged("whPhone");
            }
        }
        public string whRemark
        {
            get
            {
                return device.whRemark;
            }
            set
            {
                device.whRemark = value;
                RaisePropertyChanged("whRemark");
            }
        }
        /// <summary>
        /// The device keeps dates as strings. An empty or whitespace value is shown as defaultTime,
        /// and any other value is parsed with DateTime.Parse.
        /// </summary>
        public DateTime addTime
        {

            get
            {
                if (string.IsNullOrWhiteSpace(device.addTime))
                {
                    return defaultTime;
                }
                else
                    return DateTime.Parse(device.addTime);
                
            }
            set
            {
                // Choosing defaultTime is ignored rather than stored, so an unset date is never
                // written back as that sentinel. Any other value is stored as "yyyy-MM-dd" text
                // with zero-padded month and day, and the time of day is dropped.
                if (value != defaultTime)
                {
                    device.addTime = value.ToString("yyyy-MM-dd");
                    RaisePropertyChanged("addTime");
                }
            }
        }
        public DateTime replaceTime
        {

            get
            {
                if (string.IsNullOrWhiteSpace(device.replaceTime))
                {
                    return defaultTime;
                }
                else
                    return DateTime.Parse(device.replaceTime);
             
            }
            set
            {
                    if (value != defaultTime)
                    {
                        device.replaceTime = value.ToString("yyyy-MM-dd");
                        RaisePropertyChanged("replaceTime");
                    }
            }
        }
        /// <summary>
        /// Sentinel meaning "no date", shared by both date properties' getters and setters.
        /// </summary>
        DateTime defaultTime = DateTime.Parse("2000-01-01");

        DelegateCommand _renameCommand;
        public DelegateCommand ReNameCommand
        {
            get
            {
                if (_renameCommand == null)
                    _renameCommand = new DelegateCommand(doRename);
                return _renameCommand;
            }
        }
        /// <summary>
        /// On success, shows a confirmation and closes the window. On failure, shows an error and
        /// leaves the window open so the user can try again.
        /// </summary>
        void doRename()
        {
            if (device.changeTime())
            {
                Message.UserMessageBox.Info("修改成功", "系统信息");
                Close();
            }
            else Message.UserMessageBox.Error("修改失败", "错误");
        }
         
        TorriMex.ServiceOperation.Device.Device device;
    }

}
