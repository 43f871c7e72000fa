/*
 * Turns rows from the device table, joined with access_dev, cabin_dev or access_group, into typed
 * device objects for device management, cabinet handling and access-rights screens. Each query
 * method builds an SQL string, runs it through SQLManagement.SendWithReceipt, clears the caller's
 * list where one is passed, and maps each row through createDevice or one of its specialised
 * builders. The builders choose a concrete class from the dt column or from comparing did with
 * NEWIDFlag, then fillDevice copies the shared columns: map location, zoom coordinates, region,
 * online flag, versions and IP address. The class keeps no state between calls apart from the
 * serverInfo property.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using DalsaVo;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.DeviceStatus;
using TorriMex.Basic;
using TorriMex.ServiceOperation.NewAccess.Model;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 设备管理类
    /// </summary>
    public class DeviceManagement
    {
        /// <summary>
        /// Instance is built with the parameterless constructor, so its serverInfo stays null
        /// unless a caller assigns it. The field is public and not readonly, so callers can replace
        /// the shared object.
        /// </summary>
        public static DeviceManagement Instance = new DeviceManagement();//单例类模式（因为窗体时单线程，此处用单例模式）
        /// <summary>
        /// 过判DID是否小于这个值来判断是否是柜体类型
        /// </summary>
        private const long NEWIDFlag = 71776119061217280;
        #region 属性
        /// <summary>
        /// Null unless the DeviceManagement(bool) constructor or a caller sets it.
        /// getServerVersionInfo also returns null when the serverinfo table is empty or the query
        /// fails, so readers must check for null.
        /// </summary>
        public ServerVersionInfo serverInfo { get; set; } = null;
        #endregion
        /// <summary>
        /// Does no database work, unlike the bool overload.
        /// </summary>
        public DeviceManagement()
        { }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="init"></param>
        public DeviceManagement(bool init)
        {
            this.serverInfo = getServerVersionInfo();
        }
        #region 柜体管理
        /// <summary>
        /// Fills devList with every device that has a cabin_dev row, whether or not it is online.
        /// Each row goes through createCabinDevice, which makes a YKCabinDevice when dt is
        /// YKCabinController and a plain CabinDevice for any other dt.
        /// </summary>
        public void getAllCabinDevice(IList<CabinDevice> devList)
        {
            // The inner join drops device rows with no cabin_dev match, so only cabinets reach
            // createCabinDevice.
            DataTable cabinDevTable = SQLManagement.SendWithReceipt("select *  from device join cabin_dev on device.di=cabin_dev.di");

            // The list is cleared after the query runs, so when the query returns null the caller
            // gets an empty list, not stale contents.
            devList.Clear();
            if (cabinDevTable != null)
            {
                foreach (DataRow devRow in cabinDevTable.Rows)
                {
                    CabinDevice dev = createCabinDevice(cabinDevTable, devRow);
                    if (dev != null)
                        devList.Add(dev);
                }
            }
        }

        /// <summary>
        /// 获取所有在线的柜体
        /// </summary>
        /// <param name="devList"></param>
        public void getAllOnlineCabinDevice(IList<CabinDevice> devList)
        {
            // Same mapping as getAllCabinDevice, but only rows with onl above zero are kept.
            DataTable cabinDevTable = SQLManagement.SendWithReceipt("select *  from device join cabin_dev on device.di=cabin_dev.di where device.onl >0");

            devList.Clear();
            if (cabinDevTable != null)
            {
                foreach (DataRow devRow in cabinDevTable.Rows)
                {
                    CabinDevice dev = createCabinDevice(cabinDevTable, devRow);
                    if (dev != null)
                        devList.Add(dev);
                }
            }
        }

        /// <summary>
        /// Returns a did range fragment that is appended after "and" in a WHERE clause. UploadVoice
        /// selects the low range from 1 up to NEWIDFlag; every other request type selects NEWIDFlag
        /// up to long.MaxValue. For example, a cabinet with did 5 is returned only for UploadVoice
        /// requests.
        /// </summary>
        string getDIDCondition(CabinRequestType type)
        {
            if (type == CabinRequestType.UploadVoice)
                return string.Format("did between 1 and {0}", DeviceManagement.NEWIDFlag);
            else
                return string.Format("did between {0} and {1}", DeviceManagement.NEWIDFlag, long.MaxValue);
        }
        /// <summary>
        /// 获取所有在线的柜体
        /// </summary>
        /// <param name="devList"></param>
        public void getAllOnlineCabinDeviceByCabinRequestType(IList<CabinDevice> devList, CabinRequestType type)
        {
            // Combines the online filter with the did range chosen by getDIDCondition, so the
            // request type decides which range of cabinets is listed.
            DataTable cabinDevTable = SQLManagement.SendWithReceipt(string.Format("select *  from device join cabin_dev on device.di=cabin_dev.di where device.onl >0 and {0}",
                getDIDCondition(type)));

            devList.Clear();
            if (cabinDevTable != null)
            {
                foreach (DataRow devRow in cabinDevTable.Rows)
                {
                    CabinDevice dev = createCabinDevice(cabinDevTable, devRow);
                    if (dev != null)
                        devList.Add(dev);
                }
            }
        }

        #endregion


        #region 设备生成
        /// <summary>
        /// 根据SID获取设备
        /// </summary>
        /// <param name="di"></param>
        /// <returns></returns>
        public Device getDeviceByDi(int di)
        {
            // The access_dev join is tried first, so a di present in both access_dev and cabin_dev
            // comes back as an access device. The type passed to createDevice comes from which
            // table matched, not from the row's dt column.
            DataTable t = SQLManagement.SendWithReceipt(string.Format("select * from device join ACCESS_DEV on DEVICE.DI = ACCESS_DEV.DI where DEVICE.DI = {0}", di));
            if (t != null && t.Rows.Count > 0)
            {
                return this.createDevice(DeviceType.AccessController, t, t.Rows[0]);
            }
            else
            {
                // Runs only when the access lookup returned null or no rows. When this query also
                // finds nothing, the method returns null.
                t = SQLManagement.SendWithReceipt(string.Format("select * from device join CABIN_DEV on DEVICE.DI=CABIN_DEV.DI where DEVICE.DI = {0}", di));

                if (t != null && t.Rows.Count > 0)
                {
                    return this.createDevice(DeviceType.CabinController, t, t.Rows[0]);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 根据设备di获取设备名称
        /// </summary>
        /// <param name="di"></param>
        /// <returns></returns>
        public string getDeviceNameByDi(int di)
        {
            // Returns the first column of the first row, or an empty string when the di has no
            // device row or the query fails.
            DataTable t = SQLManagement.SendWithReceipt(string.Format("select dnm from device  where  di= {0}", di));
            if (t != null && t.Rows.Count > 0)
                return t.Rows[0][0].ToString();
            else
                return string.Empty;
        }

        /// <summary>
        /// Only the first access_group row for the di is used. Null means there is no group row or
        /// the query failed.
        /// </summary>
        public AccessGroup getAccessGroup(int di)
        {
            DataTable t = SQLManagement.SendWithReceipt(string.Format("select * from access_group  where  di= {0}", di));
            if (t != null && t.Rows.Count > 0)
            {
                AccessGroup a = new AccessGroup();
                a.fillData(t.Rows[0]);
                return a;
            }
            else
                return null;
        }

        /// <summary>
        /// 后台远程功能用的获取设备信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public List<Device> getBackgroundDevices(DataTable data)
        {
            // Builds devices from an already-loaded table. NewAccessDevice rows that share a sid
            // are merged into the first object seen for that sid. For example, two rows with sid 7
            // and tunnels 1 and 2 give one device in lst holding both tunnels. Any other device
            // type is added once per row.
            List<Device> lst = new List<Device>();

            Dictionary<int, NewAccessDevice> dict = new Dictionary<int, NewAccessDevice>();

            // Without a dt column the type of a row cannot be chosen, so the result is an empty
            // list.
            if (data != null && data.Columns.Contains("dt"))
            {
                foreach (DataRow row in data.Rows)
                {
                    // dt must be a byte-sized number; an empty or non-numeric value makes
                    // byte.Parse throw. A type that createDevice does not handle gives null, and
                    // that row is skipped.
                    DeviceType type = (DeviceType)(byte.Parse(row["dt"].ToString()));

                    Device dv = createDevice(type, data, row);
                    if (dv != null)
                    {
                        // Only NewAccessDevice objects take part in the merge; other device
                        // classes fail this cast and go straight to the list.
                        NewAccessDevice newDev = dv as NewAccessDevice;

                        if (newDev != null)
                        {
                            if (dict.ContainsKey(newDev.sid))
                            {
                                // Only tunnelList is carried over; the duplicate row's object is
                                // then discarded. createNewAccessdevice adds a tunnel only when
                                // its id is above zero, so a duplicate row with no tunnel adds
                                // nothing here.
                                dict[newDev.sid].tunnelList.AddRange(newDev.tunnelList);
                            }
                            else
                            {
                                dict.Add(newDev.sid, newDev);
                                // The object kept in the dictionary and the one added to lst are
                                // the same instance, so tunnels merged later also appear in the
                                // returned list.
                                lst.Add(newDev);
                            }
                        }
                        else
                        {
                            lst.Add(dv);
                        }
                    }
                }
            }

            // Runs after all rows are merged so that every tunnel, including those taken from
            // duplicate rows, points back at the one surviving device object.
            foreach (NewAccessDevice dev in dict.Values)
            {
                foreach (AccessTunnel t in dev.tunnelList)
                {
                    t.device = dev;
                }
            }

            return lst;
        }

        /// <summary>
        /// 权限使用的
        /// </summary>
        /// <param name="list"></param>
        /// <param name="bFinger"></param>
        /// <param name="ai"></param>
        /// <param name="ci"></param>
        public void getAccessDeviceNotHavePrivilege(IList<DeviceBasic> list, IDType bFinger, int ai, long ci)
        {

            // A null list is ignored and no query is sent.
            if (list != null)
            {
                list.Clear();
                string strSql = "";
                // The default selects reader columns r1 to r5 and ri1 to ri5. For fingerprint and
                // IC card the matching f or ic columns are aliased to the same names, so
                // createAccessDevInAccessSystem can read one fixed set of names whatever the ID
                // type.
                string colomn = "r1,r2,r3,r4,r5,ri1,ri2,ri3,ri4,ri5";

                if (bFinger == IDType.FingerID)
                {
                    colomn = "f1 as r1,f2 as r2,f3 as r3,f4 as r4,f5 as r5,fi1 as ri1,fi2 as ri2,fi3 as ri3,fi4 as ri4,fi5 as ri5 ";
                }
                else if (bFinger == IDType.ICCard)
                {
                    colomn = "ic1 as r1,ic2 as r2,ic3 as r3,ic4 as r4,ic5 as r5,ici1 as ri1,ici2 as ri2,ici3 as ri3,ici4 as ri4,ici5 as ri5";
                }
                // Placeholders: {0} is the region filter, where ai 0 matches a null or zero ai;
                // {1} is the person id ci; {2} is the column list; {3} is the numeric IDType. Only
                // devices with onl=1 are listed, and devices that already have an accesspri row
                // for this id and idtype are left out.
                strSql = string.Format("select device.di ,device.did,device.dt,device.onl,device.dnm,dc,{2} from device join access_dev on access_dev.di=device.di where onl=1 and {0} and device.di not in (select di from accesspri where id={1} and idtype={3})"
                    , ai == 0 ? " (ai is null or ai=0)" : string.Format("ai={0}", ai), ci, colomn, (int)bFinger);

                DataTable t = SQLManagement.SendWithReceipt(strSql);
                if (t != null)
                {
                    foreach (DataRow row in t.Rows)
                    {
                        // createAccessDevInAccessSystem never returns null, so every row adds one
                        // entry.
                        list.Add(createAccessDevInAccessSystem(row, bFinger));
                    }
                }
            }
        }



        /// <summary>
        /// did must parse as a long, or long.Parse throws. Only a did strictly above NEWIDFlag
        /// gives the FourG variant, so a did equal to NEWIDFlag builds the base class. Both classes
        /// receive the ID type in their constructor before fillData reads the row.
        /// </summary>
        public AccessDeviceInAccessSystem createAccessDevInAccessSystem(DataRow row, IDType bFinger)
        {
            long did = long.Parse(row["did"].ToString());
            AccessDeviceInAccessSystem ad = null;
            if (did > NEWIDFlag)
                ad = new FourGAccessDeviceInAccessSystem(bFinger);
            else
                ad = new AccessDeviceInAccessSystem(bFinger);
            ad.fillData(row);
            return ad;
        }
        /// <summary>
        /// Lists every device in the region whatever its type or online state. Only
        /// HYCabinController rows get a subclass; every other dt becomes a plain Device, filled by
        /// fillDevice from the device table columns.
        /// </summary>
        public void getAllController(IList<DeviceBasic> list, int ai)
        {
            if (list != null)
            {
                list.Clear();
                string strSql = string.Format("select * from device  where  {0}", ai == 0 ? " (ai is null or ai=0)" : string.Format("ai={0}", ai));

                DataTable t = SQLManagement.SendWithReceipt(strSql);
                if (t != null)
                {
                    foreach (DataRow row in t.Rows)
                    {
                        // dt must parse as a byte, or byte.Parse throws and the rest of the table
                        // is not read.
                        byte d = byte.Parse(row["dt"].ToString());
                        Device device = null;
                        if (d == (byte)DeviceType.HYCabinController)
                            device = new HYCabinDevice();
                        else
                            device = new Device();

                        fillDevice(device, t, row);
                        list.Add(device);
                    }
                }
            }
        }
        /// <summary>
        /// Lists devices with dt=1 that are online and have an access_dev row in the given region;
        /// ai 0 selects devices with no region. Each row is built by createAccessDevice, so the
        /// class follows the did range.
        /// </summary>
        public void getAccessController(IList<DeviceBasic> list, int ai)
        {
            if (list != null)
            {
                list.Clear();
                string strSql = string.Format("select * from device join access_dev on device.di=access_dev.di where dt=1 and onl>0 and {0}", ai == 0 ? " (ai is null or ai=0)" : string.Format("ai={0}", ai));

                DataTable t = SQLManagement.SendWithReceipt(strSql);
                if (t != null)
                {
                    foreach (DataRow row in t.Rows)
                    {
                        AccessDevice device = createAccessDevice(t, row);
                        list.Add(device);
                    }
                }
            }
        }

        /// <summary>
        /// Same join and region filter as getAccessController, but without the online filter, and
        /// the device whose di equals sid is excluded.
        /// </summary>
        public void getAccessControllerWithOutOneDevice(IList<DeviceBasic> list, int ai, int sid)
        {
            if (list != null)
            {
                list.Clear();
                string strSql = string.Format("select * from device join access_dev on device.di=access_dev.di where dt=1 and {0} and device.di !={1}", ai == 0 ? " (ai is null or ai=0)" : string.Format("ai={0}", ai), sid);

                DataTable t = SQLManagement.SendWithReceipt(strSql);
                if (t != null)
                {
                    foreach (DataRow row in t.Rows)
                    {
                        AccessDevice device = createAccessDevice(t, row);
                        list.Add(device);
                    }
                }
            }
        }

        /// <summary>
        /// 获取门禁系统下的控制器
        /// </summary>
        /// <param name="list"></param>
        /// <param name="ai"></param>
        public void getAccessSsystemController(IList<DeviceBasic> list, IDType bFinger, int ai)
        {
            // The extra join on access_group drops access devices that have no group row. Devices
            // are listed whether online or not.
            if (list != null)
            {
                list.Clear();
                // Device reader columns keep the r and ri names, and the group columns are aliased
                // to t1 to t5; the finger and IC branches alias their columns to the same names.
                string fingercolomn = "access_dev.r1,access_dev.r2,access_dev.r3,access_dev.r4,access_dev.r5,ri1,ri2,ri3,ri4,ri5";
                string groupcolomn = "access_group.r1 as t1,access_group.r2 as t2,access_group.r3 as t3,access_group.r4 as t4,access_group.r5 as t5";
                if (bFinger == IDType.FingerID)
                {
                    fingercolomn = "access_dev.f1 as r1,access_dev.f2 as r2,access_dev.f3 as r3,access_dev.f4 as r4,access_dev.f5 as r5,fi1 as ri1,fi2 as ri2,fi3 as ri3,fi4 as ri4,fi5 as ri5";
                    groupcolomn = "access_group.f1 as t1,access_group.f2 as t2,access_group.f3 as t3,access_group.f4 as t4,access_group.f5 as t5";
                }
                else if (bFinger == IDType.ICCard)
                {
                    fingercolomn = "access_dev.ic1 as r1,access_dev.ic2 as r2,access_dev.ic3 as r3,access_dev.ic4 as r4,access_dev.ic5 as r5,ici1 as ri1,ici2 as ri2,ici3 as ri3,ici4 as ri4,ici5 as ri5";
                    groupcolomn = "access_group.ic1 as t1,access_group.ic2 as t2,access_group.ic3 as t3,access_group.ic4 as t4,access_group.ic5 as t5";
                }
                string strSql = string.Format("select device.di, device.did,device.dt,device.onl,device.dnm,dc,{0},{2} from device join access_dev on device.di=access_dev.di join access_group on access_group.di=access_dev.di  where  {1}"
                    ,
                    fingercolomn,
                    ai == 0 ? " (ai is null or ai=0)" : string.Format("ai={0}", ai),
                    groupcolomn
                    );



                DataTable t = SQLManagement.SendWithReceipt(strSql);
                if (t != null)
                {
                    foreach (DataRow row in t.Rows)
                    {
                        // Group values are applied after the base fill, reading the t1 to t5
                        // aliases built above.
                        AccessDeviceInAccessSystem ad = createAccessDevInAccessSystem(row, bFinger);
                        ad.fillGroupData(row);
                        list.Add(ad);
                    }
                }
            }
        }
        /// <summary>
        /// 获取门禁系统下的控制器
        /// </summary>
        /// <param name="bFinger"></param>
        /// <param name="di"></param>
        public AccessDeviceInAccessSystem getAccessSsystemController(IDType bFinger, int di)
        {
            // Uses the same column aliasing as the list overload, so the object it returns is
            // filled the same way.
            string fingercolomn = "access_dev.r1,access_dev.r2,access_dev.r3,access_dev.r4,access_dev.r5,ri1,ri2,ri3,ri4,ri5";
            string groupcolomn = "access_group.r1 as t1,access_group.r2 as t2,access_group.r3 as t3,access_group.r4 as t4,access_group.r5 as t5";
            if (bFinger == IDType.FingerID)
            {
                fingercolomn = "access_dev.f1 as r1,access_dev.f2 as r2,access_dev.f3 as r3,access_dev.f4 as r4,access_dev.f5 as r5,fi1 as ri1,fi2 as ri2,fi3 as ri3,fi4 as ri4,fi5 as ri5";
                groupcolomn = "access_group.f1 as t1,access_group.f2 as t2,access_group.f3 as t3,access_group.f4 as t4,access_group.f5 as t5";
            }
            else if (bFinger == IDType.ICCard)
            {
                fingercolomn = "access_dev.ic1 as r1,access_dev.ic2 as r2,access_dev.ic3 as r3,access_dev.ic4 as r4,access_dev.ic5 as r5,ici1 as ri1,ici2 as ri2,ici3 as ri3,ici4 as ri4,ici5 as ri5";
                groupcolomn = "access_group.ic1 as t1,access_group.ic2 as t2,access_group.ic3 as t3,access_group.ic4 as t4,access_group.ic5 as t5";
            }
            // This single-device form requires the device to be online. It builds the FourG
            // variant for a did above NEWIDFlag, as the list form does, and returns the first
            // row only.
            string strSql = string.Format(
                "select device.di, device.did,device.dt,device.onl,device.dnm,dc,{0},{2} from device join access_dev on device.di=access_dev.di  join access_group on access_group.di=access_dev.di where   {1} "
                    ,
                    fingercolomn,
                    string.Format(" onl>0 and device.di={0}",di),
                    groupcolomn
                    );

            // A null result, or no row matching the di, online state and group join, makes the
            // method return null.
            DataTable t = SQLManagement.SendWithReceipt(strSql);
            if (t != null)
            {
                // The loop body returns on its first pass, so it acts as a check for a first row.
                foreach (DataRow row in t.Rows)
                {
                    AccessDeviceInAccessSystem ad = createAccessDevInAccessSystem(row, bFinger);
                    ad.fillGroupData(row);
                    return ad;
                }
            }
            return null;
        }
        /// <summary>
        /// 根据设备id获取到对应的设备类型
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public AccessDevice getAccessDeviceBySid(int sid)
        {
            // Joins access_dev so that createAccessDevice finds the dc and reader columns it
            // reads. Returns null when the di has no access_dev row.
            DataTable dt = SQLManagement.SendWithReceipt("select * from device join access_dev on device.di=access_dev.di where device.di =" + sid);
            AccessDevice device = null;
            if (dt.Rows.Count > 0)
            {
                device = createAccessDevice(dt, dt.Rows[0]);
            }
            return device;
        }

        /// <summary>
        /// Reads only the device table, so the class comes from the row's dt column through
        /// createDevice. A dt that createDevice does not handle gives null.
        /// </summary>
        public Device getDeviceBySid(int sid)
        {
            DataTable dt = SQLManagement.SendWithReceipt("select * from device where device.di =" + sid);
            Device device = null;
            if (dt.Rows.Count > 0)
            {
                DeviceType type = (DeviceType)byte.Parse(dt.Rows[0]["dt"].ToString());
                device = createDevice(type, dt, dt.Rows[0]);
            }
            return device;
        }

        /// <summary>
        /// 根据设备di获取到对应的柜体设备类型
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public CabinDevice getCabinDeviceByDeviceId(int sid)
        {
            CabinDevice device = null;

            // The join takes the cabin_dev timing columns along, so createCabinDevice can fill the
            // night and unlock fields.
            DataTable cabinDevTable = SQLManagement.SendWithReceipt("select *  from device join cabin_dev on cabin_dev.di=device.di where device.di =" + sid);

            if (cabinDevTable.Rows.Count > 0)
            {
                device = createCabinDevice(cabinDevTable, cabinDevTable.Rows[0]);
            }

            return device;
        }
        /// <summary>
        /// 创建设备
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public Device createDevice(DeviceType type, DataTable data, DataRow row)
        {
            if (type == DeviceType.AccessController)
            {
                return createAccessDevice(data, row);
            }
            else if (type == DeviceType.CabinController)
            {
                return createCabinDevice(data, row);
            }
            else if (type == DeviceType.NewAccessSystem)
            {
                return createNewAccessdevice(data, row);
            }
            else if (type == DeviceType.MilaNixCabinController)
            {
                return createMilaNixCabinDevice(data, row);
            }
            else if (type == DeviceType.HYCabinController)
            {
                return createHYCabinDevice(data, row);
            }
            else if (type == DeviceType.YKCabinController)
            {
                return createYkCabinDevice(data, row);
            }

            return null;
        }

        /// <summary>
        /// Returns null only when data or row is null. Otherwise it fills just the common columns;
        /// the YK light and temperature fields are set later by createCabinDevice.
        /// </summary>
        public YKCabinDevice createYkCabinDevice(DataTable data, DataRow row)
        {
            if (data != null && row != null)
            {
                YKCabinDevice yk = new YKCabinDevice();
                this.fillDevice(yk, data, row);
                return yk;
            }
            return null;
        }
        /// <summary>
        /// Fills only the common columns through fillDevice. Null data or row gives null.
        /// </summary>
        public MilaNixCabinDevice createMilaNixCabinDevice(DataTable data, DataRow row)
        {
            if (data != null && row != null)
            {
                MilaNixCabinDevice xc = new MilaNixCabinDevice();
                this.fillDevice(xc, data, row);
                return xc;
            }
            return null;
        }
        /// <summary>
        /// Fills only the common columns, the same way as createMilaNixCabinDevice.
        /// </summary>
        public HYCabinDevice createHYCabinDevice(DataTable data, DataRow row)
        {
            if (data != null && row != null)
            {
                HYCabinDevice xc = new HYCabinDevice();
                this.fillDevice(xc, data, row);
                return xc;
            }
            return null;
        }
        /// <summary>
        /// 创建门禁设备
        /// </summary>
        /// <param name="data"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public AccessDevice createAccessDevice(DataTable data, DataRow row)
        {
            if (data != null && row != null)
            {
                // did decides the class: strictly above NEWIDFlag gives FourGAccessDevice, so the
                // doors are wrapped as FourGDoor further down.
                long did = long.Parse(row["did"].ToString());
                AccessDevice device = null;
                if (did > NEWIDFlag)
                    device = new FourGAccessDevice();
                else
                    device = new AccessDevice();

                fillDevice(device, data, row);

                // dc is read without a column check, so the table must contain it. An empty value
                // gives TailgateSystem.Disable; otherwise it must parse as a byte.
                if (string.IsNullOrEmpty(row["dc"].ToString()))
                    device.tailgateType = TailgateSystem.Disable;
                else
                    device.tailgateType = (TailgateSystem)(byte.Parse(row["dc"].ToString()));
                Logger.Debug(string.Format("当前设备:{0} 设备类型：{1}", device.deviceName, device.tailgateTypeString));
                // Doors 1 to 5 are set only when all five r columns are present; otherwise they
                // keep whatever the class gives them.
                if (data.Columns.Contains("r1") && data.Columns.Contains("r2") && data.Columns.Contains("r3") && data.Columns.Contains("r4") && data.Columns.Contains("r5"))
                {
                    // An empty r column gives a disabled door, and a value is parsed as a short
                    // door type. For example, r1 "3" gives Door(3, tailgate, 1), and r1 "" gives
                    // Door(DoorType.Disable, tailgate, 1). Every door also carries the device's
                    // tailgate mode.
                    if (string.IsNullOrEmpty(row["r1"].ToString()))
                        device.door1 = new Door(DoorType.Disable, device.tailgateType, 1);
                    else
                        device.door1 = new Door(short.Parse(row["r1"].ToString()), device.tailgateType, 1);
                    if (string.IsNullOrEmpty(row["r2"].ToString()))
                        device.door2 = new Door(DoorType.Disable, device.tailgateType, 2);
                    else
                        device.door2 = new Door(short.Parse(row["r2"].ToString()), device.tailgateType, 2);
                    if (string.IsNullOrEmpty(row["r3"].ToString()))
                        device.door3 = new Door(DoorType.Disable, device.tailgateType, 3);
                    else
                        device.door3 = new Door(short.Parse(row["r3"].ToString()), device.tailgateType, 3);
                    if (string.IsNullOrEmpty(row["r4"].ToString()))
                        device.door4 = new Door(DoorType.Disable, device.tailgateType, 4);
                    else
                        device.door4 = new Door(short.Parse(row["r4"].ToString()), device.tailgateType, 4);
                    if (string.IsNullOrEmpty(row["r5"].ToString()))
                        device.door5 = new Door(DoorType.Disable, device.tailgateType, 5);
                    else
                        device.door5 = new Door(short.Parse(row["r5"].ToString()), device.tailgateType, 5);

                    // For FourG devices each plain door is wrapped together with its ri IO type;
                    // an empty ri column means the reader has no input type.
                    if (device is FourGAccessDevice)
                    {
                        device.door1 = new FourGDoor(device.door1, (AccessIOType)row.intValue("ri1"));
                        device.door2 = new FourGDoor(device.door2, (AccessIOType)row.intValue("ri2"));
                        device.door3 = new FourGDoor(device.door3, (AccessIOType)row.intValue("ri3"));
                        device.door4 = new FourGDoor(device.door4, (AccessIOType)row.intValue("ri4"));
                        device.door5 = new FourGDoor(device.door5, (AccessIOType)row.intValue("ri5"));
                    }
                }

                // Only the f columns are checked, but this block also reads ic1 to ic5 and, for
                // FourG devices, fi and ici. A table that has f1 to f5 must therefore also have
                // all of those columns.
                if (data.Columns.Contains("f1") && data.Columns.Contains("f2") && data.Columns.Contains("f3") && data.Columns.Contains("f4") && data.Columns.Contains("f5"))
                {
                    if (string.IsNullOrEmpty(row["f1"].ToString()))
                        device.fingerDoor1 = new Door(DoorType.Disable, device.tailgateType, 6);
                    else
                        device.fingerDoor1 = new Door(short.Parse(row["f1"].ToString()), device.tailgateType, 6);
                    if (string.IsNullOrEmpty(row["f2"].ToString()))
                        device.fingerDoor2 = new Door(DoorType.Disable, device.tailgateType, 7);
                    else
                        device.fingerDoor2 = new Door(short.Parse(row["f2"].ToString()), device.tailgateType, 7);
                    if (string.IsNullOrEmpty(row["f3"].ToString()))
                        device.fingerDoor3 = new Door(DoorType.Disable, device.tailgateType, 8);
                    else
                        device.fingerDoor3 = new Door(short.Parse(row["f3"].ToString()), device.tailgateType, 8);
                    if (string.IsNullOrEmpty(row["f4"].ToString()))
                        device.fingerDoor4 = new Door(DoorType.Disable, device.tailgateType, 9);
                    else
                        device.fingerDoor4 = new Door(short.Parse(row["f4"].ToString()), device.tailgateType, 9);
                    if (string.IsNullOrEmpty(row["f5"].ToString()))
                        device.fingerDoor5 = new Door(DoorType.Disable, device.tailgateType, 10);
                    else
                        device.fingerDoor5 = new Door(short.Parse(row["f5"].ToString()), device.tailgateType, 10);

                    // IC reader doors follow the same empty-means-disabled rule and are numbered
                    // 11 to 15.
                    if (string.IsNullOrEmpty(row["ic1"].ToString()))
                        device.icDoor1 = new Door(DoorType.Disable, device.tailgateType, 11);
                    else
                        device.icDoor1 = new Door(short.Parse(row["ic1"].ToString()), device.tailgateType, 11);
                    if (string.IsNullOrEmpty(row["ic2"].ToString()))
                        device.icDoor2 = new Door(DoorType.Disable, device.tailgateType, 12);
                    else
                        device.icDoor2 = new Door(short.Parse(row["ic2"].ToString()), device.tailgateType, 12);
                    if (string.IsNullOrEmpty(row["ic3"].ToString()))
                        device.icDoor3 = new Door(DoorType.Disable, device.tailgateType, 13);
                    else
                        device.icDoor3 = new Door(short.Parse(row["ic3"].ToString()), device.tailgateType, 13);
                    if (string.IsNullOrEmpty(row["ic4"].ToString()))
                        device.icDoor4 = new Door(DoorType.Disable, device.tailgateType, 14);
                    else
                        device.icDoor4 = new Door(short.Parse(row["ic4"].ToString()), device.tailgateType, 14);
                    if (string.IsNullOrEmpty(row["ic5"].ToString()))
                        device.icDoor5 = new Door(DoorType.Disable, device.tailgateType, 15);
                    else
                        device.icDoor5 = new Door(short.Parse(row["ic5"].ToString()), device.tailgateType, 15);

                    // Fingerprint doors are wrapped with fi1 to fi5 and IC doors with ici1 to
                    // ici5, matching the r and ri pairing used for doors 1 to 5.
                    if (device is FourGAccessDevice)
                    {
                        device.fingerDoor1 = new FourGDoor(device.fingerDoor1, (AccessIOType)row.intValue("fi1"));
                        device.fingerDoor2 = new FourGDoor(device.fingerDoor2, (AccessIOType)row.intValue("fi2"));
                        device.fingerDoor3 = new FourGDoor(device.fingerDoor3, (AccessIOType)row.intValue("fi3"));
                        device.fingerDoor4 = new FourGDoor(device.fingerDoor4, (AccessIOType)row.intValue("fi4"));
                        device.fingerDoor5 = new FourGDoor(device.fingerDoor5, (AccessIOType)row.intValue("fi5"));

                        device.icDoor1 = new FourGDoor(device.icDoor1, (AccessIOType)row.intValue("ici1"));
                        device.icDoor2 = new FourGDoor(device.icDoor2, (AccessIOType)row.intValue("ici2"));
                        device.icDoor3 = new FourGDoor(device.icDoor3, (AccessIOType)row.intValue("ici3"));
                        device.icDoor4 = new FourGDoor(device.icDoor4, (AccessIOType)row.intValue("ici4"));
                        device.icDoor5 = new FourGDoor(device.icDoor5, (AccessIOType)row.intValue("ici5"));
                    }


                    // fillDoor runs only when the fingerprint columns exist, after all fifteen
                    // doors are set, so it can change the finished door objects.
                    device.fillDoor(row);
                }
                return device;
            }
            return null;
        }

        /// <summary>
        /// 主要为了创建新门禁设备2022-4-14添加，主要解决回调修改设备状态的挂载数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public NewAccessDevice createNewAccessdevice(DataTable data, DataRow row)
        {
            // Fills the device from the row, then reads an AccessTunnel from the same row, so each
            // row describes one device plus at most one tunnel.
            NewAccessDevice device = new NewAccessDevice();
            device.fillData(row);
            this.fillDevice(device, data, row);

            AccessTunnel channel = new AccessTunnel();
            channel.fillDataWithNodevice(row);
            // A tunnel id of zero or less means the row carries no tunnel, so nothing is added to
            // tunnelList. getBackgroundDevices relies on this when merging rows.
            if(channel.id > 0)
            {
                device.tunnelList.Add(channel);
            }
            // The tunnel is added to lianDongtunnelList whatever its id, unlike tunnelList.
            device.lianDongtunnelList.Add(channel);

            return device;
        }

        /// <summary>
        /// 主要为了创建新门禁设备2022-4-14添加，主要解决回调修改设备状态的挂载数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public NewAccessDevice createNewAccessdevice20220822(DataTable data, DataRow row)
        {
            // Same as createNewAccessdevice except that the tunnel is never added to
            // lianDongtunnelList.
            NewAccessDevice device = new NewAccessDevice();
            device.fillData(row);
            this.fillDevice(device, data, row);

            AccessTunnel channel = new AccessTunnel();
            channel.fillDataWithNodevice(row);
            if (channel.id > 0)
            {
                device.tunnelList.Add(channel);
            }
            return device;
        }
        /// <summary>
        /// 创建柜体设备
        /// </summary>
        /// <param name="data"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public CabinDevice createCabinDevice(DataTable data, DataRow row)
        {
            // Both branches read the same five cabin_dev columns, but assign them to different
            // fields. For YK cabinets they become light start and end, top light start and end,
            // and temperature. For other cabinets they become night start and stop, special
            // unlock, unlock and hold times.
            if (data != null && row != null)
            {
                // dt must parse as a byte. Any dt other than YKCabinController, HY and MilaNix
                // included, builds a plain CabinDevice here.
                DeviceType type = (DeviceType)(byte.Parse(row["dt"].ToString()));
                if (type == DeviceType.YKCabinController)
                {
                    // Cannot be null here because data and row were just checked.
                    YKCabinDevice ykCabin = this.createYkCabinDevice(data, row);
                    // The five columns are applied only when all are present. An empty value keeps
                    // the field's default, and a value above 255 makes byte.Parse throw.
                    if (data.Columns.Contains("nst") && data.Columns.Contains("nnd") && data.Columns.Contains("sot") && data.Columns.Contains("eot") && data.Columns.Contains("tot"))
                    {
                        if (!string.IsNullOrEmpty(row["nst"].ToString()))
                            ykCabin.lightStart = byte.Parse(row["nst"].ToString());
                        if (!string.IsNullOrEmpty(row["nnd"].ToString()))
                            ykCabin.lightEnd = byte.Parse(row["nnd"].ToString());
                        if (!string.IsNullOrEmpty(row["sot"].ToString()))
                            ykCabin.topLightStart = byte.Parse(row["sot"].ToString());
                        if (!string.IsNullOrEmpty(row["eot"].ToString()))
                            ykCabin.topLightEnd = byte.Parse(row["eot"].ToString());
                        if (!string.IsNullOrEmpty(row["tot"].ToString()))
                            ykCabin.temperature = byte.Parse(row["tot"].ToString());
                    }
                    return ykCabin;
                }
                else
                {
                    CabinDevice device = new CabinDevice();
                    fillDevice(device, data, row);
                    // The same rules as the YK branch apply: all five columns must be present, and
                    // empty values are skipped.
                    if (data.Columns.Contains("nst") && data.Columns.Contains("nnd") && data.Columns.Contains("sot") && data.Columns.Contains("eot") && data.Columns.Contains("tot"))
                    {
                        if (!string.IsNullOrEmpty(row["nst"].ToString()))
                            device.nightStartTime = byte.Parse(row["nst"].ToString());
                        if (!string.IsNullOrEmpty(row["nnd"].ToString()))
                            device.nightStopTime = byte.Parse(row["nnd"].ToString());
                        if (!string.IsNullOrEmpty(row["sot"].ToString()))
                            device.specialUnlockTime = byte.Parse(row["sot"].ToString());
                        if (!string.IsNullOrEmpty(row["eot"].ToString()))
                            device.unlockTime = byte.Parse(row["eot"].ToString());
                        if (!string.IsNullOrEmpty(row["tot"].ToString()))
                            device.onHoldTime = byte.Parse(row["tot"].ToString());
                    }

                    return device;
                }
            }
            return null;
        }
        /// <summary>
        /// 填充设备
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="row"></param>
        private void fillDevice(Device dev, DataTable data, DataRow row)
        {
            // Copies the columns shared by all device classes. Each optional group is applied only
            // when its columns exist, so it works on plain device rows as well as joined rows. It
            // does nothing when any argument is null.
            if (data != null && row != null && dev != null)
            {
                dev.fillData(row);

                if (data.Columns.Contains("kx") && data.Columns.Contains("ky"))
                {
                    // An empty kx or ky leaves that axis at 0, so a device with no stored map
                    // position sits at the origin.
                    Point point = new Point();
                    if (!string.IsNullOrEmpty(row["kx"].ToString()))
                        point.X = int.Parse(row["kx"].ToString());
                    if (!string.IsNullOrEmpty(row["ky"].ToString()))
                        point.Y = int.Parse(row["ky"].ToString());
                    dev.location = point;
                }

                if (data.Columns.Contains("zx") && data.Columns.Contains("zy"))
                {
                    if (row["zx"] != null && !string.IsNullOrWhiteSpace(row["zx"].ToString()))
                    {
                        // TryParse sets the field to 0 when the text does not parse, so an
                        // unreadable coordinate resets it instead of keeping the old value.
                        double.TryParse(row["zx"].ToString(), out dev.zx);
                    }
                    if (row["zy"] != null && !string.IsNullOrWhiteSpace(row["zy"].ToString()))
                    {
                        double.TryParse(row["zy"].ToString(), out dev.zy);
                    }

                    // zzoom is read inside the zx and zy check, so any table with those columns
                    // must also have zzoom.
                    if (row["zzoom"] != null && !string.IsNullOrWhiteSpace(row["zzoom"].ToString()))
                    {
                        double.TryParse(row["zzoom"].ToString(), out dev.zZoom);
                    }
                }

                if (data.Columns.Contains("ai"))
                {
                    if (!string.IsNullOrWhiteSpace(row["ai"].ToString()))
                    {
                        // ai must be numeric when it is not blank. Only a positive value creates a
                        // region, and that region carries just its sid; name and other fields are
                        // not loaded here.
                        int ai = int.Parse(row["ai"].ToString());
                        if (ai > 0)
                        {
                            Region.ControllerRegion region = new Region.ControllerRegion();
                            region.sid = ai;
                            dev.region = region;
                        }
                    }
                }
                if (data.Columns.Contains("onl"))
                {
                    // An empty onl means offline; otherwise it must parse as a byte before
                    // conversion to bool.
                    if (!string.IsNullOrEmpty(row["onl"].ToString()))
                    {
                        dev.IsOnline = CommonHandler.intToBool((int)byte.Parse(row["onl"].ToString()));
                    }
                    else
                        dev.IsOnline = false;
                }
                // hostVersion is set only when mv and ip exist. nv and ip are then read without a
                // check, so every table passed in must contain both columns.
                if (data.Columns.Contains("mv") && data.Columns.Contains("mv") && data.Columns.Contains("ip"))
                    dev.hostVersion = dev.parseVersion(row["mv"].ToString());
                dev.firmwareVersion = dev.parseVersion(row["nv"].ToString());
                dev.ipAddress = row["ip"].ToString();
            }
        }

        /// <summary>
        /// Returns the version column of the first serverinfo row. The text "获取失败" ("failed to
        /// get") is returned when there is no row.
        /// </summary>
        public string getServerVersion()
        {
            DataTable versionInfoTable = SQLManagement.SendWithReceipt("select version from serverinfo");
            string version = "获取失败";
            if (versionInfoTable.Rows.Count > 0)
            {
                version = versionInfoTable.Rows[0][0].ToString();
            }
            return version;
        }

        /// <summary>
        /// Maps the whole first serverinfo row. The bool constructor stores the result in
        /// serverInfo.
        /// </summary>
        public ServerVersionInfo getServerVersionInfo()
        {
            DataTable versionInfoTable = SQLManagement.SendWithReceipt("select * from serverinfo");
            ServerVersionInfo version = null;
            if (versionInfoTable != null && versionInfoTable.Rows.Count > 0)
            {
                version = new ServerVersionInfo();
                version.fillData(versionInfoTable.Rows[0]);
            }
            return version;
        }

        private string parseVersion(string src)
        {
            string version = "获取失败";
            if (string.IsNullOrEmpty(src)) return version;
            src = src.PadLeft(4, '0');
            if (src.Length < 4)
                src = src.PadRight(4, '0');
            StringBuilder sb = new StringBuilder();
            sb.Append(src[0]);
            sb.Append(".");
            sb.Append(src[1]);
            sb.Append(".");
            sb.Append(src[2]);
            sb.Append(".");
            sb.Append(src[3]);
            version = sb.ToString();
            return version;
        }
        #endregion
        #region 设备状态查询
        /// <summary>
        /// 获取门禁控制器的实时状态
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public AccessControllerStatus getAccessControllerCurrentStatus(AccessDevice device)
        {
            AccessControllerStatus status = null;
            if (device != null)
            {
                DataTable dt = SQLManagement.SendWithReceipt(string.Format("select * from st1  where DI ={0}", device.sid));
                if (dt.Rows.Count == 1)
                {
                }
            }
            return status;
        }
        /// <summary>
        /// 获取柜体控制器的实时状态
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public CabinControllerStatus getCabinControllerCurrentStatus(CabinDevice device, ref string eventName)
        {
            CabinControllerStatus status = null;
            return status;
        }

        #endregion

        /// <summary>
        /// 获取设备信息(用于设备管理)
        /// </summary>
        /// <returns></returns>
        public List<Device> getAllDevice()
        {
            List<Device> list = new List<Device>();
            string strSql = string.Format("select * from device  ");

            DataTable t = SQLManagement.SendWithReceipt(strSql);
            if (t != null)
            {
                foreach (DataRow row in t.Rows)
                {
                    byte d = byte.Parse(row["dt"].ToString());
                    Device device = new Device();

                    #region 填充设备数据
                    device.fillData(row);
                    // The rule matches fillDevice: empty onl means offline, and any other value
                    // must parse as a byte.
                    if (!string.IsNullOrEmpty(row["onl"].ToString()))
                    {
                        device.IsOnline = CommonHandler.intToBool((int)byte.Parse(row["onl"].ToString()));
                    }
                    else
                        device.IsOnline = false;

                    device.hostVersion = device.parseVersion(row["mv"].ToString());
                    device.ipAddress = row["ip"].ToString();
                    device.firmwareVersion = device.parseVersion(row["nv"].ToString());
                    #endregion

                    list.Add(device);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取有权限的门禁控制器
        /// </summary>
        /// <returns></returns>
        public List<Device> getAccessValidDevice()
        {
            List<Device> devList = new List<Device>();

            DataTable cdevTable =
            SQLManagement.SendWithReceipt(string.Format("select *  from device where onl>0 and did between {0} and {1}    ", NEWIDFlag, long.MaxValue));
            if (cdevTable != null)
            {
                foreach (DataRow row in cdevTable.Rows)
                {
                    Device dev = new Device();
                    dev.fillData(row);

                    devList.Add(dev);
                }
            }

            return devList;
        }
    }
}
