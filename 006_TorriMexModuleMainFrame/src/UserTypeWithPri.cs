/*
 * Serializable pair of flags for one menu item in ButtonEnableManagement's table.
 */
namespace TorriMex.Module.MainFrame
{
    [System.Serializable]
    public class UserTypeWithPri
    {
        public bool User { get; set; }
        public bool SeniorUser { get; set; }
    }
}
