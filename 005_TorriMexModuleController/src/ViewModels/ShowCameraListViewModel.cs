/*
 * Backs a window that lists cameras by their tunnel name and acts on the one picked: in delete
 * mode it asks for confirmation and deletes that camera by IP and tunnel number, otherwise it
 * publishes the camera through ShowCameraEvent. The delete flag also picks the title suffix. Both
 * modes close the window once a valid index is chosen, even when the deletion is declined or
 * fails.
 */
using System.Collections.Generic;
using DalsaVo;
using TorriMex.Common;
using TorriMex.Common.Events.Application;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Camera;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.Controller.ViewModels
{
    public class ShowCameraListViewModel:  ChildWindowViewModelBase
    {
        List<CameraBase> listCamera;
        private bool delete = false;
        /// <summary>
        /// list must be non-null, since it is enumerated at once; the base window's ShowMin is
        /// turned off.
        /// </summary>
        public ShowCameraListViewModel(List<CameraBase> list,bool delete) :base (WindowNames.ShowCameraList)
        {
            TunnelList =new List<string>();
            // Builds one display name per camera in list order, so an index into TunnelList is
            // also an index into listCamera. Two cameras may share a name, so the choice is read
            // by its index.
            foreach (var item in list)
            {
                TunnelList.Add(EnumToString.GetName(item.DeviceTunnel ));
            }
            if (TunnelList.Count >0)
                _selectTunnel = TunnelList[0];
            listCamera = list;
            this.delete = delete;
            base.ShowMin = false;
        }

        public override string Title
        {
            get
            {
                // The window name is joined by a dash to one of two suffixes chosen by the delete
                // flag.
                return string.Format("{0}-{1}", WindowNames.ShowCameraList, delete ? "删除" : "打开");
            }

        }
        private string _selectTunnel;
        public string SelectTunnel
        {
            get { return _selectTunnel; }
            set
            {
                _selectTunnel = value;
                RaisePropertyChanged("SelectTunnel");
            }
        }
        public List<string> TunnelList { get; private set; }

        /// <summary>
        /// Index of the chosen entry in TunnelList; the first entry is chosen at start.
        /// </summary>
        public int SelectIndex { get; set; }

        private DelegateCommand _saveComman;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveComman == null)
                {
                    _saveComman = new DelegateCommand(doSave);
                }
                return _saveComman;
            }
        }

        private void doSave()
        {
            int index = SelectIndex;
            // An out-of-range index, e.g. -1 or any index on an empty list, does nothing and
            // leaves the window open.
            if (index >= 0 && index < listCamera.Count)
            {
                if (delete)
                {
                    if (UserMessageBox.Confirm("确定要删除关联的监控吗？", "系统信息"))
                    {
                        // The camera is removed through CameraManagement by its IP and tunnel
                        // number, not by the listed name; a failure only shows an error.
                        if (!CameraManagement.Instance.deleteCameraByIpAndTunnel(listCamera[index].IP, listCamera[index].Tunnel))
                        {
                            UserMessageBox.Error("删除失败", "错误");
                        }
                    }
                }
                else
                {
                    EventAggregator.GetEvent<ShowCameraEvent>().Publish(listCamera[index]);
                }
                // Reached in both modes, so a declined confirmation or failed delete still closes
                // the window.
                Close();
            }
        }
    }
}
