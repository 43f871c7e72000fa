/*
 * Lists the cameras for one access-controller channel (AccessTunnel) in a data grid with the edit
 * button hidden. Refreshing loads cameras by the channel's parent device through CameraManagement,
 * while adding checks the cameras already bound to this channel. Adding opens an
 * AddCameraViewModel dialog that offers only this channel and returns its MakeChange flag. Opening
 * a camera publishes ShowCameraEvent, and cameras on a NewAccessDevice first get the channel
 * attached as paramObj.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Resolution;
using TorriMex.ServiceOperation.Camera;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Device;
using TorriMex.Common;
using TorriMex.Common.Events.Application;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Events;
using TorriMex.Module.User.ViewModels;
using TorriMex.Module.Message.ViewModels;
using System.Windows;
using TorriMex.Common.Converters;
using System.Windows.Controls;
using System.Windows.Data;
using TorriMex.Common.CustomControl;

namespace TorriMex.Module.Controller.ViewModels
{
    public class TunnelCameraViewModel : DataGridWindowViewModelBase
    {

        private DelegateCommand _openCmd;

        /// <summary>
        /// Singleton service used by doRefresh. doAddItem calls CameraManagement.Instance directly.
        /// </summary>
        CameraManagement doCmaera = CameraManagement.Instance;

        public TunnelCameraViewModel(AccessTunnel dev)
            : base(WindowNames.CameraManagement)
        {
            currentDev = dev;
        }

        public override string Title
        {
            get
            {
                return string.Format("{0}-监控列表", currentDev.deviceName);
            }
        }

        public AccessTunnel currentDev { get; private set; }

        public override void doInitDataGrid()
        {
            // Hidden because this class has no doSaveItem override, so cameras here can only be
            // added or deleted.
            EditButtonVisibility = false;
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "品牌",
                Binding = new Binding("BrandName") { Mode = BindingMode.OneWay }
            }); 
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "控制器通道",
                Binding = new Binding("tunnelName") { Mode = BindingMode.OneWay,Converter=new GetNameConverter() }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "摄像头通道",
                Binding = new Binding("Tunnel") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "IP",
                Binding = new Binding("IP") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "通信端口",
                Binding = new Binding("Port") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "开门模式",
                Binding = new Binding("openDoorTypeName") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "呼叫检测时间",
                Binding = new Binding("requestHoldSeconds") { Mode = BindingMode.OneWay }
            });
        }

        public override string DataGridTittle
        {
            get { return string.Format("监控列表({0})", currentDev.deviceName); }
        }

        public override void doRefresh()
        {
            _dataList.Clear();
            // Queries by the parent device, not by this channel, unlike the per-channel check in
            // doAddItem.
            foreach (var item in doCmaera.getCameraListByDevice(currentDev.device))
            {
                _dataList.Add(item);
            }
        }

        public DelegateCommand OpenCommand
        {
            get
            {
                if (_openCmd == null)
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
                // Only cameras on a NewAccessDevice get the channel as paramObj. Other cameras are
                // published without it.
                if (CurrentCmaera.currentDev is ServiceOperation.NewAccess.Model.NewAccessDevice)
                {
                    CurrentCmaera.paramObj = currentDev;
                }
                EventAggregator.GetEvent<ShowCameraEvent>().Publish(CurrentCmaera);
            }
            else
            {
                UserMessageBox.Info("请选择要打开的监控", "系统信息");
                return;
            }
        }

        /// <summary>
        /// Offers a single channel, so the two lists have one element each: the channel's name and
        /// tunnelCameraId cast to CameraTunnel. If tlist already has one camera, the counts match
        /// (1 == 1) and the add is refused, so each channel holds at most one camera.
        /// </summary>
        public override bool doAddItem()
        {
            List<CameraTunnel> clist = new List<CameraTunnel>();
            List<string> list = new List<string>();
            var tlist = CameraManagement.Instance.getCameraListByTunnel(currentDev);
            list.Add(currentDev.tuunelString);
            clist.Add((CameraTunnel)(currentDev.tunnelCameraId));
            if (tlist.Count == list.Count)
            {
                UserMessageBox.Info("已经关联监控", "系统信息");
                return false;
            }

            // The overrides are matched by parameter name, so they must fit AddCameraViewModel's
            // constructor. The dialog works on the parent device, not on the AccessTunnel itself.
            return doShowDialog<AddCameraViewModel>(new ParameterOverride("dev", currentDev.device), new ParameterOverride("list", list),
                                                new ParameterOverride("add", true), new ParameterOverride("camera", new IPCamera(currentDev.device)),
                                                new ParameterOverride("clist", clist)).MakeChange;
        }

        public override bool doDeleteItem()
        {
            // Returns true only for a selected camera, a confirmed prompt and a successful delete.
            // A failed delete shows an error and returns false.
            if (currentDev != null && CurrentCmaera != null)
            {
                if (UserMessageBox.Confirm("确定要删除关联的监控吗？", "系统信息"))
                {
                    if (CurrentCmaera.delete() == false)
                    {
                        UserMessageBox.Error("删除失败", "错误");
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public string OpenName
        {
            get
            {
                return "打开监控";
            }
        }
        /// <summary>
        /// The selected row as CameraBase. Callers treat null as no selection.
        /// </summary>
        public CameraBase CurrentCmaera { get { return getCurrentItem<CameraBase>(); } }
    }
}
