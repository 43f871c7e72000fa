/*
 * Turns BM rows into region nodes and a parent/child tree, and hands out new region ids.
 * createRegion maps a row plus whichever optional columns the table has. getHierarchicalList adds
 * root regions to the list and attaches every other region under its parent, searching the whole
 * tree built so far. Regions whose parent has not appeared yet are retried by attendToParnet until
 * a pass attaches none. getNewRegion relies on the count of BM rows and on the largest ai to keep
 * ids within 1 to 255.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TorriMex.Basic;
using System.Drawing;
using DalsaVo;
namespace TorriMex.ServiceOperation.Region
{
    public class RegionManagement
    {
        /// <summary>
        /// 获取背景图上 region列表
        /// </summary>
        /// <param name="infolist">列表</param>
        /// <param name="data">已经从数据库中读取出的数据</param>
		public void getBackgroundRegion(List<ControllerRegion> infolist, DataTable data)
        {
            // A null list or table leaves the list as it was; otherwise the list is cleared even
            // when the table has no rows.
            if (infolist == null || data == null)
                return;
            infolist.Clear();//先清空
            if (data != null && data.Rows.Count > 0)
            {
                getHierarchicalList(infolist, data);
            }
        }

        /// <summary>
        /// 获取背景图上 region列表. 不形成层级
        /// </summary>
        /// <param name="infolist">列表</param>
        /// <param name="data">已经从数据库中读取出的数据</param>
		public void getBackgroundRegionWithNoHierarchical(Dictionary<int, ControllerRegion>  infolist, DataTable data)
        {
            if (infolist == null || data == null)
                return;
            infolist.Clear();//先清空
            if (data != null && data.Rows.Count > 0)
                foreach (DataRow row in data.Rows)
                {
                    ControllerRegion region = createRegion(data, row);
                    // Rows whose ai is 0 are skipped.
                    if (region.sid == 0)
                        continue;
                    // Dictionary.Add throws an ArgumentException if two rows share an ai.
                    infolist.Add(region.sid, region);
                }
        }


		public void getAllRegion(List<ControllerRegion> regionList)
        {
			if (regionList != null)
			{
				regionList.Clear();
				// Only ai values from 0 to 999 are loaded, with kx and ky for the background
				// position.
				var data = SQLManagement.SendWithReceipt("select ai,ar,ag,kx,ky from BM where ai between 0 and 999",30000);
				if (data != null && data.Rows.Count > 0)
				{
					getHierarchicalList(regionList, data);
				}
			}
        }

        private ControllerRegion createRegion(DataTable data, DataRow row)
        {
            if (data != null && row != null)
            {
                ControllerRegion region = new ControllerRegion();
                region.fillData(row);

                // kx and ky are optional; an empty value leaves that coordinate at 0.
                if (data.Columns.Contains("kx") && data.Columns.Contains("ky"))
                {
                    Point point = new Point();
                    if (!string.IsNullOrEmpty(row["kx"].ToString()))
                        point.X = int.Parse(row["kx"].ToString());
                    if (!string.IsNullOrEmpty(row["ky"].ToString()))
                        point.Y = int.Parse(row["ky"].ToString());
                    region.location = point;
                }


                // 地图经纬度
				if (data.Columns.Contains("zx") && data.Columns.Contains("zy"))
				{
					if (row["zx"] != null && !string.IsNullOrWhiteSpace(row["zx"].ToString()))
					{
						// TryParse writes straight into the field and sets it to 0 when the text
						// is not a number.
						double.TryParse(row["zx"].ToString(), out region.zx);
					}
					if (row["zy"] != null && !string.IsNullOrWhiteSpace(row["zy"].ToString()))
					{
						double.TryParse(row["zy"].ToString(), out region.zy);
					}
                    if (row["zzoom"] != null && !string.IsNullOrWhiteSpace(row["zzoom"].ToString()))
                    {
                        double.TryParse(row["zzoom"].ToString(), out region.zZoom);
                    }
                }
                if (data.Columns.Contains("md"))
                {
                    // A non-empty md is uudecoded into the background image.
                    if (!string.IsNullOrEmpty(row["md"].ToString()))
                        region.map = EncodeAndDecode.uudecode(row["md"].ToString());
                }
                return region;
            }
            return null;

        }

        private void getHierarchicalList(List<ControllerRegion> list, DataTable data)
        {
            if (data != null && list != null)
            {
                List<ControllerRegion> resetList = new List<ControllerRegion>();

                foreach (DataRow row in data.Rows)
                {
                    ControllerRegion region = createRegion(data, row);
                    if (region.sid == 0)
                        continue;
                    // No parent means ag was 0, so the region is a root.
                    if (region.parentRegion == null)
                        list.Add(region);
                    else
                    {
                        bool bsign = false;

                        // Here parentRegion is the placeholder from fillData and only its sid is
                        // read; attaching replaces it with the real node.
                        attachToParent(region, region.parentRegion.sid, list, ref bsign);

                        if (!bsign)
                        {
                            // The parent is not in the tree yet, for example because its row comes
                            // later, so the region is retried after all rows are read.
                            resetList.Add(region);
                        }
                    }
                }

                attendToParnet(resetList, list);
            }
        }

        /// <summary>
        /// Each pass tries every pending region again. Example: roots A, pending [C under B, B
        /// under A]; pass one fails C and attaches B, pass two attaches C. Passing a pending list
        /// that is at least as long as the previous one stops the recursion, and regions never
        /// attached are left out of the tree.
        /// </summary>
        private void attendToParnet(IList<ControllerRegion> resetList, IList<ControllerRegion> infoList)
        {
            List<ControllerRegion> failedList = new List<ControllerRegion>();
            int m = 0;
            while (m < resetList.Count)
            {
                if (resetList[m].parentRegion != null)
                {
                    bool bsign = false;
                    attachToParent(resetList[m], resetList[m].parentRegion.sid, infoList, ref bsign);
                    if (!bsign)
                    {
                        failedList.Add(resetList[m]);
                    }
                }
                m++;
            }
            if (failedList.Count > 0 && failedList.Count < resetList.Count)
            {
                attendToParnet(failedList, infoList);
            }
        }

        /// <summary>
        /// 添加到父节点中,不能用IList<ControllerRegion> infoList参数传递递归调用，会引用错误；使用则还回来的方式
        /// </summary>
        /// <param name="region"></param>
        /// <param name="parent"></param>
        /// <param name="parentRegion"></param>
        private ControllerRegion attachToParent(ControllerRegion region, int parent, ControllerRegion parentRegion)
        {
            ControllerRegion reStatus = null;
            foreach (ControllerRegion info in parentRegion.subRegions)
            {
                if (info.sid == parent)
                    return info;
                if (info.subRegions.Count > 0)
                {
                    reStatus = attachToParent(region, parent, info);
                    if (reStatus != null)
                        break;
                }
            }
            return reStatus;
        }

        /// <summary>
        /// 添加到父节点中
        /// </summary>
        /// <param name="info"></param>
        /// <param name="parent"></param>
        /// <param name="infoList"></param>
        private void attachToParent(ControllerRegion info, int parent, IList<ControllerRegion> infoList, ref bool bReturn)
        {
            // Top-level nodes are tried first, then each one's subtree. On a match the real parent
            // is set, the region is appended to its subRegions, and bReturn becomes true.
            ControllerRegion reStatus = null;
            foreach (ControllerRegion tmpInfo in infoList)
            {
                if (tmpInfo.sid == parent)
                {
                    info.parentRegion = tmpInfo;
                    tmpInfo.subRegions.Add(info);
                    bReturn = true;
                    break;
                }
                if (tmpInfo.subRegions.Count > 0)
                {
                    reStatus = attachToParent(info, parent, tmpInfo);
                    if (reStatus != null)
                    {
                        info.parentRegion = reStatus;
                        reStatus.subRegions.Add(info);
                        bReturn = true;
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// 获取最大的编号
        /// </summary>
        /// <returns></returns>
        private byte getMaxAi()
        {
            byte maxid = 0;
            var data = SQLManagement.SendWithReceipt("select max(ai) from bm");
            // An empty table or a null maximum gives 1. byte.Parse throws if the largest ai is
            // above 255.
            if (data.Rows.Count == 0 || string.IsNullOrEmpty(data.Rows[0]["MAX"].ToString()))
            {
                maxid = 1;
            }
            else
            {
                maxid = byte.Parse(data.Rows[0]["MAX"].ToString());
            }

            return maxid;
        }

        /// <summary>
        /// 获取BM表中当前所有的记录数
        /// </summary>
        /// <returns></returns>
        public int getAllRegionCount()
        {
            var data = SQLManagement.SendWithReceipt("SELECT count(*)as total  FROM bm");
            if (data.Rows.Count > 0)
            {
                // An empty count value is treated as 0.
                if (string.IsNullOrEmpty(data.Rows[0][0].ToString()))
                {
                    return 0;
                }
                else
                {
                    return int.Parse(data.Rows[0][0].ToString());
                }
            }
            return 0;
        }

        public ControllerRegion getNewRegion()
        {
            // At most 255 regions are allowed.
            if (getAllRegionCount() >= 255)
            {
                return null;
            }
            byte maxid = getMaxAi();
            // The new id is the largest ai plus one: a maximum of 7 gives 8, an empty table gives
            // 2, and 255 gives null.
            if (maxid <=254)
            {
                return new ControllerRegion(maxid + 1);
            }

            return null;
        }

        public bool insertNewRegion(ControllerRegion info)
        {
            if (info == null)
                return false;
            // New regions start at position 0,0, and a root is written with ag 0.
            string parameter = "insert into Bm (ai,ar,ag,kx,ky) Values('" + info.sid + "','" + info.regionName?.Replace("'", "''") + "','" + (info.parentRegion == null ? 0 : info.parentRegion.sid) + "','0','0')";

            return SQLManagement.SendWithNoReceipt(parameter);
        }
    }
}
