/*
 * A dialog view model for renaming a tree node whose data is either a ControllerRegion or a
 * Device. The constructor captures the node's current name as the title, and the Name property
 * edits the node's data object directly. A validator registered under "Name" rejects a name
 * already used by a sibling of the same kind, then defers to the data object's own name check. The
 * rename command saves through the data object's update method and stores the result in
 * MakeChange, which Close reads to decide whether to restore the old name.
 */
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.ViewModel;
using TorriMex.Module.Message;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// 右键改名使用的ViewModel
    /// </summary>
    public class ChangeNameViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// 标题
        /// </summary>
        private string _title;

        /// <summary>
        /// 对默认的的结点是设备的情况处理
        /// </summary>
        Device device;

        /// <summary>
        /// 对默认的的结点是区域的情况处理
        /// </summary>
        ControllerRegion region;

        /// <summary>
        /// The node being renamed; checkName reads its Parent and that parent's Children to find
        /// siblings.
        /// </summary>
        TreeViewModel CurrentNode;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="node">结点</param>
        public ChangeNameViewModel(TreeViewModel node)
            : base(WindowNames.ChangeName)
        {
            CurrentNode = node;
            // A node whose data is neither type leaves both fields null, so Name reads as empty
            // and the rename command just closes the dialog.
            if (CurrentNode.data is ControllerRegion)
            {
                region = CurrentNode.data as ControllerRegion;
            }
            if (CurrentNode.data is Device)
            {
                device = CurrentNode.data as Device;
            }

            // Registers checkName as the validator for the Name property in the base class's
            // checkList.
            checkList.Add("Name", checkName);

            // _title keeps the name from before any edit; it is the window title, the "unchanged"
            // test in doRename and the value Close restores.
            _title = Name;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get
            {
                return _title;
            }
        }

        #region checkName
        private string checkName()
        {
            if (CurrentNode.Parent != null)
            {
                var parent = CurrentNode.Parent;
                // Children includes the node itself, so it is skipped by reference, and only
                // siblings of the same data type are compared, so a region and a device may share
                // a name; renaming region "A" to "B" beside a sibling region "B" returns the
                // duplicate message.
                foreach (var item in parent.Children)
                {
                    if (item != CurrentNode)
                    {
                        if ((CurrentNode.data is ControllerRegion) && (item.data is ControllerRegion))
                        {
                            if ((CurrentNode.data as ControllerRegion).regionName == (item.data as ControllerRegion).regionName)
                            {
                                return "同一区域下不允许有同名的结点";
                            }

                        }
                        if ((CurrentNode.data is Device) && (item.data is Device))
                        {
                            if ((CurrentNode.data as Device).deviceName == (item.data as Device).deviceName)
                            {
                                return "同一区域下不允许有同名的结点";
                            }

                        }
                    }
                }
            }
            // Once no sibling clashes, the data object's own name rule decides; an empty string
            // means the name is valid.
            if (region != null)
                return region.checkName();
            else if (device != null)
                return device.checkDeviceName();
            else return string.Empty;
        }
        #endregion

        #region Name
        /// <summary>
        /// 名称属性
        /// </summary>
        public string Name
        {
            get
            {
                if (region != null)
                    return region.regionName;
                else if (device != null)
                    return device.deviceName;
                else return string.Empty;
            }
            // Writes straight into the tree node's data, so the tree shows the new name before
            // saving; Close puts the old name back unless it was saved.
            set
            {
                if (region != null)
                    region.regionName = value;
                if (device != null)
                    device.deviceName = value;
                // Notifies bindings so the edit box and the tree node show the new value.
                RaisePropertyChanged("Name");
            }
        }
        #endregion

        #region ReNameCommand
        DelegateCommand _renameCommand;

        /// <summary>
        /// 重命名命令
        /// </summary>
        public DelegateCommand ReNameCommand
        {
            get
            {
                if (_renameCommand == null)
                    _renameCommand = new DelegateCommand(doRename);
                return _renameCommand;
            }
        }
        #endregion

        /// <summary>
        /// 重命名事件
        /// </summary>
        private void doRename()
        {
            // On a validation error the message is shown and the dialog stays open with the edited
            // name.
            if (hasError)
            {
                UserMessageBox.Error(this.Error, "错误");
            }
            else
            {
                bool b = false;
                // An unchanged name skips the save call and just closes the dialog; Close then
                // writes the same name back.
                if (Title != Name)
                {
                    if (region != null)
                    {
                        b = region.updateRegionName();
                    }
                    if (device != null)
                        b = device.updateName();

                    // On failure MakeChange stays false, the dialog stays open, and a later Close
                    // restores the original name.
                    MakeChange = b;
                    if (b)
                        Close();
                    else
                        UserMessageBox.Error("操作出错", "错误");
                }
                else
                    Close();
            }
        }

        /// <summary>
        /// A dialog closed without a successful save gives the node its old name back.
        /// </summary>
        public override void Close()
        {
            // Setting Name raises PropertyChanged, so the tree shows the old name again.
            if (!MakeChange)
                Name = _title;
            base.Close();
        }
    }
}
