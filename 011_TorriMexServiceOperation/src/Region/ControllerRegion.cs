/*
 * Represents one node of the region tree stored in table BM, keyed by ai with the parent id in ag.
 * fillData sets only the id, the name and a placeholder parent that carries just the parent's id.
 * RegionManagement later replaces that placeholder with the real node while building the tree. The
 * background image is loaded lazily, once, by fillMap. Each update method writes its own columns
 * for this ai and returns the database call's result.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using DalsaVo.Text;
using TorriMex.Basic;
using DalsaVo;

namespace TorriMex.ServiceOperation.Region
{
    /// <summary>
    /// 区域
    /// (原来的网络节点)
    /// </summary>
    public class ControllerRegion : obj
    {
        /// <summary>
        /// Map position and zoom, stored in BM columns zx, zy and zzoom and written together by
        /// updateLat_Lng.
        /// </summary>
        public double zx;
        public double zy;
        public double zZoom;

        public ControllerRegion()
        {
            subRegions = new List<ControllerRegion>();
            bgetMap = false;
        }


        /// <summary>
        /// 越胡门设备通道
        /// </summary>
        //不是本区域设备中的越狱门
        public Device.Device emergencyDevice { get; set; }
        /// <summary>
        /// 区域是否有越狱门
        /// </summary>
        public bool haveEmgency
        {
            get
            {
                // A region counts as having one only when emergencyDevice has been assigned.
                return emergencyDevice != null;
            }
        }

        // 有闪烁告警时，记录新告警事件用
        public RegionCurrentStatus CurrentStatus { get; set; }

        public ControllerRegion(int id)
        {
			sid = id;
            bgetMap = false;
            subRegions = new List<ControllerRegion>();
        }

        /// <summary>
        /// 节点名称
        /// </summary>
        public string regionName { get; set; }
        /// <summary>
        /// 父节点
        /// </summary>
        public ControllerRegion parentRegion { get; set; }
        /// <summary>
        /// 父节点编号
        /// </summary>
        public int parentRegionID
        {
            get
            {
                // 0 stands for "no parent", matching the ag value that fillData treats as a root.
                if (parentRegion != null) 
                    return parentRegion.sid;
                return 0;
            }
        }
        /// <summary>
        /// 子节点集合
        /// </summary>
		public List<ControllerRegion> subRegions { get; set; }
        /// <summary>
        /// 在背景图上的位置
        /// </summary>
		public Point location { get; set; }
        /// <summary>
        /// 当前区域所属的背景图信息
        /// </summary>
        public byte[] map { get; set; }
        public bool bgetMap { get; set; }

        /// <summary>
        /// 监视开关  控制器监控标志
        /// </summary>
        public bool bMonitored { get; set; }


        /// <summary>
        /// 填充数据
        /// </summary>
        /// <returns></returns>
        public override void  fillData(DataRow row)
        {
            if (row != null)
            {
				sid = int.Parse(row["ai"].ToString());
                regionName = row["ar"].ToString();
                // ag is parsed as a byte, so a parent id above 255 throws an OverflowException. A
                // positive id creates a placeholder holding only that id.
                byte pid = byte.Parse(row["ag"].ToString());
                if (pid > 0)
                {
                    var parentregion = new ControllerRegion(pid);
                    parentRegion = parentregion;
                }
            }
        }

        /// <summary>
        /// 填充背景图
        /// </summary>
        public void fillMap()
        {
            // bgetMap is set before the query, so the image is looked up at most once even when no
            // row or an empty md comes back.
            if (!bgetMap)
            {
                map = null;
                bgetMap = true;
                DataTable dtbl = SQLManagement.SendWithReceipt(string.Format("SELECT MD FROM BM WHERE AI={0}", sid));
                if (dtbl.Rows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dtbl.Rows[0]["md"].ToString()))
                        map = EncodeAndDecode.uudecode(dtbl.Rows[0]["md"].ToString());
                }
            }
        }

        /// <summary>
        /// 更新节点位置
        /// </summary>
        /// <returns></returns>
        public bool updateLocation()
        {
            if (location != null)
            {
                return SQLManagement.SendWithNoReceipt(string.Format("update BM set kx={1},ky={2} where ai={0}", sid, location.X, location.Y));
            }
            return false;
        }
        /// <summary>
        /// 更新节点名称
        /// </summary>
        /// <returns></returns>
        public bool updateRegionName()
        {
            if (!string.IsNullOrWhiteSpace(regionName))
            {
                // A blank name returns false without a query; single quotes are doubled.
                return SQLManagement.SendWithNoReceipt(string.Format("update BM set ar='{1}' where ai={0}", sid, regionName.Replace("'", "''")));
            }
            return false;
        }
        /// <summary>
        /// 更新区域平面图
        /// </summary>
        /// <returns></returns>
        public bool updateMap()
        {
            if (map != null)
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("BIN_PHT", EncodeAndDecode.uuencode(map));
                // The image is sent as the bound parameter :BIN_PHT, not placed in the SQL text.
                return SQLManagement.SendWithNoReceipt(string.Format("update BM set md=:BIN_PHT where ai={0}", sid), parameter);
            }
            return false;
        }

        public bool updateRegionParent(ControllerRegion parent)
        {
            var parentID = 0;
            if (parent != null) parentID = parent.sid;
            // When the parent id is unchanged nothing is written and true is returned.
            if (parentID != parentRegionID)
            {
                var result = SQLManagement.SendWithNoReceipt("update BM set ag='" + parentID + "' where ai='" + sid + "'");
                // The in-memory links change only after the database update succeeds.
                if (result)
                {
                    // The in-memory link changes only after the database update succeeds. The node
                    // is also removed from the old parent's subRegions list.
                    if (parentRegion != null)
                        parentRegion.subRegions.Remove(this);
                    parentRegion = parent;
                    if (parent != null)
                        parent.subRegions.Add(this);
                }
                return result;
            }
            return true;
        }

        public bool delete()
        {
            // Only this region's BM row is deleted.
            return SQLManagement.SendWithNoReceipt("delete from BM where ai= " + sid);
        }


        public string checkName()
        {
            string errorMsg = null;
            // null means the name is valid. The character check runs before the length check.
            if (string.IsNullOrEmpty(regionName))
                errorMsg = "区域名称不能为空";
            else
            {
                if (!RegexPlus.checkRegularLetters(regionName))
                {
                    errorMsg = "区域名称" + CommonHandler.RegularLettersError;
                    return errorMsg;
                }
                // The length is counted in bytes of Encoding.Default. Under UTF-8 each Chinese
                // character takes 3 bytes, so 11 characters (33 bytes) are rejected.
                if (System.Text.Encoding.Default.GetByteCount(regionName) > 30)
                    errorMsg = "区域名称长度过长";
            }
            return errorMsg;
        }

        public bool updateLat_Lng()
        {
            // Format slots: zx is {0}, zy {1}, sid {2} and zZoom {3}.
            return SQLManagement.SendWithNoReceipt(string.Format("update BM set zx={0},zy={1}, zzoom={3} where ai={2}", zx, zy, sid, zZoom));
        }
    }

}
