/*
 * Backs the device settings child window: it loads a fresh copy of the access device by its sid,
 * exposes its tailgate mode, optional IC, cash-locker and smart-locker features, and the door type
 * assigned to each channel, then validates and saves the result. Every change to the mode or a
 * feature flag goes through refreshList, which rebuilds the four lists of door types offered to
 * the channel pickers. It then resets any channel whose current type is no longer offered back to
 * Secondhand and raises change notifications for every channel property. SaveCommand checks the
 * assignment against the feature flags before calling update, and ResetFingerCommand opens the
 * fingerprint download dialog for one module.
 */
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Device;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.Module.Message;
using DalsaVo;

namespace TorriMex.Module.Controller.ViewModels
{
    public class AccessDeviceSettingViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// Set once in the constructor from the management service; every door property reads and
        /// writes straight through to this object, so edits are held here until doSave persists
        /// them.
        /// </summary>
        public AccessDevice CurrentDevice;

        /// <summary>
        /// Service used only by the constructor to load the device by sid.
        /// </summary>
        private DeviceManagement doDevice = new DeviceManagement();

        /// <summary>
        /// Working copies of the device's feature flags, seeded in the constructor; refreshList
        /// reads these rather than the device, so toggling a checkbox changes the offered lists
        /// without touching CurrentDevice.
        /// </summary>
        private bool _bcashLocker;
        private bool _bsmartLocker;
        private bool _bsmartIC;
        /// <summary>
        /// Backs BEnableSmartIC; starts true only when the loaded device has tailgating disabled.
        /// </summary>
        private bool _BTypeDisabelSmartIC;


        public AccessDeviceSettingViewModel(AccessDevice device)
            : base(WindowNames.DeviceSetting)
        {
            // The lists must exist before refreshList runs at the end of the constructor, because
            // it clears and fills them.
            DoorList = new ObservableCollection<Door>();
            FingerDoorList = new ObservableCollection<Door>();
            SmartDoorList = new ObservableCollection<Door>();
            SmartFingerDoorList = new ObservableCollection<Door>();

            // The device is re-read by sid instead of using the passed instance, so edits apply to
            // this fresh copy; CurrentDevice must be set before refreshList, which reads its
            // tailgate type and Doors.
            CurrentDevice = doDevice.getAccessDeviceBySid(device.sid);

            if (CurrentDevice.SmartIC) _bsmartIC = true;
            if (CurrentDevice.CashLocker) _bcashLocker = true;
            if (CurrentDevice.SmartLocker) _bsmartLocker = true;
            if (CurrentDevice.tailgateType == TailgateSystem.DisableTailgate) _BTypeDisabelSmartIC = true;

            // Builds the offered lists for the loaded mode and snaps any channel whose stored type
            // is not offered to Secondhand.
            refreshList(CurrentDevice.tailgateType);
        }

        public override string Title
        {
            get
            {
                // Falls back to the window name while no device is loaded.
                if (CurrentDevice == null) return WindowNames.DeviceSetting;

                return CurrentDevice.deviceName;
            }
        }

        /// <summary>
        /// Offered types for Doors[0]: ICCard when IC is on, followed by every entry of DoorList.
        /// </summary>
        public ObservableCollection<Door> SmartDoorList { get; private set; }
        public ObservableCollection<Door> DoorList { get; private set; }
        public ObservableCollection<Door> FingerDoorList { get; private set; }
        /// <summary>
        /// Offered types for Doors[5]: ICCard when IC is on, followed by every entry of
        /// FingerDoorList.
        /// </summary>
        public ObservableCollection<Door> SmartFingerDoorList { get; private set; }

        /// <summary>
        /// Toggling the cash locker rebuilds the lists so the CashLocker type appears in or
        /// vanishes from DoorList and FingerDoorList.
        /// </summary>
        public bool BCashlocker
        {
            get
            {
                return _bcashLocker;
            }
            set
            {
                _bcashLocker = value;
                this.RaisePropertyChanged("BCashlocker");
                refreshList(CurrentDevice.tailgateType);
            }
        }

        public bool BSmartlocker
        {
            get
            {
                return _bsmartLocker;
            }
            set
            {
                _bsmartLocker = value;
                this.RaisePropertyChanged("BSmartlocker");
                refreshList(CurrentDevice.tailgateType);
            }
        }

        /// <summary>
        /// One of four mutually exclusive mode options bound as radio buttons; the getter derives
        /// its state from tailgateType, and setting false only raises the notification.
        /// </summary>
        public bool BTypeTwo
        {
            get
            {
                return CurrentDevice.tailgateType == TailgateSystem.TwoTailgateOneFinger;
            }

            set
            {
                if (value)
                {
                    CurrentDevice.tailgateType = TailgateSystem.TwoTailgateOneFinger;
                    refreshList(CurrentDevice.tailgateType);
                    // Turning IC support off also clears BTypeSmartIC when it is on, which
                    // triggers a second refreshList, this time with the new mode.
                    BEnableSmartIC = false;
                }
                this.RaisePropertyChanged("BTypeTwo");
            }
        }

        /// <summary>
        /// Only changes the local flag and rebuilds the lists; CurrentDevice.SmartIC is not written
        /// here.
        /// </summary>
        public bool BTypeSmartIC
        {
            get
            {
                return _bsmartIC;
            }
            set
            {
                _bsmartIC = value;
                this.RaisePropertyChanged("BTypeSmartIC");
                refreshList(CurrentDevice.tailgateType);
            }
        }

        /// <summary>
        /// When disabled while BTypeSmartIC is on, IC is switched off as well, so IC cannot stay
        /// selected once its checkbox is disabled.
        /// </summary>
        public bool BEnableSmartIC
        {
            get
            {
                return _BTypeDisabelSmartIC;
            }
            set
            {
                _BTypeDisabelSmartIC = value;
                if (!value && BTypeSmartIC)
                {
                    BTypeSmartIC = false;
                }
                this.RaisePropertyChanged("BEnableSmartIC");
            }
        }

        public bool BTypeThree
        {
            get
            {
                return CurrentDevice.tailgateType == TailgateSystem.ThreeTailgateOneFinger;
            }

            set
            {
                if (value)
                {
                    // IC is turned off before the mode changes, so the refresh it triggers uses
                    // the old mode; the refresh two lines below then rebuilds for the
                    // three-tailgate mode.
                    BEnableSmartIC = false;
                    CurrentDevice.tailgateType = TailgateSystem.ThreeTailgateOneFinger;
                    refreshList(CurrentDevice.tailgateType);
                }

                this.RaisePropertyChanged("BTypeThree");
            }
        }

        public bool BTypeFour
        {
            get
            {
                return CurrentDevice.tailgateType == TailgateSystem.FourTailgateOneFinger;
            }

            set
            {
                if (value)
                {
                    BEnableSmartIC = false;
                    CurrentDevice.tailgateType = TailgateSystem.FourTailgateOneFinger;
                    refreshList(CurrentDevice.tailgateType);
                }

                this.RaisePropertyChanged("BTypeFour");
            }
        }

        /// <summary>
        /// Reads true only when tailgating is disabled and the device itself has no IC enabled;
        /// selecting it re-enables the IC option.
        /// </summary>
        public bool BTypeDisable
        { 
            get
            {
                return (CurrentDevice.tailgateType == TailgateSystem.DisableTailgate) && (!CurrentDevice.SmartIC);
            }

            set
            {
                if (value)
                {
                    CurrentDevice.tailgateType = TailgateSystem.DisableTailgate;
                    BEnableSmartIC = true;
                    refreshList(CurrentDevice.tailgateType);
                }
                this.RaisePropertyChanged("BTypeDisable");
            }
        }

        /// <summary>
        /// Rebuilds the offered door types for the given mode, in this order: Secondhand, the
        /// mode-specific types, the fingerprint-only extras, then the optional lockers; IC lists
        /// are ICCard followed by the copies. Example: two-tailgate mode with the cash locker on
        /// and IC off gives DoorList Secondhand, Abnormal, Negative, Positive, ManuOut, CashLocker
        /// (6 entries) and FingerDoorList the same five plus LeaveAlarm, MaintenanceMode,
        /// GroupEnter, GroupExit, CashLocker (10 entries). With tailgating disabled and no
        /// features, DoorList holds Secondhand only.
        /// </summary>
        private void refreshList(TailgateSystem type)
        {
            DoorList.Clear();
            FingerDoorList.Clear();
            SmartDoorList.Clear();
            SmartFingerDoorList.Clear();

            // Secondhand is offered in every mode, so a channel can always fall back to it.
            DoorList.Add(new Door(DoorType.Secondhand, type));
            FingerDoorList.Add(new Door(DoorType.Secondhand, type));
            if (type == TailgateSystem.TwoTailgateOneFinger)
            {
                DoorList.Add(new Door(DoorType.Abnormal, type));
                DoorList.Add(new Door(DoorType.Negative, type));
                DoorList.Add(new Door(DoorType.Positive, type));
                DoorList.Add(new Door(DoorType.ManuOut, type));
                
                FingerDoorList.Add(new Door(DoorType.Abnormal, type));
                FingerDoorList.Add(new Door(DoorType.Negative, type));
                FingerDoorList.Add(new Door(DoorType.Positive, type));
                FingerDoorList.Add(new Door(DoorType.ManuOut, type));
            }

            // The three-tailgate mode offers the two-tailgate types plus StoreIn and StoreOut; the
            // four-tailgate mode below adds CoinIn and CoinOut on top.
            if (type == TailgateSystem.ThreeTailgateOneFinger)
            {
                DoorList.Add(new Door(DoorType.Abnormal, type));
                DoorList.Add(new Door(DoorType.Negative, type));
                DoorList.Add(new Door(DoorType.Positive, type));
                DoorList.Add(new Door(DoorType.ManuOut, type));
                DoorList.Add(new Door(DoorType.StoreIn, type));
                DoorList.Add(new Door(DoorType.StoreOut, type));
                
                FingerDoorList.Add(new Door(DoorType.Abnormal, type));
                FingerDoorList.Add(new Door(DoorType.Negative, type));
                FingerDoorList.Add(new Door(DoorType.Positive, type));
                FingerDoorList.Add(new Door(DoorType.ManuOut, type));
                FingerDoorList.Add(new Door(DoorType.StoreIn, type));
                FingerDoorList.Add(new Door(DoorType.StoreOut, type));
            }

            if (type == TailgateSystem.FourTailgateOneFinger)
            {
                DoorList.Add(new Door(DoorType.Abnormal, type));
                DoorList.Add(new Door(DoorType.Negative, type));
                DoorList.Add(new Door(DoorType.Positive, type));
                DoorList.Add(new Door(DoorType.ManuOut, type));
                DoorList.Add(new Door(DoorType.StoreIn, type));
                DoorList.Add(new Door(DoorType.StoreOut, type));
                DoorList.Add(new Door(DoorType.CoinIn, type));
                DoorList.Add(new Door(DoorType.CoinOut, type));

                FingerDoorList.Add(new Door(DoorType.Abnormal, type));
                FingerDoorList.Add(new Door(DoorType.Negative, type));
                FingerDoorList.Add(new Door(DoorType.Positive, type));
                FingerDoorList.Add(new Door(DoorType.ManuOut, type));
                FingerDoorList.Add(new Door(DoorType.StoreIn, type));
                FingerDoorList.Add(new Door(DoorType.StoreOut, type));
                FingerDoorList.Add(new Door(DoorType.CoinIn, type));
                FingerDoorList.Add(new Door(DoorType.CoinOut, type));
            }

            // These four types are offered only to fingerprint channels, in every mode.
            FingerDoorList.Add(new Door(DoorType.LeaveAlarm, type));
            FingerDoorList.Add(new Door(DoorType.MaintenanceMode, type));
            FingerDoorList.Add(new Door(DoorType.GroupEnter, type));
            FingerDoorList.Add(new Door(DoorType.GroupExit, type));

            if (_bcashLocker)
            {
                DoorList.Add(new Door(DoorType.CashLocker, type));
                FingerDoorList.Add(new Door(DoorType.CashLocker, type));
            }

            if (_bsmartLocker)
            {
                DoorList.Add(new Door(DoorType.SmartLocker, type));
                FingerDoorList.Add(new Door(DoorType.SmartLocker, type));
            }

            // ICCard goes in first, so it heads the two IC lists ahead of the copied entries.
            if (_bsmartIC)
            {

                SmartDoorList.Add(new Door(DoorType.ICCard, type));
                SmartFingerDoorList.Add(new Door(DoorType.ICCard, type));
            }

            // The same Door instances are shared between DoorList and SmartDoorList, and between
            // FingerDoorList and SmartFingerDoorList.
            foreach (var item in DoorList)
            {
                SmartDoorList.Add(item);
            }

            foreach (var item in FingerDoorList)
            {
                SmartFingerDoorList.Add(item);
            }

            // Channels are checked by index against the list their picker uses: index 0 against
            // SmartDoorList, 1 to 4 against DoorList, 5 against SmartFingerDoorList, and 6 to 9
            // against FingerDoorList. Membership is tested with Contains against the newly built
            // Door objects, and Doors needs at least 10 entries.
            if (!SmartDoorList.Contains(CurrentDevice.Doors[0]))
            {
                CurrentDevice.Doors[0].doorType = DoorType.Secondhand;
            }

            for (int i = 1; i < 5; i++)
            {
                if (!DoorList.Contains(CurrentDevice.Doors[i]))
                {
                    CurrentDevice.Doors[i].doorType = DoorType.Secondhand;
                }
            }

            for (int i = 6; i < 10; i++)
            {
                if (!FingerDoorList.Contains(CurrentDevice.Doors[i]))
                {
                    CurrentDevice.Doors[i].doorType = DoorType.Secondhand;
                }
            }

            if (!SmartFingerDoorList.Contains(CurrentDevice.Doors[5]))
            {
                CurrentDevice.Doors[5].doorType = DoorType.Secondhand;
            }

            // The channel properties read the device directly, so these notifications let bound
            // pickers show any channel just reset to Secondhand.
            RaisePropertyChanged("Door1");
            RaisePropertyChanged("Door2");
            RaisePropertyChanged("Door3");
            RaisePropertyChanged("Door4");
            RaisePropertyChanged("Door5");

            RaisePropertyChanged("FingerDoor5");
            RaisePropertyChanged("FingerDoor4");
            RaisePropertyChanged("FingerDoor3");
            RaisePropertyChanged("FingerDoor2");
            RaisePropertyChanged("FingerDoor1");

            RaisePropertyChanged("ICDoor1");
            RaisePropertyChanged("ICDoor2");
            RaisePropertyChanged("ICDoor3");
            RaisePropertyChanged("ICDoor4");
            RaisePropertyChanged("ICDoor5");
        }


        #region 加钞间
        /// <summary>
        /// Each channel property writes the chosen type straight into the device; nothing is
        /// checked until doSave.
        /// </summary>
        public DoorType Door1
        {
            get
            {
                return CurrentDevice.door1.doorType;
            }
            set
            {
                CurrentDevice.door1.doorType = value;
                RaisePropertyChanged("Door1");
            }
        }

        /// <summary>
        /// 加钞间门2
        /// </summary>
        public DoorType Door2
        {
            get
            {
                return CurrentDevice.door2.doorType;
            }
            set
            {
                CurrentDevice.door2.doorType = value;
                RaisePropertyChanged("Door2");
            }
        }

        public DoorType Door3
        {
            get
            {
                return CurrentDevice.door3.doorType;
            }
            set
            {
                CurrentDevice.door3.doorType = value;
                RaisePropertyChanged("Door3");
            }
        }

        public DoorType Door4
        {
            get
            {
                return CurrentDevice.door4.doorType;
            }
            set
            {
                CurrentDevice.door4.doorType = value;
                RaisePropertyChanged("Door4");
            }
        }

        public DoorType Door5
        {
            get
            {
                return CurrentDevice.door5.doorType;
            }
            set
            {
                CurrentDevice.door5.doorType = value;
                RaisePropertyChanged("Door5");
            }
        }
        #endregion

        #region 指纹机
        public DoorType FingerDoor5
        {
            get
            {
                return CurrentDevice.fingerDoor5.doorType;
            }
            set
            {
                CurrentDevice.fingerDoor5.doorType = value;
                RaisePropertyChanged("FingerDoor5");
            }
        }

        public DoorType FingerDoor4
        {
            get
            {
                return CurrentDevice.fingerDoor4.doorType;
            }
            set
            {
                CurrentDevice.fingerDoor4.doorType = value;
                RaisePropertyChanged("FingerDoor4");
            }
        }

        public DoorType FingerDoor3
        {
            get
            {
                return CurrentDevice.fingerDoor3.doorType;
            }
            set
            {
                CurrentDevice.fingerDoor3.doorType = value;
                RaisePropertyChanged("FingerDoor3");
            }
        }

        public DoorType FingerDoor2
        {
            get
            {
                return CurrentDevice.fingerDoor2.doorType;
            }
            set
            {
                CurrentDevice.fingerDoor2.doorType = value;
                RaisePropertyChanged("FingerDoor2");
            }
        }

        public DoorType FingerDoor1
        {
            get
            {
                return CurrentDevice.fingerDoor1.doorType;
            }
            set
            {
                CurrentDevice.fingerDoor1.doorType = value;
                RaisePropertyChanged("FingerDoor1");
            }
        }

        #endregion

        #region IC卡
        public DoorType ICDoor5
        {
            get
            {
                return CurrentDevice.icDoor5.doorType;
            }
            set
            {
                CurrentDevice.icDoor5.doorType = value;
                RaisePropertyChanged("ICDoor5");
            }
        }

        public DoorType ICDoor4
        {
            get
            {
                return CurrentDevice.icDoor4.doorType;
            }
            set
            {
                CurrentDevice.icDoor4.doorType = value;
                RaisePropertyChanged("ICDoor4");
            }
        }

        public DoorType ICDoor3
        {
            get
            {
                return CurrentDevice.icDoor3.doorType;
            }
            set
            {
                CurrentDevice.icDoor3.doorType = value;
                RaisePropertyChanged("ICDoor3");
            }
        }

        public DoorType ICDoor2
        {
            get
            {
                return CurrentDevice.icDoor2.doorType;
            }
            set
            {
                CurrentDevice.icDoor2.doorType = value;
                RaisePropertyChanged("ICDoor2");
            }
        }

        public DoorType ICDoor1
        {
            get
            {
                return CurrentDevice.icDoor1.doorType;
            }
            set
            {
                CurrentDevice.icDoor1.doorType = value;
                RaisePropertyChanged("ICDoor1");
            }
        }
        #endregion

        #region 保存
        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(doSave);
                }

                return _saveCommand;
            }
        }

        /// <summary>
        /// Validates in order: controller not busy, no type used twice, IC wiring, cash locker and
        /// smart locker presence matching the device flags, and no IC and fingerprint clash. Only
        /// then is update called. The first failing rule shows a message and stops, and the window
        /// closes only after a successful update.
        /// </summary>
        private void doSave()
        {
            if (!CurrentDevice.CanSendAccessRequest())
            {
                UserMessageBox.Info("该控制器正在处理请求,请稍后再试", "系统信息");
                return;
            }

            // Collects every non-Secondhand type; a set smaller than the count means a duplicate.
            // Example: two channels set to CashLocker give count 2 but a set of 1, so the save is
            // refused. Any number of channels may stay Secondhand.
            var al = new System.Collections.Generic.HashSet<DoorType>();
            int count = 0;
            foreach (var item in CurrentDevice.Doors)
            {
                if (item.doorType != DoorType.Secondhand)
                {
                    count++;
                    al.Add(item.doorType);
                }
            }

            if (al.Count != count)
            {
                UserMessageBox.Info("一个门号只能设置给一个通道", "系统信息");
                return;
            }

            // With IC enabled on the device, ICCard must be on Door1 or FingerDoor1.
            if (CurrentDevice.SmartIC)
            {
                if (Door1 != DoorType.ICCard && FingerDoor1 != DoorType.ICCard)
                {
                    UserMessageBox.Info(DicManagement.Instance.getName("加钞间门2") + "必须接在通道1", "系统信息");
                    return ;
                }
            }

            // The CashLocker type must be assigned exactly when the device's CashLocker flag is
            // set; the duplicate check above already limits it to one channel. The smart locker
            // rule below works the same way.
            if (CurrentDevice.CashLocker)
            {
                if (!al.Contains(DoorType.CashLocker))
                {
                    UserMessageBox.Info(string.Format("请为{0}赋予通道", DicManagement.Instance.getName("加钞间门1")), "系统信息");
                    return;
                }
            }
            else
            {
                if (al.Contains(DoorType.CashLocker))
                {
                    UserMessageBox.Info(string.Format("请不要给加{0}赋予通道", DicManagement.Instance.getName("加钞间门1")), "系统信息");
                    return;
                }
            }

            if (CurrentDevice.SmartLocker)
            {
                if (!al.Contains(DoorType.SmartLocker))
                {
                    UserMessageBox.Info(string.Format("请为{0}赋予通道", DicManagement.Instance.getName("加钞间门3")), "系统信息");
                    return;
                }
            }
            else
            {
                if (al.Contains(DoorType.SmartLocker))
                {
                    UserMessageBox.Info(string.Format("请不要给{0}赋予通道", DicManagement.Instance.getName("加钞间门3")), "系统信息");
                    return;
                }
            }

            if (CurrentDevice.ICConflictFinger())
            {
                UserMessageBox.Error("IC卡与指纹机不能同时占用一个通道", "错误");
                return;
            }
            
            
           
            // A failed update keeps the window open with the edits intact.
            if (!CurrentDevice.update())
            {
                UserMessageBox.Error("保存出错", "错误");
                return;
            }

             Close();
                return;
        }
        #endregion

        private DelegateCommand<string> _resetFingerCommand;
        public DelegateCommand<string> ResetFingerCommand
        {
            get
            {
                if (_resetFingerCommand == null)
                {
                    _resetFingerCommand = new DelegateCommand<string>(doReset);
                }

                return _resetFingerCommand;
            }
        }

        /// <summary>
        /// The command parameter is a module number as text; a blank or unparsable value, or one
        /// outside 1 to 5, opens nothing. Example: "3" opens the download dialog for module 3,
        /// while "300" overflows a byte, so TryParse fails and leaves mi at 0.
        /// </summary>
        private void doReset(string miStr)
        {
            if (!string.IsNullOrWhiteSpace(miStr))
            {
                byte mi = 0;
                byte.TryParse(miStr, out mi);
                if (mi > 0 && mi < 6)
                doShowDialog<DownloadFingerViewModel>(
                    new Unity.Resolution.ParameterOverride[] 
                    { 
                        new Unity.Resolution.ParameterOverride("device",CurrentDevice),
                        new Unity.Resolution.ParameterOverride("mi",mi),
                    });

                
            }
        }


    }
}
