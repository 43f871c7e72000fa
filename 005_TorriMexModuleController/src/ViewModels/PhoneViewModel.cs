/*
 * Shows the intercom entries of one device in a data grid, loading them from PhoneManagement on
 * each refresh. Add and edit open an AddPhoneViewModel dialog, resolved with named parameter
 * overrides, and return its MakeChange flag. The offered channels depend on the device kind. A
 * CabinDevice gets only SINGLE and may hold a single entry. An AccessDevice gets DEVICE and A to
 * F, minus channels already in use. Opening an entry publishes ShowPhone after marking it as
 * calling, but only when IPPhoneCenterManagement is enabled. Deleting asks for confirmation first.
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
using TorriMex.ServiceOperation.Phone;
using TorriMex.ServiceOperation;
using DalsaVo;
namespace TorriMex.Module.Controller.ViewModels
{
    public class PhoneViewModel : DataGridWindowViewModelBase
    {

        private DelegateCommand _openCmd;

        /// <summary>
        /// Singleton service used by doRefresh. doAddItem reaches the same service through
        /// PhoneManagement.Instance.
        /// </summary>
        PhoneManagement doCmaera = PhoneManagement.Instance;

        public PhoneViewModel(Device dev)
            : base(WindowNames.CameraManagement)
        {
            currentDev = dev;
        }

        public override string Title
        {
            get
            {
                return string.Format("{0}-对讲列表", currentDev.deviceName);
            }
        }

        public Device currentDev { get; private set; }

        /// <summary>
        /// tunnelName goes through GetNameConverter to show a readable channel name. Tunnel is
        /// shown as the panel number.
        /// </summary>
        public override void doInitDataGrid()
        {
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "品牌",
                Binding = new Binding("BrandName") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "控制器通道",
                Binding = new Binding("tunnelName") { Mode = BindingMode.OneWay, Converter = new GetNameConverter() }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "IP",
                Binding = new Binding("IP") { Mode = BindingMode.OneWay }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                Header = "面板号",
                Binding = new Binding("Tunnel") { Mode = BindingMode.OneWay }
            });
        }

        public override string DataGridTittle
        {
            get { return string.Format("监控列表({0})", currentDev.deviceName); }
        }

        /// <summary>
        /// Clears the list and refills it from the service, so the grid shows the stored entries as
        /// of this call.
        /// </summary>
        public override void doRefresh()
        {
            _dataList.Clear();
            foreach (var item in doCmaera.getCameraListByDevice(currentDev))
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

        public string OpenName
        {
            get
            {
                return "打开对讲";
            }
        }

        /// <summary>
        /// Needs a selected row. With none, an info message is shown and nothing is published.
        /// </summary>
        void doOpenCamera()
        {
            if (CurrentCmaera != null)
            {
                #region 所有状态下弹出对讲窗口
                  
                        // The window is opened only when the intercom center is enabled. Otherwise
                        // a configuration error is shown and the entry's state is left unchanged.
                        if (IPPhoneCenterManagement.Instance.Enable)
                        {
                            // State is set before publishing so the receiver gets the entry
                            // already marked CALL.
                            CurrentCmaera.state = PhoneState.CALL;
                            EventAggregator.GetEvent<ShowPhone>().Publish(CurrentCmaera);
                        }
                        else
                        {
                            UserMessageBox.Error("浩云IP对讲配置不正确！", "错误");
                        }


                    # endregion
            }
            else
            {
                UserMessageBox.Info("请选择要打开的对讲", "系统信息");
                return;
            }
        }

        /// <summary>
        /// Builds parallel lists of channel names (via DicManagement) and CameraTunnel values for
        /// the add dialog. Device kinds other than cabin or access devices return false without
        /// opening anything.
        /// </summary>
        public override bool doAddItem()
        {
            List<CameraTunnel> clist = new List<CameraTunnel>();
            List<string> list = new List<string>();
            if (currentDev is CabinDevice)
            {
                // A cabin device allows only one intercom. Any existing entry stops the add.
                if (PhoneManagement.Instance.getCameraByCabinDevice(currentDev as CabinDevice) != null)
                {
                    UserMessageBox.Info("已经关联对讲", "系统信息");
                    return false;
                }
                list.Add(DicManagement.Instance.getName(CameraTunnel.SINGLE.GetName()));
                clist.Add(CameraTunnel.SINGLE);
                // Unity matches ParameterOverride by parameter name, so these names must stay dev,
                // list, add, camera and clist. Because add is true, the constructor ignores the
                // camera passed here and builds its own default entry.
                return doShowDialog<AddPhoneViewModel>(new ParameterOverride("dev", currentDev), new ParameterOverride("list", list),
                                                           new ParameterOverride("add", true), new ParameterOverride("camera", new IPPhone(currentDev)),
                                                           new ParameterOverride("clist", clist)).MakeChange;
            }
            else if (currentDev is AccessDevice)
            {
                var camer = PhoneManagement.Instance.getCameraListByDevice(currentDev);
                list.Add(DicManagement.Instance.getName(CameraTunnel.DEVICE.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.A.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.B.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.C.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.D.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.E.GetName()));
                list.Add(DicManagement.Instance.getName(CameraTunnel.F.GetName()));

                clist.Add(CameraTunnel.DEVICE);
                clist.Add(CameraTunnel.A);
                clist.Add(CameraTunnel.B);
                clist.Add(CameraTunnel.C);
                clist.Add(CameraTunnel.D);
                clist.Add(CameraTunnel.E);
                clist.Add(CameraTunnel.F);

                // Count check only: seven existing entries against the seven channels means
                // nothing is left to offer.
                if (camer.Count == list.Count)
                {
                    UserMessageBox.Info("已经关联对讲", "系统信息");
                    return false;
                }
                // Removes each channel already in use from both lists, keeping them aligned by
                // index. Example: entries on DEVICE and B leave names and values for A, C, D, E
                // and F.
                foreach (IPPhone item in camer)
                {
                    if (list.Contains(DicManagement.Instance.getName(item.DeviceTunnel.GetName())))
                    {
                        list.Remove(DicManagement.Instance.getName(item.DeviceTunnel.GetName()));
                        clist.Remove(item.DeviceTunnel);
                    }
                }
                return doShowDialog<AddPhoneViewModel>(new ParameterOverride("dev", currentDev), new ParameterOverride("list", list),
                                                    new ParameterOverride("add", true), new ParameterOverride("camera", new IPPhone(currentDev)),
                                                    new ParameterOverride("clist", clist)).MakeChange;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the user confirms and delete succeeds. A failed delete shows an
        /// error and returns false.
        /// </summary>
        public override bool doDeleteItem()
        {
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

        /// <summary>
        /// Passes the full channel list for the device kind. In edit mode the dialog uses it only
        /// for its initial selection, and for other device kinds both lists stay empty.
        /// </summary>
        public override bool doSaveItem()
        {
            if (CurrentCmaera != null)
            {
                List<string> list = new List<string>();
                List<CameraTunnel> clist = new List<CameraTunnel>();
                if (currentDev is CabinDevice)
                {
                    list.Add(DicManagement.Instance.getName(CameraTunnel.SINGLE.GetName()));
                    clist.Add(CameraTunnel.SINGLE);
                }
                else if (currentDev is AccessDevice)
                {
                    list.Add(DicManagement.Instance.getName(CameraTunnel.DEVICE.GetName()));
                    list.Add(DicManagement.Instance.getName(CameraTunnel.A.GetName()));
                    list.Add(DicManagement.Instance.getName(CameraTunnel.B.GetName()));
                    list.Add(DicManagement.Instance.getName(CameraTunnel.C.GetName()));
                    list.Add(DicManagement.Instance.getName(CameraTunnel.D.GetName()));
                    list.Add(DicManagement.Instance.getName(CameraTunnel.E.GetName()));
                    list.Add(DicManagement.Instance.getName(CameraTunnel.F.GetName()));

                    clist.Add(CameraTunnel.DEVICE);
                    clist.Add(CameraTunnel.A);
                    clist.Add(CameraTunnel.B);
                    clist.Add(CameraTunnel.C);
                    clist.Add(CameraTunnel.D);
                    clist.Add(CameraTunnel.E);
                    clist.Add(CameraTunnel.F);
                }
                return doShowDialog<AddPhoneViewModel>(new ParameterOverride("dev", currentDev), new ParameterOverride("list", list),
                                                    new ParameterOverride("add", false), new ParameterOverride("camera", CurrentCmaera),
                                                            new ParameterOverride("clist", clist)).MakeChange;
            }
            else
            {
                // With no row selected, the user gets an info message and nothing changes.
                UserMessageBox.Info("请选择需要编辑的监控", "系统信息");
                return false;
            }
        }
        /// <summary>
        /// Typed view of the grid's selected row. Callers treat null as no selection.
        /// </summary>
        public IPPhone CurrentCmaera { get { return getCurrentItem<IPPhone>(); } }
    }
}
