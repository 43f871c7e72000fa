/*
 * Builds a list of regions, each paired with its controllers. loadAll clears the list, fetches
 * every region, then queries the controllers for each region by its sid into a fresh list. The
 * result is one entry per region in the order getAllRegion returns them.
 */
using System.Collections.Generic;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.Region;

namespace TorriMex.ServiceOperation.Statistics
{
    public class StatisticsRegionCollection : StatisticsCollectionBase
    {
        public StatisticsRegionCollection()
        {
            regionList = new List<RegionWithDevice>();
        }

        public List<RegionWithDevice> regionList { get; private set; }

        private readonly RegionManagement doRegion = new RegionManagement();
        private readonly DeviceManagement doDev = new DeviceManagement();

        protected override void loadAll()
        {
            // Clearing first makes each load replace earlier results instead of appending to them.
            regionList.Clear();
            var regions = new List<ControllerRegion>();
            doRegion.getAllRegion(regions);
            foreach (ControllerRegion region in regions)
            {
                // A new list per region keeps entries from sharing one device list.
                var devs = new List<DeviceBasic>();
                doDev.getAllController(devs, region.sid);
                regionList.Add(new RegionWithDevice
                {
                    region = region,
                    devList = devs
                });
            }
        }
    }
}
