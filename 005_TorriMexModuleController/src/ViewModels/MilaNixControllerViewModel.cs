/*
 * Holds the view models for adding or editing a cabin controller and for pulling its stored event
 * log. AddMilaNixCabinViewModel edits the device returned by Clone and can fill its fields by
 * starting an external helper program and polling for the dev.info file that program writes.
 * Before saving, it checks the number range and, for a new top-level controller, a check code.
 * MilaNixEventListViewModel runs a two-step exchange over the event aggregator: it requests the
 * event count and waits about five seconds for the reply, then requests the events. While the
 * download runs it shows elapsed time each second, and it fills the grid when the event data
 * arrives.
 */
using TorriMex.Basic;
using TorriMex.Common;
using TorriMex.Common.CustomControl;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.Controller.Views;
using TorriMex.Module.Message;
using TorriMex.Module.User;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// Serves three modes set by the constructor flags: add a top-level controller (add true, sub
    /// false), add a cascaded controller (add and sub true), or edit an existing one (add false),
    /// which saves through updateName.
    /// </summary>
    public class AddMilaNixCabinViewModel : ChildWindowViewModelBase
    {
        private MilaNixCabinDevice currentDevice;
        private string folder = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Guards against starting a second polling thread and also tells the running one to stop;
        /// Close and the thread itself clear it.
        /// </summary>
        private bool runCheckThread = false;
        private Thread checkThread = null;
        private bool AddSub;

        public AddMilaNixCabinViewModel(MilaNixCabinDevice device, bool add, bool sub)
            : base(WindowNames.AddMilaNixCabin)
        {
            // All bound properties below read and write the object returned by Clone, not the
            // device argument.
            currentDevice = device.Clone<MilaNixCabinDevice>();
            AddNew = add;
            AddSub = sub;
            // The keys match the DevName and MAC property names, so the device's own check methods
            // are registered for those two properties.
            checkList.Add("DevName", currentDevice.checkDeviceName);
            checkList.Add("MAC", currentDevice.CheckMac);

            // For a cascaded controller the name starts blank and the number is the parent's plus
            // one, e.g. parent 10003 gives 10004.
            if (sub)
            {
                DevName = string.Empty;
                Sid = currentDevice.NumInt + 1;
                encrypt(currentDevice.mac.ToString());
            }
        }

        private Cursor _currentCursor;
        public Cursor CurrentCursor
        {
            get
            {
                return _currentCursor;
            }

            set
            {
                _currentCursor = value;
                RaisePropertyChanged("CurrentCursor");
            }
        }

        /// <summary>
        /// Picks the caption from the mode: cascaded add, plain add (the window name), or edit.
        /// </summary>
        public override string Title
        {
            get
            {
                if (AddNew)
                {
                    if (AddSub)
                        return "新增级联控制器";
                    else
                        return WindowNames.AddMilaNixCabin;
                }
                else
                {
                    return "修改控制器";
                }
            }
        }

        public bool AddNew { get; private set; }

        /// <summary>
        /// True only when adding a top-level controller; in that mode MAC reads the local field and
        /// doAdd demands the check code.
        /// </summary>
        public bool ShowSelectController
        {
            get
            {
                return AddNew && !AddSub;
            }
        }

        private bool _showMACDec;
        public bool ShowMacDec
        {
            get
            {
                return _showMACDec;
            }

            set
            {
                _showMACDec = value;
                RaisePropertyChanged("ShowMacDec");
            }
        }

        /// <summary>
        /// The number can be edited only for a cascaded controller.
        /// </summary>
        public bool CanEditSid { get { return AddSub; } }

        public int Sid
        {
            get
            {
                return currentDevice.NumInt;
            }

            set
            {
                currentDevice.NumInt = value;
                RaisePropertyChanged(() => Sid);
            }
        }

        public string IP
        {
            get
            {
                return currentDevice.ipAddress;
            }

            set
            {
                currentDevice.ipAddress = value;
                RaisePropertyChanged(() => IP);
            }
        }

        public string DevName
        {
            get
            {
                return currentDevice.deviceName;
            }

            set
            {
                currentDevice.deviceName = value;
                RaisePropertyChanged(() => DevName);
            }
        }

        private string _mac;
        public string MAC
        {
            get
            {
                // In the other modes the device's MacString is shown; the setter writes both
                // places so either path sees the new value.
                if (!ShowSelectController)
                    return currentDevice.MacString;
                else
                    return _mac;
            }

            set
            {
                currentDevice.MacString = value;
                _mac = value;
                RaisePropertyChanged(() => MAC);
            }
        }
        private string _macDec;
        public string MacDec
        {
            get
            {
                return _macDec;
            }

            set
            {
                _macDec = value;
                RaisePropertyChanged("MacDec");
            }
        }
        public string FirmwareVersion
        {
            get
            {
                return currentDevice.firmwareVersion;
            }
            set
            {
                // The input is parsed as hexadecimal, e.g. "1A" stores 26; a non-hex string
                // throws, and the catch in getDeviceInfo turns that into an error message.
                currentDevice.FrimwareVersionInt = Convert.ToInt32(value, 16);
                RaisePropertyChanged(() => FirmwareVersion);
            }
        }

        public string HostVersion
        {
            get
            {
                return currentDevice.hostVersion;
            }
            set
            {
                currentDevice.HostVersionInt = Convert.ToInt32(value, 16);
                RaisePropertyChanged(() => HostVersion);
            }
        }

        /// <summary>
        /// Expects dev.info to hold one line of four comma-separated fields: number, IP, MAC, and
        /// the two versions joined by '|'. For example, a fourth field of "1A|2B" gives firmware
        /// 0x1A and host 0x2B. A missing field or a bad number lands in the catch and shows a parse
        /// error. The file is deleted after reading whether or not parsing succeeded.
        /// </summary>
        private void getDeviceInfo()
        {
            if (File.Exists(fileName))
            {
                try
                {
                    string jj = File.ReadAllText(fileName, Encoding.UTF8);
                    string[] sp = jj.Trim().Split(',');
                    Sid = int.Parse(sp[0]);
                    IP = sp[1];
                    MAC = sp[2];
                    string[] v = sp[3].Split('|');
                    FirmwareVersion = v[0];
                    HostVersion = v[1];
                    // The check-code field is shown only after every field has been read.
                    ShowMacDec = true;
                }
                catch
                {
                    UserMessageBox.Error("控制器配置解析失败", "错误");
                }
                File.Delete(fileName);
            }
        }

        private DelegateCommand _getDeviceCommand;
        public DelegateCommand GetDeviceCommand
        {
            get
            {
                if (_getDeviceCommand == null)
                    _getDeviceCommand = new DelegateCommand(getDevice);
                return _getDeviceCommand;
            }
        }

        private DelegateCommand _addNewCommand;
        public DelegateCommand AddNewCommand
        {
            get
            {
                if (_addNewCommand == null)
                {
                    _addNewCommand = new DelegateCommand(doAdd);
                }
                return _addNewCommand;
            }
        }

        /// <summary>
        /// Transforms each UTF-16 char with a counter that starts at SK and grows by two per char.
        /// The low byte is XORed with the counter's low byte and the high byte with the next
        /// value's low byte, then the two results swap places. For example, 'A' (0x0041) as the
        /// first char gives 0x41^0x35=0x74 and 0x00^0x36=0x36, and after the swap the char becomes
        /// 0x7436. The resulting string is interned.
        /// </summary>
        private string encrypt(string arg1)
        {
            char[] Target = arg1.ToCharArray();
            int SK = 0x79196E35;
            int i = 0;
            while (i < Target.Length)
            {
                byte d = (byte)(Target[i] & 0xff ^ SK++);
                byte f4 = (byte)(Target[i] >> 8 ^ SK++);
                byte tmp = f4;
                f4 = d;
                d = tmp;

                Target[i] = (char)(((f4 << 8) | d));
                i++;
            }

            string T=new string(Target);
            return string.Intern(T);

        }

        /// <summary>
        /// Checks run in order and stop at the first failure: validation errors, the number range
        /// 10000–10015 (so 10016 is refused), a controller already in the system, and the check
        /// code for a top-level add. The window closes only when the save or update call returns
        /// true.
        /// </summary>
        private void doAdd()
        {
            RaisePropertyChanged(() => Sid);
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
            }
            else if (Sid < 10000 || Sid >= 10016)
            {
                UserMessageBox.Error("设备编号应该在10000-10015之间", "错误");
            }
            else
            {
                bool flag = false;
                if (AddNew)
                {
                    if (currentDevice.ContainThisController(currentDevice.getDeviceDid()))
                    {
                        UserMessageBox.Info("控制器已经存在于系统中", "系统信息");
                        return;
                    }

                    if (ShowSelectController)
                    {
                        DalsaVo.GenerateRegisterCode generateCode = new DalsaVo.GenerateRegisterCode();
                        string ecode = generateCode.EnText(_mac, 90);

                        // The user must enter the last four characters of the code built from _mac
                        // with argument 90. If that code ends in "7KQ2", the input " 7KQ2 " passes
                        // after Trim, while blank input fails.
                        if (String.IsNullOrWhiteSpace(_macDec) || _macDec.Trim() != ecode.Substring(ecode.Length - 4))//控制器的验证码错误
                        {
                            UserMessageBox.Error("控制器校验码错误", "错误");
                            return;
                        }
                    }
                    flag = currentDevice.AddMilaNixDevice();
                }
                else
                {
                    flag = currentDevice.updateName();
                }
                if (flag)
                {
                    Close();
                }
                else
                {
                    UserMessageBox.Error("操作失败", "错误");
                }
            }
        }

        private string fileName
        {
            get
            {
                return Path.Combine(folder, "dev.info");
            }
        }

        /// <summary>
        /// Removes any old dev.info so the poll waits for a fresh one, then starts upsgo.exe with
        /// "flag" under a wait cursor. If the start fails, the cursor is restored and no poll
        /// begins; otherwise a polling thread starts unless one is already running.
        /// </summary>
        private void getDevice()
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
            try
            {
                CurrentCursor = Cursors.Wait;
                System.Diagnostics.Process.Start(Path.Combine(folder, "upsgo.exe"), "flag");
            }
            catch
            {
                UserMessageBox.Error("无法打开控制器管理程序", "错误");
                CurrentCursor = Cursors.Arrow;
                return;
            }

            if (!runCheckThread)
            {
                checkThread = new Thread(checkDeviceInfo);
                runCheckThread = true;
                checkThread.Start();
            }
        }

        /// <summary>
        /// Runs on the worker thread and checks once a second. It clears runCheckThread before
        /// parsing, so the loop ends after one read; when Close clears the flag, the loop ends
        /// within about a second.
        /// </summary>
        private void checkDeviceInfo(object obj)
        {
            while (runCheckThread)
            {
                Thread.Sleep(1000);
                if (File.Exists(fileName))
                {
                    runCheckThread = false;
                    CurrentCursor = Cursors.Arrow;
                    getDeviceInfo();
                }
            }
        }

        /// <summary>
        /// Stops the polling loop before the base close.
        /// </summary>
        public override void Close()
        {
            runCheckThread = false;
            base.Close();
        }
    }

    /// <summary>
    /// Event-log window for one device: the button starts getEvent, and network replies come back
    /// through getStatus.
    /// </summary>
    public class MilaNixEventListViewModel : DataGridWindowViewModelBase
    {
        public MilaNixCabinDevice currentDev { get; private set; }

        /// <summary>
        /// costTimer refreshes the elapsed-time text each second during the download; checkTimer
        /// watches for the count reply.
        /// </summary>
        private System.Threading.Timer costTimer;
        private System.Threading.Timer checkTimer;
        private DateTime checkStartTime;

        private DateTime startTime;
        string _cost;

        private int _eventCount = 0;
        private string _status = "请点击《获取事件》按钮";

        List<ServiceOperation.Event.Event> EventList = null;
        private bool _costVisible = false;

        EventManagement doEvent = new EventManagement();
        public MilaNixEventListViewModel(MilaNixCabinDevice device)
            : base(WindowNames.MilaNixCabinEventList)
        {
            currentDev = device;
            EventAggregator.GetEvent<GetNetWorkData>().Subscribe(getStatus);
            // A due time of int.MaxValue milliseconds (about 24.8 days) keeps the timer idle until
            // TimerChange starts it.
            costTimer = new System.Threading.Timer(timerTick, null, int.MaxValue, 1000);
        }
        public int EventCount
        {
            get
            {
                return _eventCount;
            }

            set
            {
                _eventCount = value;
                RaisePropertyChanged("EventCount");
            }
        }

        /// <summary>
        /// Starting sends the 收取事件 request, resets the start time, and fires a tick at once and
        /// then every second. Stopping parks the timer with the same int.MaxValue due time. Close
        /// calls this with false even if the timer never started.
        /// </summary>
        private void TimerChange(bool enable)
        {
            if (enable)
            {
                (currentDev as Device).sendRemoteCommand(RemoteControlType.收取事件);
                startTime = DateTime.Now;
                costTimer.Change(0, 1000);
                CostVisible = true;
            }
            else
            {
                costTimer.Change(int.MaxValue, 1000);
            }
        }

        /// <summary>
        /// Formats elapsed time as hh:mm:ss, e.g. 75 seconds gives "00:01:15"; whole days are
        /// dropped because only Hours is used.
        /// </summary>
        private string getTime()
        {
            TimeSpan ts = DateTime.Now - startTime;
            return ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }

        private void timerTick(object sender)
        {
            Cost = "  读取中...已耗时：" + getTime();
        }

        /// <summary>
        /// Gives the count reply five seconds; after that it reports failure and disposes itself.
        /// getStatus disposes it sooner when the reply arrives.
        /// </summary>
        private void checktimerTick(object sender)
        {
            if ((DateTime.Now - checkStartTime).TotalSeconds > 5)
            {
                Status = "获取失败";
                checkTimer.Dispose();
            }
        }
        public string Status
        {
            get
            {
                return _status;
            }

            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }

        public bool CostVisible
        {
            get
            {
                return _costVisible;
            }

            set
            {
                _costVisible = value;
                RaisePropertyChanged("CostVisible");
            }
        }

        public string Cost
        {
            get
            {
                return _cost;
            }

            set
            {
                _cost = value;
                RaisePropertyChanged("Cost");
            }
        }

        /// <summary>
        /// Estimates minutes at 1000 events per minute, which matches the 16.67 per second in the
        /// comment; e.g. 2500 events gives 2.5.
        /// </summary>
        private double getMins()//每秒16.67条
        {
            return _eventCount / 1000.0;
        }

        /// <summary>
        /// Filters replies by type and by a source equal to this device's sid as text, so messages
        /// for other devices are ignored. A count reply cancels the timeout, then either starts the
        /// download or reports nothing to fetch. An events reply stops the timer, converts the
        /// table and refreshes the grid.
        /// </summary>
        private void getStatus(SysaNiaMessageData data)
        {
            Console.WriteLine(data.type);
            if (data.desData != null)
            {
                if (data.type == SysaniaMessageType.CollectEventTotalCount)
                {
                    if (data.source == currentDev.sid.ToString())
                    {
                        if (checkTimer != null) checkTimer.Dispose();

                        DataTable dt = data.desData as DataTable;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            try
                            {
                                // If RecordNum is missing or not a number, the error is swallowed
                                // and EventCount keeps its old value (0 on first use), which leads
                                // to the nothing-to-fetch message.
                                EventCount = int.Parse(dt.Rows[0]["RecordNum"].ToString());
                            }
                            catch { }
                            
                            if (_eventCount > 0)
                            {
                                Status = string.Format("待获取事件总数为：{0},预计耗时{1}分钟", _eventCount, getMins());
                                TimerChange(true);
                            }
                            else
                            {
                                Status = string.Format("暂无需要获取的事件");
                            }

                        }
                    }
                }
                else if (data.type == SysaniaMessageType.CollectEventInfo)
                {
                    if (data.source == currentDev.sid.ToString())
                    {
                        TimerChange(false);
                        EventList = doEvent.getAllEvent(data.desData as DataTable);
                        Status = string.Empty;
                        // Placeholder {1} takes the count and {0} the time, so 120 events after
                        // 00:00:07 read as a total of 120 with elapsed time 00:00:07.
                        Cost = string.Format("读取完毕，总计:{1}条事件，耗时：{0}", getTime(), EventList.Count);

                        doStartRefresh();
                    }
                }
            }
        }

        private bool _showEventButton = true;
        public bool ShowEventButton
        {
            get
            {
                return _showEventButton;
            }

            set
            {
                _showEventButton = value;
                RaisePropertyChanged("ShowEventButton");
            }
        }

        private DelegateCommand _eventCommand;
        public DelegateCommand EventCommand
        {
            get
            {
                if (_eventCommand == null)
                    _eventCommand = new DelegateCommand(getEvent);
                return _eventCommand;
            }
        }
        /// <summary>
        /// Refuses and closes the window if the device is already having its events fetched.
        /// Otherwise it starts the five-second timeout, requests the event count and hides the
        /// button.
        /// </summary>
        private void getEvent()
        {
            if (currentDev.IsGetEventList())
            {
                //不能获取
                UserMessageBox.Error("该控制器正在被获取事件，请稍后再试.", "错误");
                Close();
                return;
            }
            if (currentDev != null)
            {
                Status = "正在获取事件总数...";
                checkStartTime = DateTime.Now;
                checkTimer = new System.Threading.Timer(checktimerTick, null, 0, 1000);

                (currentDev as Device).sendRemoteCommand(RemoteControlType.获取事件总数);
                ShowEventButton = false;
            }
            else
            {
                UserMessageBox.Info("控制器读取失败", "系统信息");
            }
        }

        /// <summary>
        /// Hides the grid's add, edit, delete and refresh buttons and adds read-only columns bound
        /// to event fields.
        /// </summary>
        public override void doInitDataGrid()
        {
            AddButtonVisibility = false;
            EditButtonVisibility = false;
            DeleteButtonVisibility = false;
            RefreshButtonVisibility = false;

            MainGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "事件名称",
                Binding = new System.Windows.Data.Binding("sysaniaEvent.eventName"),
            });
            MainGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "事件发生时间",
                Binding = new System.Windows.Data.Binding("strEventTime"),
            });
            MainGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "事件类型",
                Binding = new System.Windows.Data.Binding("sysaniaEvent.eventLevelStr"),
            });
            MainGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "事件详细",
                Binding = new System.Windows.Data.Binding("sysaniaEvent.eventDetail"),
            });
            MainGrid.Columns.Add(new System.Windows.Controls.DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "附加信息",
                Binding = new System.Windows.Data.Binding("status"),
            });
        }

        /// <summary>
        /// EventList stays null until the events reply arrives, so an earlier refresh adds nothing.
        /// </summary>
        public override void doRefresh()
        {
            if (EventList != null)
            {
                foreach (var item in EventList)
                {
                    _dataList.Add(item);
                }
            }
        }

        /// <summary>
        /// Parks and disposes both timers and unsubscribes getStatus, so replies no longer reach
        /// this closed view model.
        /// </summary>
        public override void Close()
        {
            TimerChange(false);
            if (costTimer != null)
                costTimer.Dispose();
            if (checkTimer != null) checkTimer.Dispose();
            EventAggregator.GetEvent<GetNetWorkData>().Unsubscribe(getStatus);
            base.Close();
        }
    }
}
