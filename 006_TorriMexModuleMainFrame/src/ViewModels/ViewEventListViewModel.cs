/*
 * Shows one device's events in a read-only grid, filtered by event level and by whether only
 * unhandled events are listed. Changing either filter calls doStartRefresh, and so does a
 * RefreshEventViewEvent for the same device. The doRefresh override picks and filters the source
 * collection, then loadEvent fills the grid. loadEvent also adds door mode text and status to the
 * events in place, and marks events that are no longer unhandled as confirmed. The subscription
 * made in the constructor is removed in Close.
 */
using TorriMex.Common.CustomControl;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Event;
using TorriMex.Module.MainFrame.Events;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// 事件列表viewmodel
    /// </summary>
    public class ViewEventListViewModel : DataGridWindowViewModelBase
    {
        private DelegateCommand _confirmCommand;
        /// <summary>
        /// -1 is not a real level; it means every level, and the switch cases in doRefresh test for
        /// it.
        /// </summary>
        private EventLevel _currentEventLevel = (EventLevel)(-1);
        /// <summary>
        /// True lists only the device's unhandled events; false lists its whole event list.
        /// </summary>
        private bool _unhandeledEvent = true;

        public DeviceWithEvent deviceWithEvent { get; private set; }

        public ViewEventListViewModel(DeviceWithEvent dev) : base(WindowNames.ViewEventList)
        {
            deviceWithEvent = dev;
            //订阅刷新事件
            EventAggregator.GetEvent<RefreshEventViewEvent>().Subscribe(refreshEventList);
  
        }

        /// <summary>
        /// The selected event's sid is read before refreshing so the same row can be reselected
        /// afterwards; with no selection, or a sid of zero or less, reselection is skipped.
        /// </summary>
        public void refreshEventList(DeviceWithEvent dev)
        {
            long eventid = -1;
            if (CurrentEvent != null)
            {
                eventid = CurrentEvent.sid;
            }
            if (dev != null && dev.device != null)
            {
                // Events for other devices are ignored; devices are matched by sid, not by object.
                if (dev.device.sid == deviceWithEvent.device.sid)
                {
                    doStartRefresh();
                }
            }
            if (eventid > 0)
            {
                // There is no break, so if several rows share the sid, the last one ends up
                // selected.
                for (int i = 0; i < DataList.Count; i++)
                {
                    Event ei = DataList[i] as Event;
                    if (ei != null && ei.sid == eventid)
                    {
                        SelectedIndex = i;
                    }
                }

            }
        }
        /// <summary>
        /// 当前事件
        /// </summary>
        public Event CurrentEvent
        {
            get
            {
                return getCurrentItem<Event>();
            }
        }
        /// <summary>
        /// 窗口标题
        /// </summary>
        public override string DataGridTittle
        {
            get
            {
                return string.Format("当前事件({0})", CurrentDevice.deviceName);
            }
        }
        /// <summary>
        /// 当前设备
        /// </summary>
        public ServiceOperation.Device.Device CurrentDevice
        {
            get
            {
                return deviceWithEvent.device;
            }
        }
        /// <summary>
        /// 事件类型
        /// </summary>
        public EventLevel CurrentEventLevel
        {
            get
            {
                return _currentEventLevel;
            }
            set
            {
                _currentEventLevel = value;
                doStartRefresh();
                RaisePropertyChanged("CurrentEventLevel");
            }
        }
        /// <summary>
        /// 只显示未确认事件选中状态
        /// </summary>
        public bool UnhandledEvent
        {
            get
            {
                return _unhandeledEvent;
            }
            set
            {
                _unhandeledEvent = value;
                doStartRefresh();
                RaisePropertyChanged("UnhandledEvent");
            }
        }
        /// <summary>
        /// 确认按钮可视性
        /// </summary>
        public bool ShowConfrimButton
        {
            get
            {
                // Shown only in unhandled mode with at least one unhandled event; doRefresh raises
                // the change so that the button follows each refresh.
                if (_unhandeledEvent && deviceWithEvent.unhandledEvent.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 确认按钮命令
        /// </summary>
        public DelegateCommand ConfirmCommand
        {
            get
            {
                if (_confirmCommand == null)
                    _confirmCommand = new DelegateCommand(confirmEvent);
                return _confirmCommand;
            }
        }
        /// <summary>
        /// 确认事件
        /// </summary>
        private void confirmEvent()
        {
            // Confirmation is passed to the device as a whole and does not use the selected row.
            if (deviceWithEvent.HasUnhandleEvent)
            {
                deviceWithEvent.device.confrimEvent();
            }
        }
        /// <summary>
        /// 初始化列表
        /// </summary>
        public override void doInitDataGrid()
        {
            // The grid is view-only, so the add, edit and delete buttons are hidden; each column
            // binds to a path on Event or on its sysaniaEvent.
            AddButtonVisibility = false;
            EditButtonVisibility = false;
            DeleteButtonVisibility = false;
            #region 表格列
            MainGrid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = "事件名称", Binding = new Binding("sysaniaEvent.eventName") });
            MainGrid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = "事件发生时间", Binding = new Binding("strEventTime") });
            MainGrid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = "事件状态", Binding = new Binding("EventStatusString") });
            MainGrid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = "事件类型", Binding = new Binding("sysaniaEvent.eventLevelStr") });
            MainGrid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = "事件详细", Binding = new Binding("sysaniaEvent.eventDetail") });
            MainGrid.Columns.Add(new DataGridTextColumn() { IsReadOnly = true, Header = "附加信息", Binding = new Binding("status") });
            #endregion
        }
        /// <summary>
        /// 根据id去未确认事件列表里查找事件
        /// </summary>
        /// <param name="vi"></param>
        /// <returns></returns>
        private Event getEventFromUnhandleList(long vi)
        {
            foreach (var item in deviceWithEvent.unhandledEvent.Values)
            {
                if (item.sid == vi) return item;
            }
            return null;
        }
        /// <summary>
        /// 装载事件到表格
        /// </summary>
        /// <param name="evtList"></param>
        private void loadEvent(List<Event> evtList)
        {
            // Events are added from the last list element to the first, so the grid shows them in
            // reverse of the source order.
            _dataList.Clear();
            for (int i = evtList.Count - 1; i >= 0; i--)
            {
                if (CurrentDevice is ServiceOperation.Device.AccessDevice)
                {
                    // The events are the same objects the device holds, so the Contains check
                    // stops each refresh from appending the door mode text again.
                    string strDoorMode = evtList[i].sysaniaEvent.addExpandEventInfo(CurrentDevice as ServiceOperation.Device.AccessDevice, true);
                    if (!evtList[i].sysaniaEvent.eventDetail.Contains(strDoorMode))
                        evtList[i].sysaniaEvent.eventDetail += " " + strDoorMode;
                }
                if (evtList[i].status == null)
                {
                    evtList[i].addStatus(deviceWithEvent.device);
                }
                // In full-list mode, a non-Warning event that is still unhandled is shown as the
                // instance from the unhandled collection, and any other is marked confirmed;
                // Warning events, and everything in unhandled mode, are added unchanged.
                if (!_unhandeledEvent && evtList[i].sysaniaEvent.eventLevel != EventLevel.Warning)
                {
                    Event evt = getEventFromUnhandleList(evtList[i].sid);
                    if (evt != null)
                    {
                        _dataList.Add(evt);
                    }
                    else
                    {
                        evtList[i].bConfrimed = true;
                        _dataList.Add(evtList[i]);
                    }
                }
                else
                    _dataList.Add(evtList[i]);
            }
        }
        /// <summary>
        /// 数据刷新
        /// </summary>
        public override void doRefresh()
        {
            _dataList.Clear();
            List<Event> list = new List<Event>();
            if (_unhandeledEvent)
            {
                // For example, with unhandled mode on and level Important, only unhandled events
                // whose sysaniaEvent level is Important are collected; with -1, all unhandled
                // events are.
                switch (_currentEventLevel)
                {
                    case (EventLevel)(-1):
                        list.AddRange(deviceWithEvent.unhandledEvent.Values);
                        break;
                    default:
                        list.AddRange(deviceWithEvent.unhandledEvent.Values.Where(Event => Event.sysaniaEvent.eventLevel == _currentEventLevel));
                        break;
                }
            }
            else
            {
                switch (_currentEventLevel)
                {
                    case (EventLevel)(-1):
                        list.AddRange(deviceWithEvent.eventList);
                        break;
                    default:
                        list.AddRange(deviceWithEvent.eventList.Where(Event => Event.sysaniaEvent.eventLevel == _currentEventLevel));
                        break;
                }
            }

            loadEvent(list);
            RaisePropertyChanged("ShowConfrimButton");
        }

        public override void Close()
        {
            //退订刷新事件
            EventAggregator.GetEvent<RefreshEventViewEvent>().Unsubscribe(refreshEventList);
            // Pairs with the Subscribe in the constructor so that a closed window stops reacting
            // to refresh events.
            base.Close();
        }
    }
}
