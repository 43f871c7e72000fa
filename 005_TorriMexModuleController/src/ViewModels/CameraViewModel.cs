/*
 * Lists the cameras linked to one controller device in a read-only data grid, and lets the user
 * add, delete or open them. Refreshing pulls the camera list for the current device from the
 * CameraManagement singleton. Adding offers only the tunnels that the device kind allows and that
 * are still free, then opens an AddCameraViewModel dialog. Deleting asks for confirmation and then
 * calls the selected camera's own delete. Opening publishes the selected camera through the event
 * aggregator.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Unity.Resolution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

using DalsaVo;
using TorriMex.Common.Converters;
using TorriMex.Common.CustomControl;
using TorriMex.Common.Events.Application;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Camera;
using TorriMex.ServiceOperation.Device;
using TorriMex.Module.Message;

namespace TorriMex.Module.Controller.ViewModels
{
    public class CameraViewModel : DataGridWindowViewModelBase
    {
      
        DelegateCommand _openCmd;

        /// <summary>
        /// Only doRefresh uses this singleton reference; doAddItem calls CameraManagement.Instance
        /// directly.
        /// </summary>
        CameraManagement doCmaera = CameraManagement.Instance;
        public CameraViewModel(Device dev)
            :base(WindowNames.CameraManagement)
        {
            // Set once here and never changed afterwards; Title, DataGridTittle, doRefresh and
            // doAddItem read it without a null check.
            this.currentDev = dev;
        }

        public override string Title
        {
            get { return string.Format("{0}-监控列表", currentDev.deviceName); }
        }
        /// <summary>
        /// 当前设备
        /// </summary>
        public Device currentDev { get; private set; }

        public override void doInitDataGrid()
        {
            // The edit button is hidden and every column binds OneWay, so the grid itself is
            // read-only and all changes go through add and delete.
            this.EditButtonVisibility = false;
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "品牌", Binding = new Binding("BrandName") { Mode = BindingMode.OneWay } });
            // The stored tunnel value passes through GetNameConverter, so the column shows a name
            // rather than the raw value.
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "控制器通道", Binding = new Binding("tunnelName") { Mode = BindingMode.OneWay, Converter = new GetNameConverter() } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "摄像头通道", Binding = new Binding("Tunnel") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "IP", Binding = new Binding("IP") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "通信端口", Binding = new Binding("Port") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "开门模式", Binding = new Binding("openDoorTypeName") { Mode = BindingMode.OneWay } });
            MainGrid.Columns.Add(new DataGridTextColumn { Header = "呼叫检测时间", Binding = new Binding("requestHoldSeconds") { Mode = BindingMode.OneWay } });
        }

        public override string DataGridTittle
        {
            get { return string.Format("监控列表({0})",currentDev.deviceName); }
        }

        public override void doRefresh()
        {
            // Clearing first makes each refresh a full reload, so repeated refreshes never
            // duplicate rows.
            _dataList.Clear();
            foreach (var c in doCmaera.getCameraListByDevice(currentDev))
                _dataList.Add(c);
        }

        public DelegateCommand OpenCommand
        {
            get
            {
                // Created lazily on first access, and the same command instance is returned
                // afterwards.
                if (_openCmd==null)
                {
                    _openCmd = new DelegateCommand(doOpenCamera);
                }
                return _openCmd;
            }
        }

        void doOpenCamera()
        {
            if (CurrentCmaera != null)
            {
                // Only the selected camera is published; opening the view is left to whatever
                // subscribes to ShowCameraEvent.
                EventAggregator.GetEvent<ShowCameraEvent>().Publish(CurrentCmaera);
            }
            else
                UserMessageBox.Info("请选择要打开的监控", "系统信息");
        }

        public override bool doAddItem()
        {
            // clist and list are kept parallel: list holds the display names and clist holds the
            // matching CameraTunnel values, in the same order.
            var clist = new List<CameraTunnel>();
            var list = new List<string>();
            if (currentDev is CabinDevice)
            {
                // A cabin device may have at most one camera, and only on the pzt tunnel, so an
                // existing link stops the add.
                if (CameraManagement.Instance.getCameraByCabinDevice(currentDev as CabinDevice) != null)
                {
                    UserMessageBox.Info("已经关联监控","系统信息");
                    return false;
                }
                list.Add(DicManagement.Instance.getName(CameraTunnel.pzt.GetName()));
                clist.Add(CameraTunnel.pzt);
               return doShowDialog<AddCameraViewModel>(
                    new ParameterOverride("dev", currentDev),
                    new ParameterOverride("list", list),
                    new ParameterOverride("add", true),
                    new ParameterOverride("camera",new IPCamera(currentDev)),
                    new ParameterOverride("clist", clist)).MakeChange;
            }
            // An access device offers seven tunnels, from doorInner through Other3.
            if (currentDev is AccessDevice)
            {
                var cs = CameraManagement.Instance.getCameraListByDevice(currentDev);
                list.Add(DicManagement.Instance.getName(CameraTunnel.doorInner.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.doorOuter.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.roomInner.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.roomOuter.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.Other1.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.Other2.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.Other3.GetName()));
                clist.Add(CameraTunnel.doorInner);
                clist.Add(CameraTunnel.doorOuter);
                clist.Add(CameraTunnel.roomInner);
                clist.Add(CameraTunnel.roomOuter);
                clist.Add(CameraTunnel.Other1);
                clist.Add(CameraTunnel.Other2); 
                clist.Add(CameraTunnel.Other3);
                // All seven tunnels are taken when the linked count equals the list size. For
                // example, 7 linked cameras give 7 == 7, so the user sees the message and nothing
                // is added.
                if (cs.Count == list.Count)
                {
                    UserMessageBox.Info("已经关联监控", "系统信息");
                    return false;
                }
                // Tunnels already in use are removed from both lists, matched by display name. For
                // example, cameras on doorInner and roomOuter leave 5 tunnels for the dialog to
                // offer.
                foreach (var cc in cs)
                {
                    if (list.Contains(DicManagement.Instance.getName(cc.DeviceTunnel.GetName())))
                    {
                        list.Remove(DicManagement.Instance.getName(cc.DeviceTunnel.GetName()));
                        clist.Remove(cc.DeviceTunnel);
                    }
                }
                // The result is the dialog's MakeChange flag, so the add reports true only when
                // the dialog actually changed something.
                return doShowDialog<AddCameraViewModel>(
                    new ParameterOverride("dev", currentDev),
                    new ParameterOverride("list", list),
                    new ParameterOverride("add", true),
                    new ParameterOverride("camera", new IPCamera(currentDev)),
                    new ParameterOverride("clist", clist)).MakeChange;
            }
           
            // Any other device type adds nothing.
            return false;
        }

        public override bool doDeleteItem()
        {
            // Both a device and a selected camera are needed; otherwise false is returned
            // silently.
            if (currentDev != null&&CurrentCmaera!=null)
            {
                if (UserMessageBox.Confirm("确定要删除关联的监控吗？", "系统信息"))
                {
                    // A failed delete shows an error and falls through to return false. The method
                    // returns true only after a successful delete.
                    if (!CurrentCmaera.delete())
                    {
                        UserMessageBox.Error("删除失败", "错误");
                    }
                    else
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 打开摄像头提示
        /// </summary>
        public string OpenName { get { return "打开监控"; } }
        /// <summary>
        /// Re-read from the grid selection on each access, as a CameraBase.
        /// </summary>
        public CameraBase CurrentCmaera { get { return getCurrentItem<CameraBase>(); } }


    }
}
