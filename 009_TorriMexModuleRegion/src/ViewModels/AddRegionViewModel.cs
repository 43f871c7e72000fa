/*
 * Takes a region name, checked through checkList with the region's checkName, and on save asks
 * RegionManagement for a fresh region, names it, links it to the parent and inserts it. Only a
 * successful insert adds it to parent.subRegions and closes with MakeChange set; each failure
 * shows an error box and leaves the window open.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.Region;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.Region.ViewModels
{
    /// <summary>
    /// Adds a region under parent; a parent with sid 0 makes a root region.
    /// </summary>
    public class AddRegionViewModel : ChildWindowViewModelBase
    {
        private ControllerRegion parent;
        /// <summary>
        /// Scratch object holding only the typed name for validation; the region saved is the
        /// separate one getNewRegion returns.
        /// </summary>
        private ControllerRegion region = new ControllerRegion();
        private DelegateCommand _saveCommand;

        public AddRegionViewModel(ControllerRegion parent)
            : base(WindowNames.AddRegion)
        {
            this.parent = parent;
            checkList.Add("RegionName", region.checkName);
        }

        public string RegionName
        {
            get { return region.regionName; }
            set
            {
                region.regionName = value;
                RaisePropertyChanged("RegionName");
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        private void doSave()
        {
            if (hasError)
            {
                UserMessageBox.Error(Error, "错误");
                return;
            }
            var management = new RegionManagement();
            var newRegion = management.getNewRegion();
            if (newRegion == null)
            {
                UserMessageBox.Error("区域数量已达上限", "错误");
                return;
            }
            newRegion.regionName = region.regionName;
            newRegion.parentRegion = parent;
            if (!management.insertNewRegion(newRegion))
            {
                UserMessageBox.Error("新增区域失败", "错误");
                return;
            }
            // Added to the in-memory tree only after the insert succeeds, so a failed insert
            // leaves the parent's list unchanged.
            parent.subRegions.Add(newRegion);
            MakeChange = true;
            Close();
        }
    }
}
