/*
 * Sends three fixed Firebird statements through SQLManagement with a 30-second timeout, so a
 * timeout throws SysaniaException to the caller.
 */
using System.Linq;

namespace TorriMex.Basic
{
    public class SqlSepcialOperation
    {
        static string cmd = "";
        public static bool startMonitor()
        {
            // GEN_ID(EVT$CNT,0) reads the generator without advancing it; the row updated is the
            // one whose UI equals CURRENT_USER minus its first character.
            cmd = string.Format("Update USR SET VI=GEN_ID(EVT$CNT,0) WHERE UI=SUBSTRING(CURRENT_USER FROM 2)");
            return SQLManagement.SendWithNoReceipt(cmd, 1000 * 30);
        }

        public static bool stopMonitor()
        {
            cmd = string.Format("Update USR SET VI=NULL WHERE UI=SUBSTRING(CURRENT_USER FROM 2)");
            return SQLManagement.SendWithNoReceipt(cmd, 1000 * 30);
        }

        public static string getAuthorization()
        {
            cmd = string.Format("SELECT authorization from  serverinfo");
            var data = SQLManagement.SendWithReceipt(cmd, 1000 * 30);
            if (data != null && data.Rows.Count > 0)
                return data.Rows[0]["authorization"].ToString();
            else
                return "";
        }

    }

}
