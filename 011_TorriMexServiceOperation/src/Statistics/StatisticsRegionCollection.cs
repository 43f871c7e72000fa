/*
 * Loads all controller regions through GasRegionManagement and works out two totals: the number of
 * regions and the sum of each region's cabinDevCount. Both totals stay zero until load() from the
 * base class runs loadAll. A reload clears and refills the list.
 */
using System.Collections.Generic;
using System.Linq;
using TorriMex.ServiceOperation.Region;

namespace TorriMex.ServiceOperation.Statistics
{
    public class StatisticsRegionCollection : StatisticsCollectionBase
    {
        public StatisticsRegionCollection()
        {
          
            controllerRegionList = new List<ControllerRegion>();
        }
        GasRegionManagement douse = new GasRegionManagement();

        /// <summary>
        /// Region List
        /// </summary>
        public List<ControllerRegion> controllerRegionList { get; private set; }
        protected override void loadAll()
        {
            controllerRegionList.Clear();
            douse.getAllRegion(controllerRegionList);

            controlConfigCount = controllerRegionList.Count;
            // Example: three regions with cabinDevCount 4, 0 and 6 give controlConfigCount 3 and
            // cabinConfigCount 10.
            cabinConfigCount = controllerRegionList.Sum(region => region.cabinDevCount);
        }
        /// <summary>
        /// 气柜控制器总量
        /// </summary>

        public int controlConfigCount { get; private set; }
        /// <summary>
        /// 气柜总量
        /// </summary>

        public int cabinConfigCount { get; private set; }
    }
}
