/*
 * Keeps the user given by the opener, exposed read-only as CurrentUser; it has no commands or
 * checks.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.User;

namespace TorriMex.Module.User.ViewModels
{
    public class UserRelatedEquipmentViewModel : ChildWindowViewModelBase
    {
        public UserRelatedEquipmentViewModel(UserInfo user, bool mutilSelect)
            : base(WindowNames.UserRelatedEquipment)
        {
            CurrentUser = user;
        }

        public UserInfo CurrentUser { get; private set; }
    }
}
