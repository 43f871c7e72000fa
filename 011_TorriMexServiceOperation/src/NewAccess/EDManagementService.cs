/*
 * Loads the event definitions (columns ET, EK, ED, EE of table ED) into a list shared through one
 * process-wide instance. eventDefineList stays null until init has run.
 */
using TorriMex.Basic;
using DalsaVo.Text;
using TorriMex.ServiceOperation.NewAccess.Model;
using System.Collections.Generic;
using DalsaVo;

namespace TorriMex.ServiceOperation.NewAccess
{
    /// <summary>
    /// 报警当前状态/事件状态
    /// </summary>
    public class EDManagementService
    {
        private EDManagementService()
        {
        }
        public static readonly EDManagementService Instance = new EDManagementService();
        public List<EventDefineInfo> eventDefineList = null;

        public void init()
        {
            eventDefineList = list();
        }

        /// <summary>
        /// Queries the database on every call and returns a new list. Unlike init, it leaves
        /// eventDefineList untouched.
        /// </summary>
        public List<EventDefineInfo> list()
        {
            var dt = SQLManagement.SendWithReceipt(
                 $"SELECT ET, EK, ED, EE FROM ED ");
            return dt.list<EventDefineInfo>();

        }

    }
}
