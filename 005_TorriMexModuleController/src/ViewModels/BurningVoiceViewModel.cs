/*
 * Drives a batch burn of voice data to cabinet controllers; subclasses change the request and data
 * type to burn LED data or firmware instead. doLoading builds the device list, loads the matching
 * data files and turns each device into a checkable BurningItem. For BurningType.All it first
 * fetches the online devices. It then sets column visibility and selection by burn type. doBurning
 * checks the user's choice, picks a start delegate and a status delegate for the burn type, starts
 * the burn and hands polling to a thread-pool worker. That worker, doStartBurning, polls status
 * every 5000 ms into each item's ACK while bEnable keeps the items disabled; it stops when no item
 * is still burning, when the window closes or when the global thread flag turns false.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Voice;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 语音，升级，led批量烧写
    /// </summary>
    public class BurningVoiceViewModel : TorriMex.Common.ChildWindowViewModelBase
    {
        /// <summary>
        /// Device list given by the caller; for BurningType.All doLoading passes it to the device
        /// service to be filled with online devices, and ItemList is built from it in every case.
        /// </summary>
        private List<CabinDevice> deviceList;

        DeviceManagement doDevice = new DeviceManagement();
        bool _checkAll = false;
        int _width = 100;
        bool _isVisibled = true;
        /// <summary>
        /// Set only as the last step of doLoading; doBurning shows a wait message and returns until
        /// it is true.
        /// </summary>
        bool bLoaded = false;

        VoiceFile _currentFile;
        VoiceFileManagement doVoice = new VoiceFileManagement();
        BurningType type;
        /// <summary>
        /// Id handed to the status delegate: the controller sid for ByController and the region sid
        /// for ByRegion. For All it keeps whatever value it already had, 0 unless an earlier burn
        /// set it.
        /// </summary>
        int ai = 0;

        public BurningVoiceViewModel(BurningType type, List<CabinDevice> deviceList)
            : base(WindowNames.BurningVoice)
        {
            this.type = type;
            this.deviceList = deviceList;
            ItemList = new ObservableCollection<BurningItem>();
            FileList = new ObservableCollection<VoiceFile>();
        }
        /// <summary>
        /// 树状结构的宽度
        /// </summary>
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
                RaisePropertyChanged("Width");
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        public bool CheckAll
        {
            get
            {
                return _checkAll;
            }
            set
            {
                _checkAll = value;
                // Pushes the value to the items already in ItemList; items added later keep their
                // own IsChecked.
                refreshSelect();
                RaisePropertyChanged("CheckAll");
                RaisePropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// 是否显示操作列
        /// </summary>
        public bool IsVisibled
        {
            get
            {
                return _isVisibled;
            }
            set
            {
                _isVisibled = value;
                refreshVisible();
                RaisePropertyChanged("IsVisibled");
            }
        }
        private void refreshVisible()
        {
            foreach (var item in ItemList)
            {
                item.IsVisibled = _isVisibled;
            }
        }
        private void refreshSelect()
        {
            foreach (var item in ItemList)
            {
                item.IsChecked = _checkAll;
            }
        }
        /// <summary>
        /// Order matters here: ItemList must be filled before IsVisibled and CheckAll are set,
        /// because their setters only update items already in the list.
        /// </summary>
        protected override void doLoading()
        {
            switch (type)
            {
                case BurningType.All:
                    // Only BurningType.All asks the service to fill deviceList with online devices
                    // for RequestType; the other types use the list exactly as the caller passed
                    // it.
                    doDevice.getAllOnlineCabinDeviceByCabinRequestType(deviceList, RequestType );
                    break;
                case BurningType.ByController:
                    break;
                case BurningType.ByRegion:
                    break;
                default:
                    break;
            }
            // Files are filtered by this view's DataType, so the LED and firmware subclasses list
            // their own files; the first one found is preselected.
            doVoice.getVoiceFileList(FileList, (byte)DataType);
            if (FileList.Count > 0)
                CurrentFile = FileList[0];

            ItemList.Clear();
            foreach (var item in deviceList)
            {
                BurningItem it = new BurningItem();
                it.DeviceName = item.deviceName;
                // The device sid becomes di, which doBurning sends as the device id and the status
                // parser matches against.
                it.di = item.sid;
                ItemList.Add(it);
            }
            switch (type)
            {
                case BurningType.All:
                    IsVisibled = false;
                    CheckAll = true;
                    Width = 0;
                    break;
                case BurningType.ByController:
                    IsVisibled = false;
                    CheckAll = true;
                    Width = 0;
                    break;
                case BurningType.ByRegion:
                    IsVisibled = true;
                    break;
                default:
                    break;
            }
            // Any type that leaves the operation column visible, ByRegion included, also starts
            // with every item checked; All and ByController check everything and shrink the tree
            // to width 0.
            if (IsVisibled)
                CheckAll = true;
            bLoaded = true;
        }

        public ObservableCollection<BurningItem> ItemList { get; private set; }

        public ObservableCollection<VoiceFile> FileList { get; private set; }

        public VoiceFile CurrentFile
        {
            get
            {
                return _currentFile;
            }
            set
            {
                _currentFile = value;
                RaisePropertyChanged("CurrentFile");
            }
        }
        DelegateCommand _burningCommand;
        public DelegateCommand BurningCommand
        {
            get
            {
                if (_burningCommand == null)
                    _burningCommand = new DelegateCommand(doBurning);
                return _burningCommand;
            }
        }

        bool _benable = true;

        /// <summary>
        /// The setter also copies the flag to every item in BuringList, so the worker disables the
        /// items being burned while it runs and re-enables them afterwards.
        /// </summary>
        public bool bEnable
        {
            get
            {
                return _benable;
            }
            set
            {
                _benable = value;
                RaisePropertyChanged("bEnable");
                foreach (var item in BuringList)
                    item.bEnable = value;
            }
        }
        /// <summary>
        /// LedSettingViewModel and UpgradeFirmwareViewModel override this and DataType; the values
        /// feed the device query, the file list and every burn request.
        /// </summary>
        protected virtual CabinRequestType RequestType
        {
            get
            {
                return CabinRequestType.Voice;
            }
        }
        protected virtual CabinDataType DataType
        {
            get
            {
                return CabinDataType.Voice;
            }
        }
        List<BurningItem> BuringList = new List<BurningItem>();
        /// <summary>
        /// The checks run in order: loading has finished, a file is chosen, and at least one item
        /// is checked. Each failure shows a message and returns before any request is sent.
        /// </summary>
        void doBurning()
        {
            if (!bLoaded)
            {
                UserMessageBox.Info("正在装载控制器,请稍等...", "系统信息");
                return;
            }
            if (CurrentFile == null)
            {
                UserMessageBox.Info("请选择数据文件", "系统信息");
                return;
            }
            // BuringList is rebuilt on each call and is shared with the worker thread, bfineshed
            // and the bEnable setter.
            BuringList.Clear();
            foreach (var item in ItemList)
            {
                if (item.IsChecked)
                {
                    BuringList.Add(item);
                }
            }
            if (BuringList.Count == 0)
            {
                UserMessageBox.Info("请选择控制器", "系统信息");
                return;
            }
            switch (type)
            {
                case BurningType.All:
                    //烧写全部
                    doBurn = doVoice.startBuringAll;
                    doCheck = doVoice.checkAllBurnStatus;
                    // A device id of 0 is sent for the burn of all devices.
                    doBurn(0, RequestType, CurrentFile.sid);
                    break;
                case BurningType.ByController:
                    //烧写控制器
                    doBurn = doVoice.startBuring;
                    doCheck = doVoice.checkControllerBurnStatus;
                    // Only the first checked item is burned, and any later checked items are
                    // ignored; ai takes its sid for status polling.
                    doBurn(BuringList[0].di, RequestType, CurrentFile.sid);
                    ai = BuringList[0].di;
                    break;
                case BurningType.ByRegion:
                    //烧写区域
                    if (deviceList[0].region != null)
                    {
                        ai = deviceList[0].region.sid;
                    }
                    else
                    {
                        UserMessageBox.Error("区域错误", "错误");
                        return;
                    }
                    // When every item is checked, one region-wide request is sent. Otherwise each
                    // checked device gets its own request, while status is still read per region
                    // through ai.
                    if (BuringList.Count == ItemList.Count)
                    {
                        doBurn = doVoice.startBuringByRegion;
                        doCheck = doVoice.checkRegionBurnStatus;
                        doBurn(ai, RequestType, CurrentFile.sid);
                    }
                    else
                    {
                        doBurn = doVoice.startBuring;
                        doCheck = doVoice.checkRegionBurnStatus;
                        foreach (var item in BuringList)
                        {
                            doBurn(item.di, RequestType, CurrentFile.sid);
                        }
                    }
                    break;
                default:
                    break;
            }
            // Polling runs on a thread-pool thread, so doBurning returns as soon as the requests
            // are sent.
            ThreadPool.QueueUserWorkItem(doStartBurning);
        }

        /// <summary>
        /// The last argument is the file sid, taken from CurrentFile.sid.
        /// </summary>
        delegate bool delStartBurn(int devSid, CabinRequestType ri, byte si);
        private delStartBurn doBurn;

        private delegate void delCheckStatus(int ai, IList<string> burnStatus);
        private delCheckStatus doCheck;


        /// <summary>
        /// True when no item in BuringList still has bBuring set; an empty list also counts as
        /// finished.
        /// </summary>
        private bool bfineshed
        {
            get
            {
                bool ret = true;
                foreach (var item in BuringList)
                {
                    if (item.bBuring)
                    {
                        ret = false;
                        break;
                    }
                }
                return ret;
            }
        }
        List<string> infoList = new List<string>();
        private void doStartBurning(object obj)
        {
            bEnable = false;
            infoList.Clear();
            foreach (var item in BuringList)
            {
                item.startBuring();
            }
            // The loop runs while EnvironmentInfo.stopAllThread is true and the window is open.
            // After each poll it breaks once bfineshed holds; otherwise it sleeps 5000 ms before
            // the next poll.
            while (EnvironmentInfo.stopAllThread&&!bClose)
            {
                doCheck(ai, infoList);
                foreach (var item in infoList)
                {
                    if (string.IsNullOrEmpty(item))
                        continue;
                    int n=-1;
                    int type = 0;
                    // Each status line has the form sid:value. For example, "12:3" gives sid 12;
                    // double.Parse and the int cast drop any fraction and give 3, which is stored
                    // as (AckType)3 on the item whose di is 12. The local type shadows the field.
                    // Unknown sids are skipped, and items no longer burning keep their last ACK.
                    int sid = int.Parse(item.Substring(0, item.IndexOf(':')));
                    type = (int)double.Parse(item.Substring(item.IndexOf(':') + 1));
                    n = this.BuringList.FindIndex(x =>x.di == sid);
                    if (n < 0) continue;
                    if (BuringList[n].bBuring)
                    {
                        BuringList[n].ACK = (AckType)type;
                    }
                }
                infoList.Clear();
                if (bfineshed)
                {                  
                    break;
                }
                Thread.Sleep(5000);
            }
            // This runs however the loop ended, including after Close or a cleared global flag.
            bEnable = true;
        }

        bool bClose = false;
        public override void Close()
        {
            // The polling loop sees this at its next condition check, which can be up to one 5000
            // ms sleep later.
            bClose = true;
            base.Close();
        }
    }
}
