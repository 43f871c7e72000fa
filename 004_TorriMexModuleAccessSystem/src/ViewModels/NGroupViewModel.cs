/*
 * Binds the any-combination dialog to WindowNames.NCardGroup and adds no members beyond its base.
 */
using TorriMex.Common;
using TorriMex.ServiceOperation.AccessSystem;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    /// <summary>
    /// 任意组合开门窗口
    /// </summary>
    public class NGroupViewModel : ChildWindowViewModelBase
    {
        public NGroupViewModel(IDType bFinger)
            : base(WindowNames.NCardGroup)
        {
        }
    }
}
