/*
 * Edits one device's special access settings, either in single or in combined mode as chosen by
 * the caller. The constructor loads the matching AccessSpecial record from the shared
 * AccessSpecialManagement instance, and the view edits it through currentOpertion and PriType,
 * which write straight into that record. SaveCommand saves the record under the device's sid and
 * closes the window only on success. The door flag properties hold their own values and raise
 * change notifications.
 */
using TorriMex.Module.Message;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.Device;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.Controller.ViewModels
{
    public class AccessSepcialSettingViewModel : TorriMex.Common.ChildWindowViewModelBase
    {
        private bool isSingle = false;
        AccessSpecialManagement doDevice = AccessSpecialManagement.Instance;
        public AccessSepcialSettingViewModel(AccessDevice device,bool isSingle)
            : base(WindowNames.AccessSepcial)
        {
            CurrentDevice = device;
            // isSingle decides which record is loaded, and it also decides the title suffix, so
            // both always match.
            CurrentGroup = isSingle ? doDevice.getSingleByDevice(device) : doDevice.getComboByDevice(device);
            this.isSingle = isSingle;
        }
        private void loadData()
        {
        }
        public AccessSpecial CurrentGroup
        {
            private set;
            get;
        }

        public override string Title
        {
            get
            {
                if (CurrentDevice == null)
                    return WindowNames.DeviceSetting;
                return CurrentDevice.deviceName + (isSingle?"-单个权限":"-组合权限");
            }
        }
        public AccessDevice CurrentDevice;
        private bool _doorA;
        public bool doorA
        {
            get 
            {
                return _doorA; 
            }
            set
            {
                _doorA = value;
                RaisePropertyChanged("doorA");
            }
        }
        private bool _doorB;
        public bool doorB
        {
            get
            {
                return _doorB;
            }
            set
            {
                _doorB = value;
                RaisePropertyChanged("doorB");
            }
        }

        private bool _doorC;
        public bool doorC
        {
            get
            {
                return _doorC;
            }
            set
            {
                _doorC = value;
                RaisePropertyChanged("doorC");
            }
        }
        private bool _doorD;
        public bool doorD
        {
            get
            {
                return _doorD;
            }
            set
            {
                _doorD = value;
                RaisePropertyChanged("doorD");
            }
        }
        private bool _doorCash;
        public bool doorCash
        {
            get
            {
                return _doorCash;
            }
            set
            {
                _doorCash = value;
                RaisePropertyChanged("doorCash");
            }
        }
        /// <summary>
        /// The setter writes through to CurrentGroup and raises a change for "CurrentGroup" rather
        /// than for this property, so bindings that go through CurrentGroup are refreshed.
        /// </summary>
        public SpecialOperationType currentOpertion
        {
            get
            {
                return CurrentGroup.operationTypeEnum;
            }
            set
            {
                CurrentGroup.operationTypeEnum = value;
                this.RaisePropertyChanged("CurrentGroup");
            }
        }
        public PriOperationType PriType
        {
            get
            {
                return CurrentGroup.PriType;
            }
            // The new priority type is stored first. Then, if the record does not show single
            // options and Cash is chosen, the operation type is forced to None, so that pair never
            // stays set together.
            set
            {
                CurrentGroup.PriType = value;
                if (!CurrentGroup.showSingle && value == PriOperationType.Cash)
                {
                    CurrentGroup.operationTypeEnum = SpecialOperationType.None;
                }
                this.RaisePropertyChanged("CurrentGroup");
            }
        }

        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }
        /// <summary>
        /// A null record makes saving do nothing. The record is saved with the device sid, and a
        /// failure keeps the window open with an error message.
        /// </summary>
        private void doSave()
        {
            if(CurrentGroup != null)
            {
                if (CurrentGroup.save(CurrentDevice.sid))
                {
                    Close();
                }
                else
                {
                    UserMessageBox.Error("保存出错", "错误");
                }
            }
        }

    }
}
