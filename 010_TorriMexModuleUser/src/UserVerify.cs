/*
 * Decides whether the logged-in user may run a local or a centrally verified operation. It uses
 * the privilege row for EnvironmentInfo.userPri and, when that row asks for it, shows a modal
 * password or fingerprint dialog. Callers share one Instance, which keeps no state of its own and
 * reads the row again on each check.
 */
using TorriMex.Basic;
using TorriMex.Module.User.ViewModels;
using TorriMex.ServiceOperation.User;

namespace TorriMex.Module.User
{
    /// <summary>
    /// Gate for remote operations, read from the privilege row of the logged-in user's level.
    /// </summary>
    public class UserVerify
    {
        public static readonly UserVerify Instance = new UserVerify();

        /// <summary>
        /// Looked up again on every access. A row must exist for the current level, because every
        /// caller dereferences the result directly.
        /// </summary>
        private UserPriModel currentPri
        {
            get
            {
                return UserManagement.Instance.getAllPriMode().Find(p => p.pri == (UserPrivilege)EnvironmentInfo.userPri);
            }
        }

        public bool Visible
        {
            get { return currentPri.priType != PriType.Invisible; }
        }

        public bool canCenterVerify
        {
            get { return canCenter(currentPri); }
        }

        public bool havePri()
        {
            return check(currentPri.priType);
        }

        public bool haveCeneterPri()
        {
            // Read once so that both tests below see the same row.
            var pri = currentPri;
            return canCenter(pri) && check(pri.centerPri);
        }

        private bool canCenter(UserPriModel pri)
        {
            return pri.centerPri != PriType.Invisible && pri.InTime();
        }

        /// <summary>
        /// Any type not listed here, such as Invisible, denies without showing a dialog.
        /// </summary>
        private bool check(PriType type)
        {
            switch (type)
            {
                case PriType.NoneControl:
                    return true;
                case PriType.RequestPwd:
                    return verifyPassword();
                case PriType.RequestFinger:
                    return verifyFinger();
            }
            return false;
        }

        private bool verifyPassword()
        {
            var vm = new VerifyPasswordViewModel();
            vm.ShowDialog();
            return vm.OK;
        }

        private bool verifyFinger()
        {
            var vm = new VerifyFingerViewMode();
            vm.ShowDialog();
            return vm.OK;
        }
    }
}
