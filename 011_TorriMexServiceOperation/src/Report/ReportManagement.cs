/*
 * Turns rows from event, command, card-holder, system-event and exception tables into report
 * objects for callers. Each report method clears the caller's list, builds SQL (usually one query
 * per table name), runs it through SQLManagement.SendWithReceipt and maps every DataRow to a
 * report-info object. Per-instance caches sit between rows and lookups: getDevice keeps devices in
 * deviceDic, and fillEventInfo takes employee names from empDic or cardIdEmpDic when it composes
 * event text. getEventReportList instead reads devices from NewAccessDeviceService and uses the
 * static numberOfCalls counter to reload event definitions, employees and devices periodically.
 * Results from several tables, and all command results, are sorted by device ID.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.ServiceOperation.Cmd;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.DeviceStatus;
using TorriMex.ServiceOperation.Event;
using TorriMex.ServiceOperation.NewAccess;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.NewAccess.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TorriMex.ServiceOperation.Report
{
    /// <summary>
    /// Instance fields are caches that live as long as the object. deviceDic is never cleared in
    /// this class, empDic is emptied on each getEventReportList call, and loadOnceEmployeeInfo
    /// rebuilds cardIdEmpDic. A device changed in the database after it was cached is not seen by
    /// this instance.
    /// </summary>
    public class ReportManagement
    {
        /// <summary>
        /// Used only by getDevice, which replaces a plain access-controller device built from a row
        /// with the full AccessDevice fetched by sid.
        /// </summary>
        private DeviceManagement doController=new DeviceManagement();
        /// <summary>
        /// Supplies fillEventTime, which turns a row's time into the DateTime behind every
        /// eventTime string and every statistics list.
        /// </summary>
        private EventManagement doEvent = new EventManagement();
        /// <summary>
        /// Source of the employee lists that fill the empDic and cardIdEmpDic caches.
        /// </summary>
        private  AccessSystem.EmployeeManagement doEmp = new AccessSystem.EmployeeManagement();
        /// <summary>
        /// Employees keyed by sid. getPersonInfo fills it on its first use after it has been
        /// emptied, and getEventReportList clears it at the start of each call, so names are
        /// re-read for each report.
        /// </summary>
        private Dictionary<long,AccessSystem.Employee> empDic=new Dictionary<long, AccessSystem.Employee>(); 
        /// <summary>
        /// Employees keyed by newCardId. loadOnceEmployeeInfo rebuilds it and
        /// getEmpInfoByCardIdNoSelectDB only reads it, so card-number lookups for new-access events
        /// depend on an earlier rebuild.
        /// </summary>
        private Dictionary<long, AccessSystem.Employee> cardIdEmpDic = new Dictionary<long, AccessSystem.Employee>();
        /// <summary>
        /// Devices are stored under device.sid, and getDevice probes the cache with the row's di
        /// value before it builds a new device.
        /// </summary>
        private Dictionary<int, Device.Device> deviceDic = new Dictionary<int, Device.Device>();
        /// <summary>
        /// Static, so every instance shares it. getEventReportList counts its calls here and
        /// reloads shared data once the count passes 10.
        /// </summary>
        public static int numberOfCalls = 0;
        /// <summary>
        /// Nothing to set up, because every field has an inline initializer and the caches fill on
        /// demand.
        /// </summary>
        public ReportManagement()
        {

        }

        #region private methods

        /// <summary>
        /// Trims the name, upper-cases it with the invariant culture, doubles any embedded double
        /// quote and wraps the result in double quotes, so the name is sent as a quoted identifier.
        /// Example: ' ev"a ' becomes "EV""A". Quoted identifiers are compared case-sensitively, so
        /// the upper-casing makes every name be matched in upper case.
        /// </summary>
        private static string quoteTableName(string tableName)
        {
            return "\"" + tableName.Trim().ToUpperInvariant().Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Copies only the device ID and name onto the report. The controller is dereferenced, so
        /// callers must pass a resolved device.
        /// </summary>
        private void fillCommonInfo(ReportInfo reportInfo, Device.Device controller)
        {
            reportInfo.deviceId = controller.deviceId;
            reportInfo.deviceName = controller.deviceName;
        }

        /// <summary>
        /// List.Find is used only for its side effect. The predicate writes the name, level and
        /// detail from the first definition whose et equals the event ID, and returning true stops
        /// the scan; the found item is discarded. When no definition matches, the three fields keep
        /// what fillEventInfo left. ek is cast straight to EventLevel with no range check. The
        /// event ID must already be loaded, so this runs after fillEventInfo.
        /// </summary>
        private void fillEventDefineInfo(EventReportInfo reportInfo,List<EventDefineInfo> eventDefineList)
        {
            eventDefineList.Find(evt =>
            {
                if (reportInfo.eventInfo.eventID == evt.et)
                {
                    reportInfo.eventInfo.eventName = evt.ed;
                    reportInfo.eventInfo.eventLevel = (EventLevel)evt.ek;
                    reportInfo.eventInfo.eventDetail = evt.ee;
                    return true;
                }
                else
                    return false;
            });
        }

        /// <summary>
        /// Returns ' name(employeeID)' with a leading space so it can be appended to
        /// extraEventInfo, or an empty string when no employee matches. The first time empDic is
        /// empty it is loaded with every employee, and Dictionary.Add throws if two employees share
        /// a sid.
        /// </summary>
        private string getPersonInfo(long cardId)
        {
            if (empDic.Count==0)
            {
                List<AccessSystem.Employee> empList=new List<AccessSystem.Employee>();
                doEmp.getAllEmployee(empList);
                foreach (var emp in empList)
                {
                    empDic.Add(emp.sid, emp);
                }
            }

            // A card ID larger than EnvironmentInfo.fingerID carries that value as an offset and
            // is reduced to the employee sid, so fingerID + 25 becomes 25. The test is strict, so
            // a card ID equal to fingerID is used unchanged.
            long empSid = cardId;

            if (empSid > EnvironmentInfo.fingerID)
            {
                empSid = empSid - EnvironmentInfo.fingerID;
            }
            // A zero or negative ID, or one with no cached employee, falls through to the empty
            // result without a database query.
            if (empSid > 0 && empDic.ContainsKey(empSid))
            {
                var emp = empDic[empSid];
                return string.Format(" {0}({1})", emp.name, emp.employeeID);
            }

            return string.Empty;
        }

        private string getEmpInfoByCardId(long cardId)
        {
            if (cardIdEmpDic.Count == 0)
            {
                List<AccessSystem.Employee> empList = new List<AccessSystem.Employee>();
                doEmp.getAllEmployeeWithCardIdNotNull(empList);
                foreach (var emp in empList)
                {
                    cardIdEmpDic.Add(emp.newCardId, emp);
                }
            }

            if (cardId >0&&!cardIdEmpDic.ContainsKey(cardId))
            {
                var emp = doEmp.getEmployeeByEmployeeCardid(cardId);
                if (emp!= null&&!cardIdEmpDic.ContainsKey(emp.newCardId))
                {
                    cardIdEmpDic.Add(emp.newCardId,emp);
                }
            }

            if (cardIdEmpDic.ContainsKey(cardId))
            {
                var emp = cardIdEmpDic[cardId];
                return string.Format("人员： {0}   工号：{1}", emp.name, emp.employeeID);
            }


            return string.Empty;
        }

        /// <summary>
        /// Looks up cardIdEmpDic only and never queries the database. It returns the person and
        /// employee-number text only when loadOnceEmployeeInfo has already cached that card ID, and
        /// an empty string otherwise. Unlike getPersonInfo, it adds no leading space and makes no
        /// fingerID adjustment.
        /// </summary>
        private string getEmpInfoByCardIdNoSelectDB(long cardId)
        {
            if (cardIdEmpDic.ContainsKey(cardId))
            {
                var emp = cardIdEmpDic[cardId];
                return string.Format("人员： {0}   工号：{1}", emp.name, emp.employeeID);
            }


            return string.Empty;
        }

        /// <summary>
        /// Rebuilds cardIdEmpDic from all employees. Clear runs only after getAllEmployee returns,
        /// so an exception while reading keeps the previous cache. When several employees share a
        /// newCardId, the first in the list wins and later ones are skipped instead of throwing.
        /// Both card-holder reports call this first, and getEventReportList calls it when it
        /// refreshes.
        /// </summary>
        public void loadOnceEmployeeInfo()
        {
            List<AccessSystem.Employee> empList = new List<AccessSystem.Employee>();
            doEmp.getAllEmployee(empList);
            cardIdEmpDic.Clear();
            foreach (var item in empList)
            {
                if (!cardIdEmpDic.ContainsKey(item.newCardId))
                {
                    cardIdEmpDic.Add(item.newCardId, item);
                }
            }
        }

        /// <summary>
        /// Fills the event part of a report from one row and composes extraEventInfo according to
        /// the device type. If the report, device or row is null it does nothing, so eventInfo and
        /// eventTime stay unset. Later steps such as fillEventDefineInfo read the eventInfo that
        /// this method fills from the row.
        /// </summary>
        private void fillEventInfo(EventReportInfo reportInfo,Device.Device controller, DataRow row)
        {
            if (controller!=null&&reportInfo!=null&&row!=null)
            {
               

                reportInfo.eventInfo.fillData(row);
                reportInfo.eventTime = doEvent.fillEventTime(row).ToString();
                // Classic access controllers: card-holder reports call addExpandEventInfo without
                // the extra flag and stop there. Every other report passes true, then appends the
                // controller status decoded from the row. For event IDs above 0x8000 with a
                // positive card ID it also appends the cardholder's name from getPersonInfo, so
                // the status text always comes before the person text.
                if (controller.deviceType == DeviceType.AccessController)
                {
                    var accessController = controller as AccessDevice;
                    if (reportInfo is CardHolderReportInfo)
                    {
                        reportInfo.extraEventInfo = reportInfo.eventInfo.addExpandEventInfo(controller as AccessDevice,reportInfo);
                    }
                    else
                    {
                        reportInfo.extraEventInfo = reportInfo.eventInfo.addExpandEventInfo(controller as AccessDevice, reportInfo,true);
                        AccessControllerStatus status = new AccessControllerStatus(accessController);
                        status.reporterGetStatus(row, reportInfo.eventInfo);
                        reportInfo.extraEventInfo += status.ToString();
                        if (reportInfo.eventInfo.eventID > 0x8000&&reportInfo.eventInfo.cardID>0)
                        {
                            reportInfo.extraEventInfo+= getPersonInfo(reportInfo.eventInfo.cardID);
                        }
                    }
                }
                else if ( controller.deviceType == DeviceType.NewAccessSystem && reportInfo.eventInfo != null)
                {
                    if (reportInfo.eventInfo.eventID > 0x8000 && reportInfo.eventInfo.cardID > 0)
                    {
                        reportInfo.extraEventInfo += getEmpInfoByCardIdNoSelectDB(reportInfo.eventInfo.cardID);

                    }
                    else
                    {
                        if (row.Table.Columns.Contains("OverheadInfo"))
                        {
                            reportInfo.extraEventInfo +=
                            row["OverheadInfo"].ToString();
                        }
                        
                    }
                }
                else
                {
                    // Any other device type, including both cabin controller kinds, gets cabin
                    // status text. This text replaces extraEventInfo instead of extending it, and
                    // the status object receives the device type before ToString is called.
                    CabinControllerStatus status = new CabinControllerStatus();
                    status.fillData(row);
                    status.setDeviceType(controller.deviceType);
                    reportInfo.extraEventInfo = status.ToString();
                }
            }
        }

        /// <summary>
        /// Resolves the device for a row, or returns null when the di column is empty. It returns
        /// the cached device when deviceDic holds the di value. Otherwise it builds one from the
        /// row, choosing the concrete class from the dt column, and caches it under its sid.
        /// int.Parse and byte.Parse throw on non-numeric di or dt text.
        /// </summary>
        private Device.Device getDevice(DataRow row)
        {
            int devId = 0;
            if (!string.IsNullOrEmpty(row["di"].ToString()))
            {
                devId = int.Parse(row["di"].ToString());

                if (deviceDic.ContainsKey(devId))
                {
                    return deviceDic[devId];
                }
                else
                {
                    Device.Device device = null;
                    // dt is parsed as a byte and cast to DeviceType. Types without their own case,
                    // such as the classic access controller, start as a plain Device.
                    switch ((DeviceType)byte.Parse(row["dt"].ToString()))
                    {
                        case DeviceType.YKCabinController:
                            device = new  YKCabinDevice();
                            break;
                        case DeviceType.HYCabinController:
                            device = new HYCabinDevice();
                            break;
                        case DeviceType.NewAccessSystem:
                            device = new NewAccessDevice();
                            break;
                        default:
                            device = new Device.Device();
                            break;
                    }
                    device.fillData(row);

                    // deviceType here comes from fillData. An access controller is replaced by the
                    // fully loaded AccessDevice from doController, so the cached object is that
                    // one. A new-access device loads its tunnel list now, because
                    // newAccessDevEvtOwerMapToTunnelName later reads tunnel names from that list.
                    if (device.deviceType== DeviceType.AccessController)
                    {
                        device = doController.getAccessDeviceBySid(device.sid);
                    }else if (device.deviceType == DeviceType.NewAccessSystem)
                    {
                        ((NewAccessDevice)device)?.loadTunnelList();
                    }
                    // Stored under sid, which is the value the report queries compare with di.
                    deviceDic.Add(device.sid, device);

                    return device;
                }


            }
            return null;
        }

        /// <summary>
        /// Picks a door label from the first of the SA, SB, SC, SD and SR columns, in that order,
        /// that holds a value of 1 or more: SA gives '外门', SB gives '内门', SC gives 'C门', SD gives
        /// 'D门' and SR gives '加钞间'. Example: SA=0, SB=0, SC=2 gives 'C门', and SD is never read. If
        /// every column is below 1, doorName is left as it was. Each column read must parse as an
        /// int, so the row must contain these columns and an empty value throws FormatException.
        /// </summary>
        public void doorNumToDoorNameMapping(EventReportInfo reportInfo,DataRow row)
        {
            var door = int.Parse(row["SA"].ToString());
            if (door < 1)
            {
                door = int.Parse(row["SB"].ToString());
                if (door<1)
                {
                    door = int.Parse(row["SC"].ToString());
                    if (door<1)
                    {
                        door = int.Parse(row["SD"].ToString());
                        if (door < 1)
                        {
                            door = int.Parse(row["SR"].ToString());
                            if (door>0)
                            {
                                reportInfo.doorName = "加钞间";
                            }
                        }
                        else
                        {
                            reportInfo.doorName = "D门";
                        }
                    }
                    else
                    {
                        reportInfo.doorName = "C门";
                    }
                }
                else
                {
                    reportInfo.doorName = "内门";
                }


            }
            else
            {
                reportInfo.doorName = "外门";
            }
        }

        /// <summary>
        /// Returns the TunnelType name for the event's er value when dev.tunnelList has a tunnel
        /// with that index, otherwise an empty string. The list must already be loaded, which
        /// getDevice does for new-access devices, and er must be positive.
        /// </summary>
        public string newAccessDevEvtOwerMapToTunnelName(EventReportInfo reportInfo,DataRow row,NewAccessDevice dev)
        {
            string ret = string.Empty;
            if (dev.tunnelList!=null&&dev.tunnelList.Count>0&&reportInfo.eventInfo!=null&&reportInfo.eventInfo.er>0)
            {
                // Find returns the first tunnel whose tunnelIndex equals er, so tunnelIdx is
                // either er itself or null when no tunnel matches. The lifted comparison null > 0
                // is false, which sends the no-match case to the empty result.
                int? tunnelIdx = dev.tunnelList.Find(tunnel => tunnel.tunnelIndex ==reportInfo.eventInfo.er)?.tunnelIndex;
                if (tunnelIdx>0)
                {
                    var value = (TunnelType)tunnelIdx;
                    ret = value.GetName();
                }
            }
            return ret;
          
        }

        #endregion


        #region 数据库交互

        /// <summary>
        /// Builds the event report across the given tables. Shared event definitions, the card
        /// cache and NewAccessDeviceService's device dictionary are loaded on first use and again
        /// whenever numberOfCalls has passed 10. Only rows whose di is in that dictionary produce
        /// reports. Each report gets device info, event and extra text, its VI id, the definition
        /// name and level, an image flag and, for new-access devices, a door name. Passing
        /// CurrentPage and ItemsCountPerPage in selectWhere switches to paged queries joined with
        /// device and ed.
        /// </summary>
        public void getEventReportList(List<object> reportList,List<string> tables, Device.Device controller, EventLevel eventType,Dictionary<string,string> selectWhere=null)
        {
            // Both refresh conditions reload the definitions and the card cache together, so the
            // cache that getEmpInfoByCardIdNoSelectDB reads is as fresh as the definitions.
            if (EDManagementService.Instance.eventDefineList==null||numberOfCalls>10)
            {
                EDManagementService.Instance.init();
                loadOnceEmployeeInfo();
            }

            if (NewAccessDeviceService.Instance.allDevInfoDic == null || numberOfCalls > 10)
            {
                NewAccessDeviceService.Instance.loadAllDevInfoToAllDevInfoDic();
            }

            reportList.Clear();
            // Emptying empDic makes getPersonInfo reload all employees on its first lookup in this
            // call.
            empDic.Clear();
            List<EventReportInfo> tmpList = new List<EventReportInfo>();

            // Counter cycle, starting from 0: calls 1 to 11 raise it to 11 without a refresh, and
            // call 12 sees 11 > 10, refreshes above and resets it to 0. After the first load,
            // shared data is reloaded on every twelfth call.
            if (numberOfCalls > 10)
            {
                numberOfCalls = 0;
            }
            else numberOfCalls++;
            foreach (var tableName in tables)
            {
                string table = quoteTableName(tableName);
              

                string sql = string.Empty;
                // Paging needs both keys, and both values must be integers or int.Parse throws.
                // Rows are numbered from 1 in vi-descending order. For example, CurrentPage=3 with
                // ItemsCountPerPage=50 gives ROWS 101 TO 150, while page 1 or lower keeps ROWS 1
                // TO 50.
                if (selectWhere!=null&&selectWhere.ContainsKey("CurrentPage")&&selectWhere.ContainsKey("ItemsCountPerPage"))
                {
                    int lb = 1;
                    int ub = int.Parse(selectWhere["ItemsCountPerPage"]);
                    int curpg = int.Parse(selectWhere["CurrentPage"]);
                    int itemsPerPage = ub;
                    if (curpg>1&&itemsPerPage>0)
                    {
                        lb = (curpg - 1) * itemsPerPage + 1;
                        ub = curpg * itemsPerPage;
                    }

                    // The level test (-1=x or x=ed.ek) lets an eventType whose int value is -1
                    // match every level with the same query text. A controller adds a di = sid
                    // condition.
                    sql = $"SELECT * from {table} join device on device.di={table}.di join ed on {table}.et=ed.et where (-1={((int)eventType)} or {((int)eventType)}=ed.ek)  order by vi desc ROWS {lb} TO {ub}";

                    if (controller!=null)
                    {
                        sql = $"SELECT * from {table} join device on device.di={table}.di join ed on {table}.et=ed.et where (-1={((int)eventType)} or {((int)eventType)}=ed.ek) AND {table}.di={controller.sid} order by vi desc ROWS {lb} TO {ub}";
                    }
                }
                else
                {
                    // Without paging, each table returns at most the 3000 newest rows by vi. These
                    // queries filter on the table's own EVENTEK column instead of joining ed, and
                    // optionally on di.
                    sql = $"select * from {table} order by vi desc ROWS 1 TO 3000"; ;
                    if (eventType != EventLevel.All)
                    {
                        sql = $"select * from {table} where  EVENTEK = {(int)eventType} order by vi desc ROWS 1 TO 3000";
                        if (controller != null)
                        {
                            sql = $"select * from {table} where EVENTEK={(int)eventType} and {table}.di = {controller.sid} order by vi desc ROWS 1 TO 3000"; ;
                        }

                    }
                    else if (controller != null)
                    {
                        sql = $"select * from {table} where {table}.di = {controller.sid} order by vi desc ROWS 1 TO 3000"; ;
                        if (eventType != EventLevel.All)
                        {
                            sql = $"select * from {table} where EVENTEK={(int)eventType} and {table}.di = {controller.sid} order by vi desc ROWS 1 TO 3000"; ;
                        }
                    }
                }
               
               

                // Returns the parsed result table, whose rows are walked in the query's
                // vi-descending order.
                var tb = SQLManagement.SendWithReceipt(sql,30000); //获得已经解析过的表

                foreach (DataRow row in tb.Rows)
                {
                    EventReportInfo reportInfo = new EventReportInfo();

                    Device.Device device = null;
                    // Rows with an empty di, or whose di is not a key of the shared device
                    // dictionary, are skipped and produce no report line.
                    if (!string.IsNullOrEmpty(row["di"].ToString()))
                    {
                        var devId = int.Parse(row["di"].ToString());
                        if (NewAccessDeviceService.Instance.allDevInfoDic.ContainsKey(devId))
                        {
                            device = NewAccessDeviceService.Instance.allDevInfoDic[devId];

                            fillCommonInfo(reportInfo, device);
                            // fillEventInfo runs before fillEventDefineInfo because the definition
                            // is looked up by the event ID that fillEventInfo loads from the row.
                            fillEventInfo(reportInfo, device, row);
                            reportInfo.evtId = long.Parse(row["VI"].ToString());
                            fillEventDefineInfo(reportInfo,EDManagementService.Instance.eventDefineList);
                            // Only some tables have a haveimages column. A value of 1 sets
                            // haveImage, any other integer clears it, and non-numeric text throws.
                            if (tb.Columns.Contains("haveimages"))
                            {
                                reportInfo.haveImage= int.Parse(row["haveimages"].ToString()) ==1;
                            }

                            // A new-access event takes its door name from the tunnel index when
                            // the index is 2 to 9 and the event ID lies in [0xA100, 0xB000). For
                            // example, tunnel index 3 with event 0xA101 takes the name of
                            // TunnelType 3. Otherwise, or when that name is blank, the SA to SR
                            // door columns decide.
                            if (device.deviceType == DeviceType.NewAccessSystem)
                            {
                                // 验证是否要将通道索引映射出门名。
                                if (reportInfo.eventInfo.tunnelIndex >= 2 && reportInfo.eventInfo.tunnelIndex <= 9 && (reportInfo.eventInfo.eventID >= 0xA100 && reportInfo.eventInfo.eventID < 0xB000))
                                {
                                    TunnelType value = (TunnelType)reportInfo.eventInfo.tunnelIndex;
                                    reportInfo.doorName = value.GetName();
                                }

                                if (string.IsNullOrWhiteSpace(reportInfo.doorName))
                                {
                                    doorNumToDoorNameMapping(reportInfo, row);
                                }
                            }
                         

                            tmpList.Add(reportInfo);
                        }
                    }
                }

            }

            // With several tables, rows are grouped by deviceId. OrderBy is a stable sort, so each
            // device keeps its per-table vi-descending order. A single table keeps query order.
            if (tables.Count > 1)
            {
                reportList.AddRange(tmpList.OrderBy(s => s.deviceId));
            }  
            else
                reportList.AddRange(tmpList);

        }

        /// <summary>
        /// Lists new-access tunnel commands between two dates, each joined to its tunnel and
        /// device. The range covers whole days: start 10:30 and end 08:00 on the same day become
        /// 00:00:00.000 to 23:59:59.999 of that day. Both bounds go through
        /// CommonHandler.DateTimeTolong and are sent as named parameters.
        /// </summary>
        public void getNewAccessCmdReportList(List<object> cmdList, DateTime start, DateTime end,Device.Device controller,NewAccess.Model.CmdType cmdType=NewAccess.Model.CmdType.ALLNewAccessCmd, Dictionary<string, string> selectWhere = null)
        {
            DateTime startTime = start.Date;
            DateTime endTime = end.Date.AddDays(1).AddMilliseconds(-1);
            cmdList.Clear();
            List<NewAccessCmdReportInfo> tmpList = new List<NewAccessCmdReportInfo>();

            var sql = @"select c.*,a.CMD_TYPE,a.ETM,a.ACK,a.UNM,a.CMD_ENUM,a.TUNNEL_INDEX,b.TUNNEL_ID FROM TUNNEL_CMD a join ACCESS_TUNNEL b on a.TUNNEL_ID = b.TUNNEL_ID join DEVICE c on b.DI = c.DI where a.etm between :startTime and :endTime ";

            // The controller clause is formatted at once, so the {0} added for cmdType below is a
            // fresh placeholder for the second string.Format. This works because the query
            // contains no other braces.
            if (controller != null)
            {
                sql += " and c.di ={0}";
                sql = string.Format(sql, controller.sid);
            }

            // A cmdType whose int value is 0 or less adds no type filter.
            if ((int)cmdType > 0)
            {
                sql += " and a.cmd_type = {0} ";
                sql = string.Format(sql, (int)cmdType);
            }
            sql += " order by a.etm desc";

            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam["startTime"] = CommonHandler.DateTimeTolong(startTime).ToString();
            sqlParam["endTime"] = CommonHandler.DateTimeTolong(endTime).ToString(); ;

            var tb = SQLManagement.SendWithReceipt(sql,sqlParam,30000);
            foreach (DataRow row in tb.Rows)
            {
                NewAccessCmdReportInfo reportInfo = new NewAccessCmdReportInfo();
                // Devices are resolved through getDevice, so each distinct device is read once per
                // ReportManagement instance.
                var device = getDevice(row);
                fillCommonInfo(reportInfo, device);

                NewAccess.Model.NewAccessCmd cmdInfo = new NewAccess.Model.NewAccessCmd();
                cmdInfo.fillData(row);
                reportInfo.cmdInfo = cmdInfo;
                reportInfo.eventTime = cmdInfo.cmdTime.ToString();
                tmpList.Add(reportInfo);
            }

            // Always sorted by deviceId, and the stable sort keeps newest-first order within each
            // device.
            cmdList.AddRange(tmpList.OrderBy(s => s.deviceId));

        }

        /// <summary>
        /// Lists command history from cht for whole days between start and end, widened as in
        /// getNewAccessCmdReportList. A cmdType whose int value is -1 matches every command type
        /// through the (-1={0} or CT={0}) test.
        /// </summary>
        public void getCmdReportList(List<object> cmdList, DateTime start, DateTime end, Device.Device controller, Cmd.CmdType cmdType)
        {
            DateTime startTime = start.Date;
            DateTime endTime = end.Date.AddDays(1).AddMilliseconds(-1);
            cmdList.Clear();
            List<CmdReportInfo> tmpList = new List<CmdReportInfo>();

            string sql = "select * from cht join device on device.di=cht.di  where CHT.eTM between :startTime and :endTime and (-1={0}  or CHT.CT={0}) ";
            if (controller != null)
            {
                // With a controller, one Format call fills both placeholders: {0} with the type
                // and {1} with the sid. Without a controller, only {0} is present.
                sql += " and CHT.di ={1}";
                sql += "order by etm desc";
                sql = string.Format(sql,(int)cmdType,controller.sid);
            }
            else
            {
                sql += "order by etm desc";
                sql = string.Format(sql, (int)cmdType);
            }

            Dictionary<string, string> sqlParam = new Dictionary<string, string>();
            sqlParam["startTime"] = CommonHandler.DateTimeTolong(startTime).ToString();
            sqlParam["endTime"] = CommonHandler.DateTimeTolong(endTime).ToString(); ;

            var tb = SQLManagement.SendWithReceipt(sql, sqlParam,30000);
            foreach (DataRow row in tb.Rows)
            {
                CmdReportInfo reportInfo = new CmdReportInfo();
                var device = getDevice(row);
                fillCommonInfo(reportInfo, device);

                CmdInfo cmdInfo = new CmdInfo();
                // Each command carries the row's own device when no controller was chosen. With a
                // controller, the query already limited rows to it, so the passed object is used.
                if (controller==null)
                {
                    cmdInfo.device = device;
                }
                else
                cmdInfo.device = controller;

                cmdInfo.fillData(row);
                reportInfo.cmdInfo = cmdInfo;
                reportInfo.eventTime = cmdInfo.cmdTime.ToString();
                tmpList.Add(reportInfo);
            }


            cmdList.AddRange(tmpList.OrderBy(s => s.deviceId));
        }

        /// <summary>
        /// Always adds exactly one EventStatistic, with searchHourCount set to 24 and device id and
        /// name left null when no controller is given. Only a DeviceType.CabinController has its
        /// tables read, oldest first. Times for et 16 go to vacantTimeList, times for et 17 go to
        /// inUsingTimeList, and all three selected codes, 112 included, go to eventList. Rows whose
        /// time resolves to DateTime.MinValue are dropped. Tables are appended in list order, so
        /// the lists are chronological only within each table.
        /// </summary>
        public void getEventStatistics(List<object> statList, List<string> tables, Device.Device controller)
        {
            statList.Clear();

            EventStatistic stat = new EventStatistic();
            stat.deviceId=controller?.deviceId;
            stat.deviceName = controller?.deviceName;
            stat.searchHourCount = 24;

            if (controller!=null&&controller.deviceType==DeviceType.CabinController)
            {
                foreach (var tableName in tables)
                {
                    string table = quoteTableName(tableName);
                    string sql = $"select ETM,et from {table} where (et=112 or et =16 or et=17) and di={controller.sid} order by etm asc ";
                    var tb = SQLManagement.SendWithReceipt(sql,30000);
                    foreach (DataRow row in tb.Rows)
                    {
                        var code= int.Parse(row["et"].ToString());
                        DateTime dt=doEvent.fillEventTime(row);
                        if (dt!=DateTime.MinValue)
                        {
                            if (code==16)
                            {
                                stat.vacantTimeList.Add(dt);
                            }

                            if (code==17)
                            {
                                stat.inUsingTimeList.Add(dt);
                            }
                            stat.eventList.Add(new StatisticEventInfo(code,dt));
                        }
                    }
                }
            }

            statList.Add(stat);
        }

        /// <summary>
        /// Card-holder report for new-access events, limited to the listed event types; the card
        /// cache is rebuilt first. Each table is queried with left joins, so rows with no matching
        /// device, definition or employee still appear. The search text is always a bound
        /// parameter. ByEmployeeId compares NUM exactly and uses an empty string for null, while
        /// company, department and name searches wrap the text as %text% for LIKE. A controller
        /// limits rows to its sid, and every query returns rows newest first by etm.
        /// </summary>
        public void getNewAccessCardHolderReportList(List<object> reportList, List<string> tables, Device.Device controller, string searchText, ReportSearchType searchType, Dictionary<string, string> selectWhere = null)
        {
            reportList.Clear();
            List<CardHolderReportInfo> tmpList = new List<CardHolderReportInfo>();

            loadOnceEmployeeInfo();

            foreach (var tableName in tables)
            {
                string table = quoteTableName(tableName);
                string sql = "";
                Dictionary<string, string> sqlParam = new Dictionary<string, string>();
                switch (searchType)
                {
                    case ReportSearchType.ALL:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,TUNNELINDEX,ed.eD,ed.ek  from {table} left join device on device.di={table}.di left join ed on {table}.et=ed.et left join employee on {table}.emwi=employee.wi where ({table}.et in(0xa101,0xa102,0xa103,0xa104,0xa105,0xa106,0xa180,0xa181,0xa182))  ";
                        break;
                    case ReportSearchType.ByEmployeeId:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,TUNNELINDEX,ed.eD,ed.ek  from {table} left join device on device.di={table}.di left join ed on {table}.et=ed.et left join employee on {table}.emwi=employee.wi where NUM=:searchText and ({table}.et in(0xa101,0xa102,0xa103,0xa104,0xa105,0xa106,0xa180,0xa181,0xa182))  ";
                        sqlParam["searchText"] = searchText ?? string.Empty;
                        break;
                    case ReportSearchType.ByCompany:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,TUNNELINDEX,ed.eD,ed.ek  from {table} left join device on device.di={table}.di  left join ed on {table}.et=ed.et left join employee on {table}.emwi=employee.wi where({table}.et in(0xa101,0xa102,0xa103,0xa104,0xa105,0xa106,0xa180,0xa181,0xa182))  and cp like :searchText  ";
                        sqlParam["searchText"] = $"%{searchText}%";
                        break;
                    case ReportSearchType.ByDepartment:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,TUNNELINDEX,ed.eD,ed.ek  from {table} left join device on device.di={table}.di  left join ed on {table}.et=ed.et left join employee on {table}.emwi=employee.wi where ({table}.et in(0xa101,0xa102,0xa103,0xa104,0xa105,0xa106,0xa180,0xa181,0xa182))  and dpt like :searchText  ";
                        sqlParam["searchText"] = $"%{searchText}%";
                        break;
                    case ReportSearchType.ByName:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,TUNNELINDEX,ed.eD,ed.ek  from {table} left join device on device.di={table}.di  left join ed on {table}.et=ed.et left join employee on {table}.emwi=employee.wi where ({table}.et in(0xa101,0xa102,0xa103,0xa104,0xa105,0xa106,0xa180,0xa181,0xa182))  and nm like :searchText ";
                        sqlParam["searchText"] = $"%{searchText}%";
                        break;
                  

                }
               

                if (searchType == ReportSearchType.ALL)
                {
                    if (controller != null)
                        sql = $" {sql} and {table}.di={controller.sid} order by etm desc";
                    else
                        sql = $" {sql} order by etm desc";
                }
                else
                {
                    if (controller != null)
                        sql = $" {sql} AND {table}.di={controller.sid} order by etm desc";
                    else
                        sql = $" {sql} order by etm desc";
                }


                var tb = SQLManagement.SendWithReceipt(sql,sqlParam,30000); //获得已经解析过的表

                foreach (DataRow row in tb.Rows)
                {
                    CardHolderReportInfo reportInfo = new CardHolderReportInfo();

                    var device = getDevice(row);
                    if (device != null)
                        fillCommonInfo(reportInfo, device);
                    // fillEventInfo does nothing when device is null, and fillCommonInfo is
                    // skipped above, so such rows keep only what reportInfo.fillData reads from
                    // the row.
                    fillEventInfo(reportInfo, device, row);
                    reportInfo.fillData(row);

                    // getDevice returns null for rows with an empty di, so the device is checked
                    // first.
                    if (device != null && device.deviceType ==DeviceType.NewAccessSystem)
                    {
                        // 验证是否要将通道索引映射出门名。
                        if (reportInfo.eventInfo.tunnelIndex >= 2 && reportInfo.eventInfo.tunnelIndex <= 9)
                        {
                            // Unlike getEventReportList, there is no event ID range check here: a
                            // tunnel index of 2 to 9 alone selects the TunnelType name.
                            TunnelType value = (TunnelType)reportInfo.eventInfo.tunnelIndex;
                            reportInfo.doorName = value.GetName();
                        }

                        if (string.IsNullOrWhiteSpace(reportInfo.doorName))
                        {
                            doorNumToDoorNameMapping(reportInfo, row);
                        }
                    }

                    tmpList.Add(reportInfo);
                }

            }

            // Same grouping rule as the event report: a stable sort by deviceId only when more
            // than one table was read.
            if (tables.Count>1)
            {
                reportList.AddRange(tmpList.OrderBy(s => s.deviceId));
            }
               
            else
                reportList.AddRange(tmpList);
        }

        /// <summary>
        /// Card-holder report for events with et from 0 to 32768. All joins are inner, so a row
        /// appears only when its device, event definition, ids entry and employee all exist. ids.id
        /// is compared with ec masked by BIN_AND(ec, 0x80FFFFFFFF), and every query also requires
        /// EC&gt;0. The search modes bind the text as in getNewAccessCardHolderReportList, and rows
        /// come back newest first by etm.
        /// </summary>
        public void getCardHolderReportList(List<object> reportList, List<string> tables,Device.Device controller, string searchText, ReportSearchType searchType)
        {
            reportList.Clear();
            List<CardHolderReportInfo> tmpList = new List<CardHolderReportInfo>();

            loadOnceEmployeeInfo();

            foreach (var tableName in tables)
            {
                string table = quoteTableName(tableName);
                string sql = "";
                Dictionary<string, string> sqlParam = new Dictionary<string, string>();
                switch (searchType)
                {
                    case ReportSearchType.ALL:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,ed.eD,ed.ek  from {table} join device on device.di={table}.di join ed on {table}.et=ed.et  join ids  on ids.id =BIN_AND({table}.ec, 0x80FFFFFFFF)  join employee on ids.wi=employee.wi where ({table}.et between 0 and 32768)  ";
                        break;
                    case ReportSearchType.ByEmployeeId:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,ed.eD,ed.ek  from {table} join device on device.di={table}.di join ed on {table}.et=ed.et  join ids  on ids.id =BIN_AND({table}.ec, 0x80FFFFFFFF)  join employee on ids.wi=employee.wi where NUM=:searchText and ({table}.et between 0 and 32768)  ";
                        sqlParam["searchText"] = searchText ?? string.Empty;
                        break;
                    case ReportSearchType.ByCompany:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,ed.eD,ed.ek  from {table} join device on device.di={table}.di  join ed on {table}.et=ed.et  join ids  on ids.id =BIN_AND({table}.ec, 0x80FFFFFFFF)  join employee on ids.wi=employee.wi where({table}.et between 0 and 32768)  and cp like :searchText  ";
                        sqlParam["searchText"] = $"%{searchText}%";
                        break;
                    case ReportSearchType.ByDepartment:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,ed.eD,ed.ek  from {table} join device on device.di={table}.di  join ed on {table}.et=ed.et  join ids  on ids.id =BIN_AND({table}.ec, 0x80FFFFFFFF)  join employee on ids.wi=employee.wi where ({table}.et between 0 and 32768)  and dpt like :searchText  ";
                        sqlParam["searchText"] = $"%{searchText}%";
                        break;
                    case ReportSearchType.ByName:
                        sql =
                            $"SELECT ed.ee ,employee.DPT,employee.CP,employee.NM,employee.NUM,ED.ET, device.*,ETM ,ER,SA,SB,SC,SD,SR,EI,EO,EP,EC,ed.eD,ed.ek  from {table} join device on device.di={table}.di  join ed on {table}.et=ed.et  join ids  on ids.id =BIN_AND({table}.ec, 0x80FFFFFFFF)  join employee on ids.wi=employee.wi where ({table}.et between 0 and 32768)  and nm like :searchText ";
                        sqlParam["searchText"] = $"%{searchText}%";
                        break;
                }


                if (searchType == ReportSearchType.ALL)
                {
                    if (controller != null)
                        sql = $" {sql} and {table}.di={controller.sid} AND EC>0 order by etm desc";
                    else
                        sql = $" {sql}  and   EC>0 order by etm desc";
                }
                else
                {
                    if (controller != null)
                        sql = $" {sql} AND {table}.di={controller.sid} AND EC>0 order by etm desc";
                    else
                        sql = $" {sql}  AND EC>0 order by etm desc";
                }


                var tb = SQLManagement.SendWithReceipt(sql,sqlParam,30000); //获得已经解析过的表

                foreach (DataRow row in tb.Rows)
                {
                    CardHolderReportInfo reportInfo = new CardHolderReportInfo();

                    // Each row is filled in the same order as the new-access report, but without
                    // door-name mapping.
                    var device = getDevice(row);
                    fillCommonInfo(reportInfo, device);
                    fillEventInfo(reportInfo,device, row);
                    reportInfo.fillData(row);

                    tmpList.Add(reportInfo);
                }

            }

            if (tables.Count > 1)
            {
                reportList.AddRange(tmpList.OrderBy(s => s.deviceId));
            }
            else
                reportList.AddRange(tmpList);
        }

        /// <summary>
        /// Lists events with no device (di is null) from each table, giving the definition text and
        /// the time from fillEventTime. Rows are added straight to reportList in query order, with
        /// no sorting and no device or employee lookup.
        /// </summary>
        public void getSystemEventReportList(List<object> reportList,List<string> tables)
        {
            reportList.Clear();

            foreach (var tableName in tables)
            {
                string table = quoteTableName(tableName);
                string sql = $"SELECT ed.ed,TIMEINT2STR(ETM) AS TM  from {table} join ed on {table}.et=ed.et where di is null";
                var tb = SQLManagement.SendWithReceipt(sql,30000);

                foreach (DataRow row in tb.Rows)
                {
                    SystemReportInfo reportInfo = new SystemReportInfo();


                    reportInfo.eventName = row["ed"].ToString();
                    reportInfo.eventTime = doEvent.fillEventTime(row).ToString();
                  
                    reportList.Add(reportInfo);
                }
            }
        }

        /// <summary>
        /// Reads exception records from the comma-separated table names in
        /// selectWhere['exTableNameListStr'], and adds nothing when that key is missing or blank;
        /// selectWhere itself must not be null. quoteTableName trims and quotes each name, so
        /// 'ex_a, ex_b' queries "EX_A" and "EX_B". A non-blank devId is bound as a parameter
        /// against EX_DEV_SID. Each table's rows come newest first by EX_EMT, and tables are
        /// concatenated in list order with no global sort.
        /// </summary>
        public void ExceptionRecord(List<object> exceptionRecordList, Dictionary<string, string> selectWhere,Device.Device controller)
        {
            exceptionRecordList.Clear();
            List<ExceptionRecordInfo> tmpList=new List<ExceptionRecordInfo>();

            if (selectWhere.ContainsKey("exTableNameListStr") && !string.IsNullOrWhiteSpace(selectWhere["exTableNameListStr"]))
            {
                var exTableNameStrList = selectWhere["exTableNameListStr"];
                foreach (var tableName in exTableNameStrList.Split(','))
                {
                    // The left join keeps records whose device is not found.
                    string sql = $"SELECT a.*,b.DNM FROM {quoteTableName(tableName)} a left join DEVICE b on a.EX_DEV_SID = b.DID ";
                    Dictionary<string, string> sqlParam = new Dictionary<string, string>();
                    if (selectWhere.ContainsKey("devId")&& !string.IsNullOrWhiteSpace(selectWhere["devId"]))
                    {
                        sql += " where a.EX_DEV_SID=:devId";
                        sqlParam["devId"] = selectWhere["devId"];
                    }
                    sql += " order by a.EX_EMT desc";
                    var tb = SQLManagement.SendWithReceipt(sql,sqlParam,30000);

                    foreach (DataRow row in tb.Rows)
                    {
                        ExceptionRecordInfo exceptionRecordInfo=new ExceptionRecordInfo();
                        exceptionRecordInfo.fillData(row);

                        // A positive exTunnelIndex is cast to TunnelType and its name becomes the
                        // door name; 0 or less leaves doorName unset.
                        if (exceptionRecordInfo.exTunnelIndex>0)
                        {
                            TunnelType value = (TunnelType)exceptionRecordInfo.exTunnelIndex;
                            exceptionRecordInfo.doorName = value.GetName();
                        }
                        tmpList.Add(exceptionRecordInfo);
                    }
                }

                // exceptionRecordList stays empty when no table returned rows.
                if (tmpList.Count>0)
                {
                    exceptionRecordList.AddRange(tmpList);
                }
            }
        }

        #endregion

    }
}
