/*
 * Assigns time groups to access tunnels in a child window. Two commands open selection dialogs;
 * each replaces the Tunnels or TimeGroups collection with what the user picked. Submit then sends
 * the full time group list to the service once for each tunnel. Nothing is sent unless both lists
 * are non-empty, and the window closes only when every call succeeded.
 */
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Unity.Resolution;
using System.Collections.ObjectModel;
using System.Linq;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class DeviceTimeEditViewModel : Common.ChildWindowViewModelBase
    {
        public DelegateCommand _GetControllerCommand;

        public DelegateCommand _GetTimeGroupCommand;

        public DeviceTimeEditViewModel() : base("设备时段编辑")
        {
            Tunnels = new ObservableCollection<AccessTunnel>();
            TimeGroups = new ObservableCollection<NewTimeGroup>();
        }



        public DelegateCommand GetControllerCommand
        {
            get
            {
                if (_GetControllerCommand == null)
                {
                    _GetControllerCommand = new DelegateCommand(doGetController);
                }
                return _GetControllerCommand;
            }
        }

        public DelegateCommand GetTimeGroupCommand
        {
            get
            {
                if (_GetTimeGroupCommand == null)
                {
                    _GetTimeGroupCommand = new DelegateCommand(doGetTimeGroup);
                }
                return _GetTimeGroupCommand;
            }
        }

        private void doGetTimeGroup()
        {
            // The list is cleared before the dialog opens, so it ends up empty if the dialog
            // returns no selection.
            TimeGroups.Clear();
            SelectTimeGroupViewModel vm = doShowDialog<SelectTimeGroupViewModel>();
            if (vm.SelectedList != null)
            {
                foreach (var item in vm.SelectedList)
                {
                    TimeGroups.Add(item);
                }
            }
        }

        public ObservableCollection<AccessTunnel> Tunnels { get; private set; }
        public ObservableCollection<NewTimeGroup> TimeGroups { get; private set; }


        private void doGetController()
        {
            Tunnels.Clear();
            // Unity passes these values to the dialog's constructor by parameter name, so the
            // names must match it exactly. Multi-select is on; the other arguments are 0 or empty
            // strings.
            SelectNewAccessViewModel vm = doShowDialog<SelectNewAccessViewModel>(
                new ParameterOverride("mutileSelect", true),
                new ParameterOverride("emWI", (int)0),
                new ParameterOverride("lockType", ""),
                new ParameterOverride("devId", "")
                );
            if (vm.SelectedList != null)
            {
                foreach (var item in vm.SelectedList)
                {
                    Tunnels.Add(item);
                }
            }
        }
        public DelegateCommand _submitCommand;

        public DelegateCommand SubmitCommand
        {
            get
            {
                if (_submitCommand == null)
                {
                    _submitCommand = new DelegateCommand(doSubmit);
                }
                return _submitCommand;
            }
        }

        private void doSubmit()
        {
            // If either list is empty, the command does nothing and shows no message.
            if (Tunnels.Count > 0 && TimeGroups.Count > 0)
            {
                bool success = false;
                // The loop stops at the first failing tunnel, and tunnels before it have already
                // been sent. success is then false, so the window stays open.
                foreach (var tunnel in Tunnels)
                {
                    success = DeviceTimeGroupService.Instance.addDeviceTimeGroup(tunnel, TimeGroups.ToList());
                    if (!success)
                    {
                        UserMessageBox.Error("操作失败", "错误");
                        break;
                    }
                }
                if (success)
                {
                    UserMessageBox.Info("保存成功", "系统信息");
                    Close();
                }
            }
        }
    }
}
