/*
 * Lets the user pick access tunnels (controllers) from a list, in single-select or multi-select
 * mode. doLoading and QueryCommand both call loadContoller, which builds one of three queries.
 * doLoadContoller then rebuilds the Tunnels rows and the tunnelDic lookup together from the
 * query's result. Each row is given selectChanged as its callback, so in single-select mode only
 * one row stays ticked. SubmitCommand collects the ticked rows into SelectedList, which the caller
 * reads after the dialog closes.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class SelectNewAccessViewModel : TorriMex.Common.ChildWindowViewModelBase
    {

        /// <summary>
        /// 本地缓存通道列表
        /// </summary>
        private Dictionary<int, AccessTunnel> tunnelDic = new Dictionary<int, AccessTunnel>();


        /// <summary>
        /// Callers supply these arguments by name when they open the dialog, so renaming a
        /// parameter breaks those calls.
        /// </summary>
        public SelectNewAccessViewModel(bool mutileSelect, int emWI, string lockType, string devId) :
            base("选择新联网控制器")
        {
            this.mutileSelect = mutileSelect;
            this.priEmWI = emWI;
            this.lockType = lockType;
            this.devId = devId;
            this.Tunnels = new ObservableCollection<AccessTunnelView>();

            SelectedList = new List<AccessTunnel>();
        }

        protected override void doLoading()
        {
            base.doLoading();
            loadContoller();
        }

        private DelegateCommand _QueryCommand = null;
        public DelegateCommand QueryCommand
        {
            get
            {
                if (_QueryCommand == null)
                {
                    _QueryCommand = new DelegateCommand(loadContoller);
                }
                return _QueryCommand;
            }
        }

        public ObservableCollection<AccessTunnelView> Tunnels { get; private set; }
        private string _deviceName;
        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                _deviceName = value;
                RaisePropertyChanged("DeviceName");
            }
        }

        public string devId { get; set; }
        public bool mutileSelect { get; set; }


        private bool _SelectAll = false;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _SelectAll;
            }
            set
            {
                _SelectAll = value;
                RaisePropertyChanged("SelectAll");
                updateAll(value);
            }
        }

        /// <summary>
        /// When above 0, the list is limited to tunnels tied to this employee's privileges, and
        /// this takes precedence over devId.
        /// </summary>
        public int priEmWI { get; set; }//传入时才判断权限

        public string lockType { get; set; }

        /// <summary>
        /// In single-select mode SelectAll still changes its own value, but no row is ticked.
        /// </summary>
        private void updateAll(bool selected)
        {
            if (!mutileSelect)
            {
                return;
            }

            foreach (AccessTunnelView item in Tunnels)
            {
                item.Selected = selected;
            }
        }

        private DelegateCommand _SubmitCommand = null;
        /// <summary>
        /// 提交
        /// </summary>
        public DelegateCommand SubmitCommand
        {
            get
            {
                if (_SubmitCommand == null)
                {
                    _SubmitCommand = new DelegateCommand(doOk);
                }
                return _SubmitCommand;
            }
        }

        /// <summary>
        /// 选择的设备列表
        /// </summary>
        public List<AccessTunnel> SelectedList { get; private set; }



        private void doOk()
        {
            // SelectedList is rebuilt on every submit, so a rejected attempt leaves no stale
            // entries behind.
            SelectedList.Clear();
            foreach (AccessTunnelView item in Tunnels)
            {
                if (item.Selected)
                {
                    SelectedList.Add(tunnelDic[item.id]);

                }

            }
            // In single-select mode, more than one ticked row keeps the dialog open with an error;
            // no ticked rows still closes it, with an empty SelectedList.
            if (!mutileSelect && SelectedList.Count > 1)
            {
                UserMessageBox.Error("仅能选择一项", "错误");
                return;
            }

            Close();
        }

        private void selectChanged(AccessTunnelView tunnel)
        {
            // Each row gets this as its select callback. In single-select mode, ticking a row
            // unticks every other ticked row with a different id; unticking a row changes nothing
            // else.
            if (!mutileSelect)
                if (tunnel.Selected)
                {
                    foreach (AccessTunnelView item in Tunnels)
                    {
                        if (item.Selected && item.id != tunnel.id)
                        {
                            item.Selected = false;
                        }
                    }
                }
        }


        private void loadContoller()
        {
            // Order of precedence: an employee id comes first, then a device id. Otherwise all
            // tunnels are listed, filtered by the typed device name and, when it is set, by
            // lockType.
            if (priEmWI > 0)
            {
                loadContollerWithEmWI();
            }
            else if (!string.IsNullOrWhiteSpace(devId))
            {
                locadControllerWithDevId(devId, lockType);
            }
            else
            {
                DeviceTunnelQuery query = new DeviceTunnelQuery();
                query.devName = _deviceName;
                if (!string.IsNullOrWhiteSpace(lockType))
                {
                    query.lockType = lockType;
                }
                doLoadContoller(query);
            }

        }

        private void doLoadContoller(QueryBase query)
        {
            List<AccessTunnel> list = null;

            // Only DeviceTunnelQuery and PriQuery are handled, and the service overload is chosen
            // by the query's runtime type.
            if (query is DeviceTunnelQuery)
            {
                list = AccessTunnelService.Instance.list(query as DeviceTunnelQuery);
            }
            else if (query is PriQuery)
            {
                list = AccessTunnelService.Instance.list(query as PriQuery);
            }


            // Rows and lookup are cleared and refilled together; Dictionary.Add throws if the same
            // tunnel id comes back twice.
            Tunnels.Clear();
            tunnelDic.Clear();
            foreach (AccessTunnel item in list)
            {
                AccessTunnelView tunnel = new AccessTunnelView();
                tunnel.id = item.id;
                // Each row shows its device's name and the tunnel's lock text.
                tunnel.deviceName = item.device.deviceName;
                tunnel.lockString = item.tuunelString;

                tunnel.select = selectChanged;
                Tunnels.Add(tunnel);

                tunnelDic.Add(item.id, item);
            }
        }


        private void loadContollerWithEmWI()
        {

            PriQuery query = new PriQuery();
            query.devName = _deviceName;
            if (priEmWI > 0)
            {
                query.employeeId = priEmWI.ToString();

            }
            if (!string.IsNullOrWhiteSpace(lockType))
            {
                query.lockType = lockType;
            }
            doLoadContoller(query);
        }

        /// <summary>
        /// Lists the tunnels of one device, narrowed by the dialog's lockType when that is set.
        /// </summary>
        private void locadControllerWithDevId(string devId, string lockType = null)
        {
            DeviceTunnelQuery query = new DeviceTunnelQuery();
            query.devId = devId;
            if (!string.IsNullOrWhiteSpace(this.lockType))
            {
                query.lockType = this.lockType;
            }
            doLoadContoller(query);
        }

    }
}
