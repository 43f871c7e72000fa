/*
 * Builds a DataGrid bound to this object's DataList and SelectedIndex, and keeps every row in
 * _dataList while DataList holds only the rows of the current page. On loading, doInitDataGrid
 * runs once and then doStartRefresh. The add, edit, delete and batch-delete commands call the
 * matching virtual, and a refresh starts only when that call returns true. doRefresh and showPage
 * both lock _dataList, so a subclass should fill it inside doRefresh, and any other code that
 * reads it should take the same lock. showPage rebuilds the page and raises PageCount, CurrentPage
 * and DataList, which the grid picks up through its binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Microsoft.Practices.Prism.Commands;

namespace TorriMex.Common.CustomControl
{
    /// <summary>
    /// List window: subclasses add the columns of MainGrid in doInitDataGrid and fill _dataList in
    /// doRefresh; the list is refreshed off the UI thread and shown ItemsCountPerPage rows a page.
    /// </summary>
    public class DataGridWindowViewModelBase : ChildWindowViewModelBase
    {
        /// <summary>
        /// Holds every row, and is also the object that refresh and paging lock on, so it must be
        /// filled in place and never reassigned; a new list would let the two threads lock
        /// different objects.
        /// </summary>
        protected List<object> _dataList = new List<object>();
        /// <summary>
        /// Ids as strings; this class only reads them, through getCurrentDataGridPitchsWithInt.
        /// </summary>
        protected List<string> currentDataGridPitchs = new List<string>();
        /// <summary>
        /// Replaced whole by showPage, never changed in place, so the DataList change notification
        /// is the only thing that updates the grid.
        /// </summary>
        private IList _pageList = new List<object>();
        /// <summary>
        /// A value of 0 or less puts all rows on one page (see showPage).
        /// </summary>
        private int _itemsCountPerPage = 20;
        private int _currentPage = 1;
        private int _pageCount = 1;
        /// <summary>
        /// -1 means no row is selected, the same value Selector uses.
        /// </summary>
        private int _selectedIndex = -1;
        private bool _showWaitting;
        private bool _addButtonVisibility = true;
        private bool _editButtonVisibility = true;
        private bool _deleteButtonVisibility = true;
        private bool _refreshButtonVisibility = true;
        private DelegateCommand _addCommand;
        private DelegateCommand _editCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _batchDeleteCommand;
        private DelegateCommand _refreshCommand;

        public DataGridWindowViewModelBase(string windowName)
            : base(windowName)
        {
            // Without AutoGenerateColumns the grid shows only the columns doInitDataGrid adds, and
            // CanUserAddRows false hides the empty new-item row.
            MainGrid = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false };
            // Source = this binds straight to this object, whatever the grid's DataContext is.
            MainGrid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("DataList") { Source = this });
            // TwoWay, so a click in the grid comes back through the SelectedIndex setter and
            // reaches selectedIndexChanged.
            MainGrid.SetBinding(Selector.SelectedIndexProperty, new Binding("SelectedIndex") { Source = this, Mode = BindingMode.TwoWay });
        }

        public DataGrid MainGrid { get; private set; }

        public virtual string DataGridTittle
        {
            get { return null; }
        }

        public IList DataList
        {
            get { return _pageList; }
        }

        /// <summary>
        /// An index into the current page, not into _dataList.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Notifies and calls selectedIndexChanged on every set, even when the value is
                // unchanged.
                _selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
                selectedIndexChanged();
            }
        }

        public int ItemsCountPerPage
        {
            get { return _itemsCountPerPage; }
            // Does not re-page by itself; the new size applies at the next showPage, through
            // CurrentPage or a refresh.
            set { _itemsCountPerPage = value; }
        }

        /// <summary>
        /// 1-based; setting it shows that page.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                // Out-of-range values are clamped in showPage: 0 becomes 1, and 9 with 3 pages
                // becomes 3.
                _currentPage = value;
                showPage();
            }
        }

        public int PageCount
        {
            get { return _pageCount; }
        }

        public bool ShowWaitting
        {
            get { return _showWaitting; }
            set
            {
                _showWaitting = value;
                RaisePropertyChanged("ShowWaitting");
            }
        }

        public bool AddButtonVisibility
        {
            get { return _addButtonVisibility; }
            set
            {
                _addButtonVisibility = value;
                RaisePropertyChanged("AddButtonVisibility");
            }
        }

        public bool EditButtonVisibility
        {
            get { return _editButtonVisibility; }
            set
            {
                _editButtonVisibility = value;
                RaisePropertyChanged("EditButtonVisibility");
            }
        }

        public bool DeleteButtonVisibility
        {
            get { return _deleteButtonVisibility; }
            set
            {
                _deleteButtonVisibility = value;
                RaisePropertyChanged("DeleteButtonVisibility");
            }
        }

        public bool RefreshButtonVisibility
        {
            get { return _refreshButtonVisibility; }
            set
            {
                _refreshButtonVisibility = value;
                RaisePropertyChanged("RefreshButtonVisibility");
            }
        }

        public DelegateCommand AddCommand
        {
            get
            {
                // Built on first read and reused, so every binding gets the same command.
                if (_addCommand == null)
                    _addCommand = new DelegateCommand(() => refreshIf(doAddItem()));
                return _addCommand;
            }
        }

        public DelegateCommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                    _editCommand = new DelegateCommand(() => refreshIf(doSaveItem()));
                return _editCommand;
            }
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new DelegateCommand(() => refreshIf(doDeleteItem()));
                return _deleteCommand;
            }
        }

        public DelegateCommand BatchDeleteCommand
        {
            get
            {
                if (_batchDeleteCommand == null)
                    _batchDeleteCommand = new DelegateCommand(() => refreshIf(doBatchDeleteItem()));
                return _batchDeleteCommand;
            }
        }

        public DelegateCommand RefreshCommand
        {
            get
            {
                if (_refreshCommand == null)
                    _refreshCommand = new DelegateCommand(doStartRefresh);
                return _refreshCommand;
            }
        }

        /// <summary>
        /// Called once, before the first refresh.
        /// </summary>
        public virtual void doInitDataGrid()
        {
        }

        public virtual void doRefresh()
        {
        }

        /// <summary>
        /// These return true when the list changed, which starts a refresh.
        /// </summary>
        public virtual bool doAddItem()
        {
            return false;
        }

        public virtual bool doSaveItem()
        {
            return false;
        }

        public virtual bool doDeleteItem()
        {
            return false;
        }

        public virtual bool doBatchDeleteItem()
        {
            return false;
        }

        public virtual int doDeleteInBatches()
        {
            return 0;
        }

        public virtual void selectedIndexChanged()
        {
        }

        protected virtual void checkAllCommandClick(object obj)
        {
        }

        protected virtual void checkBox_Checked(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Columns must exist before the first refresh fills the grid.
        /// </summary>
        protected override void doLoading()
        {
            doInitDataGrid();
            doStartRefresh();
        }

        /// <summary>
        /// Runs doRefresh on a pool thread, then shows the current page again.
        /// </summary>
        protected void doStartRefresh()
        {
            // Set on the calling thread, and cleared on the pool thread only after the page is
            // shown.
            ShowWaitting = true;
            ThreadPool.QueueUserWorkItem(s =>
            {
                try
                {
                    // The lock keeps showPage, which may run on the UI thread through CurrentPage,
                    // from paging a list that doRefresh is still filling.
                    lock (_dataList)
                        doRefresh();
                }
                catch (Exception ex)
                {
                    DalsaVo.Logger.Exception("刷新列表出现异常", ex);
                }
                // Runs after a failed refresh too, so the page shows whatever doRefresh left in
                // the list.
                showPage();
                ShowWaitting = false;
            });
        }

        private void refreshIf(bool changed)
        {
            if (changed)
                doStartRefresh();
        }

        private void showPage()
        {
            lock (_dataList)
            {
                // Example: 45 rows at 20 a page gives perPage 20, pageCount (45+19)/20 = 3, and
                // page 3 shows rows 40 to 44. With no rows there is still one empty page. With
                // ItemsCountPerPage 0 and 45 rows, perPage is 45 and there is one page.
                var perPage = ItemsCountPerPage > 0 ? ItemsCountPerPage : Math.Max(_dataList.Count, 1);
                _pageCount = Math.Max((_dataList.Count + perPage - 1) / perPage, 1);
                _currentPage = Math.Min(Math.Max(_currentPage, 1), _pageCount);
                _pageList = _dataList.Skip((_currentPage - 1) * perPage).Take(perPage).ToList();
            }
            // Raised outside the lock, after the new page list is in place.
            RaisePropertyChanged("PageCount");
            RaisePropertyChanged("CurrentPage");
            RaisePropertyChanged("DataList");
        }

        protected T getCurrentItem<T>() where T : class
        {
            var rows = DataList;
            // Null when nothing is selected, when the index is past the current page, or when the
            // row is not a T.
            return SelectedIndex >= 0 && SelectedIndex < rows.Count ? rows[SelectedIndex] as T : null;
        }

        protected List<T> getCurrentDataGridPageDataList<T>()
        {
            // Cast throws InvalidCastException if any row on the page is not a T.
            return DataList.Cast<T>().ToList();
        }

        protected List<T> getCurrentDataGridPitchsWithInt<T>()
        {
            // Convert.ChangeType parses each id, e.g. "12" gives 12 for int; an id that cannot be
            // parsed throws FormatException.
            return currentDataGridPitchs.ConvertAll(id => (T)Convert.ChangeType(id, typeof(T)));
        }

        /// <summary>
        /// A check box column whose content is the row's bindingPath value; checking and unchecking
        /// go to checkBox_Checked and checkBox_Unchecked.
        /// </summary>
        protected DataGridColumn createCheckBox(string header, string bindingPath)
        {
            // The factory builds one check box per cell; Content shows the row's bindingPath value
            // one way only.
            var checkBox = new FrameworkElementFactory(typeof(CheckBox));
            checkBox.SetBinding(ContentControl.ContentProperty, new Binding(bindingPath) { Mode = BindingMode.OneWay });
            // The handlers point at this object's virtuals, so a subclass override receives each
            // check and uncheck, with the check box as sender.
            checkBox.AddHandler(ToggleButton.CheckedEvent, new RoutedEventHandler(checkBox_Checked));
            checkBox.AddHandler(ToggleButton.UncheckedEvent, new RoutedEventHandler(checkBox_Unchecked));
            return new DataGridTemplateColumn { Header = header, CellTemplate = new DataTemplate { VisualTree = checkBox } };
        }

        protected T generateDataTemplate<T>(string packUri)
        {
            // packUri is taken as relative; casting the loaded root throws if it is not a T.
            return (T)Application.LoadComponent(new Uri(packUri, UriKind.Relative));
        }
    }
}
