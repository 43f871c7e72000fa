/*
 * Edits the privilege level of a user passed in by the caller and reports whether it was saved.
 * The constructor stores the given UserInfo object itself, so the save command updates that same
 * object through updateUserLevel. MakeChange is set and the window closed only when that call
 * returns true.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.User.ViewModels
{
    public class UserEditViewModel : ChildWindowViewModelBase
    {
        private DelegateCommand _userEditCommand;
        private UserManagement doUser=UserManagement.Instance;
        private UserInfo _newUser = new UserInfo();

        /// <summary>
        /// The parameter name current must match the ParameterOverride name that callers use to
        /// resolve this view model.
        /// </summary>
        public UserEditViewModel(UserInfo current)
            : base(WindowNames.UserEdit)
        {
            CurrentUser = current;
        }

        public UserInfo CurrentUser
        {
            get { return _newUser; }
            set
            {
                _newUser = value;
                RaisePropertyChanged("CurrentUser");
            }
        }

        public DelegateCommand SaveUserCommand
        {
            get
            {
                if (_userEditCommand == null)
                {
                    _userEditCommand = new DelegateCommand(editUser);
                }
                return _userEditCommand;
            }
        }
        private void editUser()
        {
            if (CurrentUser.updateUserLevel())
            {
                MakeChange = true;
                Close();
            }
        }
    }
}
