/*
 * Base for the nodes of the region tree. It holds the bindable display state (expansion,
 * selection, icons, tooltip, search visibility), each raising change notification, plus the parent
 * and children links. The context menu is built on first read of MenuItems through the virtual
 * initMenuItem, and the opening command lets each item set its enabled state for this node. Search
 * is two-part: doSearch only ever makes nodes visible, so a filter needs the subtree hidden first
 * with updateAndChildRen.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using TorriMex.Common;
using TorriMex.Common.Menu;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Node of the region tree: caption, icons, children and the context menu, built on first use.
    /// </summary>
    public abstract class TreeViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by subclasses: Icon has no setter and raises no change notification.
        /// </summary>
        protected string _icon;
        /// <summary>
        /// Image and status icons start hidden until a subclass or caller shows them.
        /// </summary>
        protected Visibility _imageVisible = Visibility.Collapsed;
        protected Visibility _statusVisible = Visibility.Collapsed;
        protected string _toolTip;
        private string _statusIcon;
        private bool _isExpanded;
        private bool _isSelected;
        private Visibility _visibility = Visibility.Visible;
        private ObservableCollection<MenuItemBase> _menuItems;
        private DelegateCommand _contextMenuOpeningCommand;

        protected TreeViewModel()
        {
            Children = new ObservableCollection<TreeViewModel>();
        }

        public abstract string Name { get; }

        /// <summary>
        /// Selection handlers read this, e.g. the data inquiry casts it to Device; the base returns
        /// null.
        /// </summary>
        public virtual object data
        {
            get { return null; }
        }

        /// <summary>
        /// Null at a root, where doSearch's upward walk stops; the constructor does not set it.
        /// </summary>
        public TreeViewModel Parent { get; set; }

        public ObservableCollection<TreeViewModel> Children { get; private set; }

        public ObservableCollection<MenuItemBase> MenuItems
        {
            get
            {
                if (_menuItems == null)
                {
                    // Assigned before initMenuItem runs, because initMenuItem adds through
                    // MenuItems; with the field still null the getter would re-enter and recurse
                    // without end.
                    _menuItems = new ObservableCollection<MenuItemBase>();
                    initMenuItem();
                }
                return _menuItems;
            }
        }

        /// <summary>
        /// Every node's menu offers 新增区域组; the nodes add their own items after it.
        /// </summary>
        protected virtual void initMenuItem()
        {
            this.MenuItems.Add(new AddRootRegion());
        }

        /// <summary>
        /// Lets every item of the context menu set its state for this node before the menu opens.
        /// </summary>
        public DelegateCommand ContextMenuOpeningCommand
        {
            get
            {
                if (_contextMenuOpeningCommand == null)
                    _contextMenuOpeningCommand = new DelegateCommand(() =>
                    {
                        // Reading MenuItems here builds the menu if it has not been built yet.
                        foreach (MenuItemBase item in MenuItems)
                            item.setEnable(this);
                    });
                return _contextMenuOpeningCommand;
            }
        }

        public virtual bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public string Icon
        {
            get { return _icon; }
        }

        public Visibility ImageVisible
        {
            get { return _imageVisible; }
            set
            {
                _imageVisible = value;
                RaisePropertyChanged("ImageVisible");
            }
        }

        public string StatusIcon
        {
            get { return _statusIcon; }
            set
            {
                _statusIcon = value;
                RaisePropertyChanged("StatusIcon");
            }
        }

        public Visibility StatusVisible
        {
            get { return _statusVisible; }
            set
            {
                _statusVisible = value;
                RaisePropertyChanged("StatusVisible");
            }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value;
                RaisePropertyChanged("ToolTip");
            }
        }

        /// <summary>
        /// Shown or hidden by the tree search.
        /// </summary>
        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                RaisePropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// Name is abstract and has no setter, so after the underlying name changes this is what
        /// makes a bound caption re-read it.
        /// </summary>
        public void refreshName()
        {
            RaisePropertyChanged("Name");
        }

        /// <summary>
        /// Recurses through every descendant, setting each one to the same value.
        /// </summary>
        public void updateAndChildRen(Visibility visibility)
        {
            Visibility = visibility;
            foreach (TreeViewModel child in Children)
                child.updateAndChildRen(visibility);
        }

        /// <summary>
        /// Shows every node whose name contains the text, together with the nodes above it.
        /// </summary>
        public void doSearch(string text)
        {
            // string.Contains is ordinal and case-sensitive; empty text matches every node, and
            // null text throws ArgumentNullException.
            if (Name.Contains(text))
            {
                // Walks up to the root: a match two levels below the root shows itself, its parent
                // and the root.
                for (TreeViewModel node = this; node != null; node = node.Parent)
                    node.Visibility = Visibility.Visible;
            }
            // Continues below a match too, so every matching node in the subtree is found.
            foreach (TreeViewModel child in Children)
                child.doSearch(text);
        }
    }
}
