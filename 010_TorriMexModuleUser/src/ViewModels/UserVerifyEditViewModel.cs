/*
 * Edits one privilege row, the same UserPriModel object the caller passes in, and saves it with
 * update(). MakeChange is set only when the update succeeds, and
 * UserVerifyManagementViewModel.doSaveItem returns that flag.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.User;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Module.User.ViewModels
{
    public class UserVerifyEditViewModel : ChildWindowViewModelBase
    {
        private DelegateCommand _saveCommand;

        public UserVerifyEditViewModel(UserPriModel current)
            : base(WindowNames.UserVerifyEdit)
        {
            CurrentPri = current;
        }

        public UserPriModel CurrentPri { get; private set; }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(doSave);
                return _saveCommand;
            }
        }

        private void doSave()
        {
            // On failure the dialog stays open, so the values can be saved again.
            if (!CurrentPri.update())
            {
                UserMessageBox.Error("保存失败", "错误");
                return;
            }
            MakeChange = true;
            Close();
        }
    }
}
