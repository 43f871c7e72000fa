/*
 * Base class for region tree menu items. setEnable records the clicked node, then gates the item
 * on the user's privilege for its Name. Only if that passes does the subclass refine Enable in
 * doSetEnable.
 */
using TorriMex.Common.Menu;
using TorriMex.Module.Controller.ViewModels;

namespace TorriMex.Module.MainFrame.ViewModels
{
    public abstract class TreeViewContentMenuBase : MenuItemBase
    {
        public TreeViewContentMenuBase()
        {
            _icon = "/TorriMex.Common;Component/Resources/images/add.png";
        }
        /// <summary>
        /// 当前结点
        /// </summary>
        protected TreeViewModel CurrentNode { get; set; }
        /// <summary>
        /// 根据参数设置菜单状态
        /// </summary>
        /// <param name="obj"></param>
        public sealed override void setEnable(params object[] obj)
        {
            // Any other argument shape leaves CurrentNode and Enable unchanged.
            if (obj.Length == 1 && obj[0] is TreeViewModel)
            {
                this.CurrentNode = obj[0] as TreeViewModel;
                this.Enable = ButtonEnableManagement.Instance.RegionTreeMenuItemHavePri(Name);
                if(this.Enable)
                    doSetEnable();
            }
        }
        /// <summary>
        /// 根据参数设置菜单状态
        /// </summary>
        protected virtual void doSetEnable(  )
        {
        }
        /// <summary>
        /// Reads through CurrentNode, so setEnable must first have run with a tree node.
        /// </summary>
        protected object data { get { return CurrentNode.data; } }
    }
}
