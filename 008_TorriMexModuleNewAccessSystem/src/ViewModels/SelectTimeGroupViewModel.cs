/*
 * Lets the user pick one or more time groups. loadContoller runs on loading and from QueryCommand.
 * It fetches groups using the text in DeviceName as the name filter and rebuilds the Groups rows
 * together with a lookup of each full NewTimeGroup by id. SubmitCommand adds the model of every
 * ticked row to SelectedList and closes the dialog, and SelectAll ticks or unticks every row.
 * NewTimeGroupView is the row type; it carries display text and a Selected flag that notifies the
 * view.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class SelectTimeGroupViewModel : ChildWindowViewModelBase
    {

        /// <summary>
        /// 本地缓存通道列表
        /// </summary>
        private Dictionary<int, NewTimeGroup> tunnelDic = new Dictionary<int, NewTimeGroup>();


        public SelectTimeGroupViewModel() : base("选择时段")
        {
            this.Groups = new ObservableCollection<NewTimeGroupView>();

            SelectedList = new List<NewTimeGroup>();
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

        public ObservableCollection<NewTimeGroupView> Groups { get; private set; }
        private string _deviceName;
        /// <summary>
        /// The text typed here becomes the name filter of the time-group query.
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                _deviceName = value;
                RaisePropertyChanged("DeviceName");
            }
        }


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

        private void updateAll(bool selected)
        {
            // There is no single-select mode here, so this always applies to every row.
            foreach (NewTimeGroupView item in Groups)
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
        public List<NewTimeGroup> SelectedList { get; private set; }



        private void doOk()
        {
            foreach (NewTimeGroupView item in Groups)
            {
                if (item.Selected)
                {
                    // Each ticked row is mapped back to its full NewTimeGroup through tunnelDic.
                    SelectedList.Add(tunnelDic[item.id]);

                }

            }

            Close();
        }





        private void loadContoller()
        {


            NewTimeGroupQuery query = new NewTimeGroupQuery();
            query.name = _deviceName;

            List<NewTimeGroup> list = TimeGroupService.Instance.listAll(query);

            Groups.Clear();
            // Rows and lookup are cleared together; Dictionary.Add throws if the same group id
            // comes back twice.
            tunnelDic.Clear();
            foreach (NewTimeGroup item in list)
            {
                NewTimeGroupView tunnel = new NewTimeGroupView();
                tunnel.id = item.id;
                tunnel.name = item.name;
                tunnel.info = item.info;

                Groups.Add(tunnel);

                tunnelDic.Add(item.id, item);
            }
        }

    }

    /// <summary>
    /// Row shown in the time-group picker. Only Selected raises change notifications, so the other
    /// fields are set once when loadContoller builds the row.
    /// </summary>
    public class NewTimeGroupView : NotificationObject
    {

        public string info { get; set; }
        public int id { get; set; }



        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }

        private bool _Selected = false;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                RaisePropertyChanged("Selected");
            }
        }
    }
}
