/*
 * Shows the privilege table of a single ID by reusing the combination privilege table with its own
 * window name and ID type, changing only how a new privilege is added.
 */
using TorriMex.ServiceOperation.AccessSystem;
using Unity.Resolution;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 单个标识（卡号、IC卡或指纹）的权限表，同三合一权限表。
    /// </summary>
    public class PrivilegeViewModel : ComboPrivilegeViewModel
    {
        public PrivilegeViewModel(Employee currentEmployee, IDType type)
            : base(currentEmployee, WindowNames.PrivilegeView, type)
        {
        }

        /// <summary>
        /// 单个标识的新权限不带组合方式。
        /// </summary>
        public override bool doAddItem()
        {
            // The edit dialog treats a privilege with no controller as new and asks the user to
            // pick one.
            return doShowDialog<ComboPrivilegeEditViewModel>(new ParameterOverride("currentEmployee", CEmployee),
                new ParameterOverride("currentPrivilege", new PrivilegeInfo())).MakeChange;
        }
    }
}
