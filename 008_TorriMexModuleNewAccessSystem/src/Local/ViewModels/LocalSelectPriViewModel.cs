/*
 * Shows access-rights records in a dialog, lets the user filter them by name and tick one or
 * several, and returns the ticked records in SelectedList after Submit. The caller supplies the
 * records through updateTotalList, which also indexes them by localIndex in dic. loadContoller
 * builds one PriInfoView row per record, and doOk maps ticked rows back to records through that
 * index. In single-select mode, each row's select callback unticks the other rows, and doOk
 * refuses more than one pick.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Local;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TorriMex.Module.NewAccessSystem.Local.ViewModels
{
    public class LocalSelectPriViewModel : ChildWindowViewModelBase
    {

        public LocalSelectPriViewModel(bool mutileSelect)
            : base("人员权限列表")
        {
            this.mutileSelect = mutileSelect;
            this.SelectedList = new List<PriInfo>();
            Tunnels = new ObservableCollection<PriInfoView>();
            totalList = new List<PriInfo>();
        }

        /// <summary>
        /// dic is keyed by localIndex and filled with Dictionary.Add, which throws on a key already
        /// present. doOk uses this key to get from rows back to records.
        /// </summary>
        public virtual void updateTotalList(List<PriInfo> totalList)
        {
            this.totalList.Clear();
            this.totalList.AddRange(totalList);
            foreach (PriInfo p in totalList)
            {
                dic.Add(p.localIndex, p);
            }
        }

        /// <summary>
        /// Holds its own list of the caller's entries, so adding to or removing from the caller's
        /// list later does not change it.
        /// </summary>
        public List<PriInfo> totalList { get; private set; }

        /// <summary>
        /// Rows are built on loading, so updateTotalList must be called before the dialog loads for
        /// any records to appear.
        /// </summary>
        protected override void doLoading()
        {
            base.doLoading();
            loadContoller();
        }

        private DelegateCommand _QueryCommand;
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

        public ObservableCollection<PriInfoView> Tunnels { get; private set; }
        protected string _deviceName;
        public string DeviceName
        {
            get
            {
                return this._deviceName;
            }
            set
            {
                this._deviceName = value;
                RaisePropertyChanged("DeviceName");

            }
        }

        public bool mutileSelect { get; set; }

        private bool _SelectAll;
        /// <summary>
        /// In single-select mode this only stores the flag, because updateAll changes rows only
        /// when several may be chosen.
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

        private void updateAll(bool selected)
        {
            if (!mutileSelect)
            {
                return;
            }
            foreach (PriInfoView tunnel in Tunnels)
            {
                tunnel.Selected = selected;
            }
        }

        private DelegateCommand _SubmitCommand;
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

        public List<PriInfo> SelectedList { get; private set; }
        protected Dictionary<int, PriInfo> dic = new Dictionary<int, PriInfo>();
        /// <summary>
        /// SelectedList is rebuilt on each submit, in row order. If more than one row is ticked in
        /// single-select mode, the dialog stays open with an error, but SelectedList already holds
        /// those rows.
        /// </summary>
        protected virtual void doOk()
        {
            SelectedList.Clear();
            foreach (PriInfoView tunnel in Tunnels)
            {
                if (tunnel.Selected)
                {
                    SelectedList.Add(dic[tunnel.id]);
                }
            }
            if (!mutileSelect && SelectedList.Count > 1)
            {
                Module.Message.UserMessageBox.Error("仅能选择一项", "错误");
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Unticking another row calls back into this method with Selected false, which returns at
        /// once, so the loop goes no deeper. For example, with rows 3 and 7 and row 3 ticked,
        /// ticking 7 clears 3 and leaves only 7 selected.
        /// </summary>
        protected void selectChanged(PriInfoView tunnel)
        {
            if (!mutileSelect && tunnel.Selected)
            {
                foreach (PriInfoView tun in Tunnels)
                {
                    if (tun.Selected && tun.id != tunnel.id)
                    {
                        tun.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the DeviceName text as a case-sensitive substring filter on each record's name; an
        /// empty or whitespace filter shows every record. Each call replaces all rows, so earlier
        /// ticks are lost.
        /// </summary>
        protected virtual void loadContoller()
        {
            Tunnels.Clear();

            DeviceTunnelQuery query = new DeviceTunnelQuery();
            query.devName = _deviceName;
            List<PriInfo> lsts = totalList;
            if(!String.IsNullOrWhiteSpace(_deviceName))
            {
                lsts = lsts.Where(s => s.name.Contains(_deviceName)).ToList(); 
            }
            foreach (var lst in lsts)
            {
                PriInfoView tunnel = new PriInfoView();
                tunnel.id = lst.localIndex;
                tunnel.fingerInfo = lst.fingerInfo;
                tunnel.name = lst.name;
                // A card number of 0 shows as "0".
                tunnel.cardNo = "" + lst.cardNo;
                tunnel.select = selectChanged;

                Tunnels.Add(tunnel);
            }
        }
    }

    public class PriInfoView : NotificationObject
    {
        private bool _Selected;

        public int id { get; set; }
        public string name { get; set; }
        public string cardNo { get; set; }

        public string fingerInfo { get; set; }

        public bool Selected
        {
            get
            {
                return this._Selected;
            }
            set
            {
                // The callback runs after the change notice, on both ticking and unticking.
                this._Selected = value;
                this.RaisePropertyChanged("Selected");
                if (select != null)
                {
                    select.Invoke(this);
                }
            }
        }

        /// <summary>
        /// loadContoller sets this to selectChanged. When it is null, the row makes no callback.
        /// </summary>
        public Action<PriInfoView> select;
    }
}
