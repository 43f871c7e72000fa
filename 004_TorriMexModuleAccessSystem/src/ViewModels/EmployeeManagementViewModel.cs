/*
 * Backs the employee (人员表) grid window. It builds the grid columns, loads employees through
 * EmployeeManagement using a SQL filter made from the search fields, and opens edit, privilege and
 * card-binding windows for the selected row (CurrentPerson). Deleting runs on the thread pool:
 * single deletes remove assigned fingerprints and then the employee, while batch deletes send
 * three SQL deletes for the checked IDs on the current page. Both end by calling doStartRefresh.
 * The constructor subscribes to GetNetWorkData so platform popup messages can open a progress
 * window, and Close unsubscribes. The newSystem flag, fixed at construction, switches both the
 * grid columns and the loading query.
 */
using DalsaVo;
using TorriMex.Basic;
using TorriMex.Common.Converters;
using TorriMex.Common.CustomControl;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.ServiceOperation.Report;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Module.NewAccessSystem.CustomUserControl.Model;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Unity.Resolution;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TorriMex.Module.Message;

namespace TorriMex.Module.AccessSystem.ViewModels
{
    public class EmployeeManagementViewModel : DataGridWindowViewModelBase
    {
        /// <summary>
        /// Matches strings made only of digits. checkBox_Checked uses it so that only numeric
        /// checkbox contents, the sid values, enter currentDataGridPitchs.
        /// </summary>
        static Regex regex = new Regex("^\\d+$");

        /// <summary>
        /// Callback passed in by the creator of this view model. doNewCommand calls it with the
        /// selected employee and refreshes the grid only when it returns true.
        /// </summary>
        Func<Employee,bool> operation;
        private DelegateCommand<string> _NewAccessCommand;
        private DelegateCommand<string> _IssuedByTheAuthority;
        private DelegateCommand<string> _SettingAdministrator;
        /// <summary>
        /// Data access object that doRefresh uses to fill _dataList, through either the plain query
        /// or the query that adds device info.
        /// </summary>
        private EmployeeManagement doEmployee = new EmployeeManagement();
        /// <summary>
        /// Chosen once in the constructor and never changed afterwards. It decides which card,
        /// fingerprint and permission columns doInitDataGrid adds, and whether doRefresh calls
        /// getAllEmployeeWithDevInfo and allows the ByController filter.
        /// </summary>
        public bool newSystem { get; private set; }

        public EmployeeManagementViewModel(Func<Employee, bool> operation, bool newSystem) : base(WindowNames.EmplyoeeMangagement) {
            // Fills the search-type choices from the SearchReaderType enum and then drops its
            // first entry, so that entry is never offered as a choice.
            ReportSearchTypeList = EnumToString.GetEnumList<SearchReaderType>();//查询类型
            ReportSearchTypeList.RemoveAt(0);
            this.operation = operation;
            this.newSystem = newSystem;
            // This subscription stays active until Close unsubscribes the same handler.
            EventAggregator.GetEvent<GetNetWorkData>().Subscribe(backgroundTreeData);
        }
        public DelegateCommand<string> NewAccessCommand
        {
            get
            {
                if (_NewAccessCommand == null)
                {
                    _NewAccessCommand = new DelegateCommand<string>(doNewCommand);
                }
                return _NewAccessCommand;
            }
        }

        /// <summary>
        /// Does nothing when there is no callback or no row is selected. A false result from the
        /// callback leaves the grid as it is.
        /// </summary>
        void doNewCommand(string cmd)
        {
            if ( operation != null && CurrentPerson !=null)
            {
                if ( operation(CurrentPerson))
                {
                    doStartRefresh();
                }
            }
        }

        /// <summary>
        /// Bound only by name. IsEnabled, declared further down, is the flag the delete workers
        /// toggle.
        /// </summary>
        private bool _isEnabled = true;

        public bool isEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("isEnabled");
            }
        }

        public DelegateCommand<string> IssuedByTheAuthority
        {
            get
            {
                if (_IssuedByTheAuthority == null)
                {
                    _IssuedByTheAuthority = new DelegateCommand<string>(doIssuedByTheAuthority);
                }
                return _IssuedByTheAuthority;
            }

            set
            {
                _IssuedByTheAuthority = value;
            }
        }


        /// <summary>
        /// 下发所有权限
        /// </summary>
        /// <param name="cmd"></param>
        void doIssuedByTheAuthority(String cmd) {
            DalsaVo.Logger.Debug("开始下发所有权限");
            // Every _dataList item is cast to Employee. When _dataList is null, i is null and the
            // prompt shows 0 instead.
            int? i = _dataList?.FindAll(obj => ((Employee)obj).Modified > 0)?.Count;
            if (UserMessageBox.Confirm(string.Format("{0} 条权限尚未下发，是否确认下发？",(i== null)?0:i), "系统信息")) {
                Console.WriteLine("确认下发");
                ThreadPool.QueueUserWorkItem(s =>
                {
                    bool ret = false;
                    NonSqlControlCmd doControlCmd = new NonSqlControlCmd();
                    doControlCmd.cmdType = CmdType.下发个人权限;
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    // The message body is empty, and msgUniqueID and tunnelID are sent as empty
                    // strings. The command type is given twice: as a dictionary entry and as the
                    // enum value in hex.
                    var msgData = string.Format("");
                    dic.Add("msgUniqueID", "");//唯一标识
                    dic.Add("cmdType","下发个人权限");
                    dic.Add("tunnelID", "");//通道id
                    ret = doControlCmd.excuteCmd(msgData, dic, EnumToString.GetName(SysaniaMessageType.SandPlatformCmd), CmdType.下发个人权限.ToString("X"));//执行操作
                    // Only a failed send is reported to the user. Success shows nothing here; any
                    // later progress arrives as a network popup message that backgroundTreeData
                    // handles.
                    if (ret)
                    {//成功
                        
                    }
                    else
                    {//失败
                        UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
                    }

                });
            }else{
                Console.WriteLine("不下发");
            }
        }

   
        /// <summary>
        /// Handler for GetNetWorkData. It reacts only to messages that carry desData, are of type
        /// SandPlatformCmdWindows and have popupEventModelType 12, and it opens the progress window
        /// only when no such window is already showing.
        /// </summary>
        void backgroundTreeData(SysaNiaMessageData data)
        {
            if (data.desData != null)
            {
                if (data.type == SysaniaMessageType.SandPlatformCmdWindows)
                {//弹窗
                    // The else branch below belongs to this test, so the "cannot show again" debug
                    // line is also logged for popup messages whose model type is not 12.
                    if (data.popupEventModelType == 12 && !TextBlockProgressBarViewModel.IsShowing)
                    {
                        DalsaVo.Logger.Info(  $"显示进度条窗体msgUniqueID：{data.msgUniqueID}  " );
                        // The handler can be raised off the UI thread, so the window is built and
                        // shown through the UI dispatcher.
                        InvokeWaitOnUIDispatcher(() =>
                        {
                            TextBlockProgressBarViewModel viewModel=null;
                            TextBlockProgressBarModel progressBarInfo = new TextBlockProgressBarModel();
                            progressBarInfo.GroupTitle= data.getRegexData("GroupTitle");
                            progressBarInfo.Text = data.getRegexData("Text");
                            int temp = 0;
                            // Each bound is parsed separately. A value that is missing or not an
                            // integer, such as "abc", leaves that property at its default rather
                            // than failing. One temp variable is reused for all three.
                            if (int.TryParse(data.getRegexData("Maximum"),out temp))
                            {
                                progressBarInfo.Maximum =temp;
                            }
                            if (int.TryParse(data.getRegexData("Minimum"), out temp))
                            {
                                progressBarInfo.Minimum = temp;
                            }
                            if (int.TryParse(data.getRegexData("CurrentValue"), out temp))
                            {
                                progressBarInfo.CurrentValue = temp;
                            }
                            viewModel = doShowDialog<TextBlockProgressBarViewModel>(new ParameterOverride("progressBarInfo", progressBarInfo));
                            // Runs after doShowDialog returns, so the grid reloads with whatever
                            // the command changed.
                            doStartRefresh();
                        });
                    }else
                    {
                        DalsaVo.Logger.Debug("进度条窗体不能重复显示");
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes before closing. Otherwise a closed window would still open the progress
        /// window for each popup message.
        /// </summary>
        public override void Close()
        {
            EventAggregator.GetEvent<GetNetWorkData>().Unsubscribe(backgroundTreeData);
            base.Close();
        }

        public DelegateCommand<string> SettingAdministrator
        {
            get
            {
                // No command is created here, so the getter returns null until something assigns
                // one.
                return _SettingAdministrator;
            }

            set
            {
                _SettingAdministrator = value;
            }
        }

        public List<DalsaVo.EnumerationMember> ReportSearchTypeList
        {
            get;
            private set;
        }

        private CardInfo _currentCardInfo;

        #region 显示信息相关器 代码段
        /// <summary>
        /// Only set and notified here; no code in this class reads it.
        /// </summary>
        public CardInfo CurrentCardInfo
        {
            get {
                return _currentCardInfo;
            }
            set
            {
                _currentCardInfo = value;
                RaisePropertyChanged("CurrentCardInfo");
            }
        }

        private DelegateCommand _showPersonInfoCommand;
        public DelegateCommand ShowPersonInfoCommand {
            get {
                if (_showPersonInfoCommand == null)
                    _showPersonInfoCommand = new DelegateCommand(doShowPersonInfo);
                return _showPersonInfoCommand;
            }
        }

        private DelegateCommand _showCardPrivilegeCommand;
        public DelegateCommand ShowCardPrivilegeCommand {
            get {
                if (_showCardPrivilegeCommand == null)
                    _showCardPrivilegeCommand = new DelegateCommand(doShowCardPrivilege);
                return _showCardPrivilegeCommand;
            }
        }

        #endregion

        #region 编辑信息器

        private DelegateCommand _editPersonInfoCommand;
        public DelegateCommand EditPersonInfoCommand {
            get {
                if (_editPersonInfoCommand == null)
                    _editPersonInfoCommand = new DelegateCommand(doEditPersonInfo);
                return _editPersonInfoCommand;
            }
        }

        /// <summary>
        /// Opens the editor as a dialog for the live CurrentPerson object, not a copy, and reloads
        /// the grid after the dialog returns.
        /// </summary>
        private void doEditPersonInfo() {
            if (CurrentPerson != null) {
                doShowDialog<EmployeeEditViewModel>(new ParameterOverride("person", CurrentPerson));
                doStartRefresh();
            }
        }

        private bool _showPersonInfo = false;
        public bool ShowPersonInfo {
            get { return _showPersonInfo; }
            set { _showPersonInfo = value; RaisePropertyChanged("ShowPersonInfo"); }
        }
        private bool _showCardPrivilege = false;
        public bool ShowCardPrivilege {
            get { return _showCardPrivilege; }
            set { _showCardPrivilege = value; RaisePropertyChanged("ShowCardPrivilege"); }
        }
        private void doShowPersonInfo() {
            ShowPersonInfo = true;
        }
        private void doShowCardPrivilege() {
        }

        private DelegateCommand _editCardInfoCommand;
        public DelegateCommand EditCardInfoCommand {
            get {
                if (_editCardInfoCommand == null)
                    _editCardInfoCommand = new DelegateCommand(doEditCardInfo);
                return _editCardInfoCommand;
            }
        }

        private string searchType = "ALL";

        /// <summary>
        /// Card details are loaded lazily. getCardInfo is called only when cardInfo is null, and
        /// the result is checked again after the call. If there is still no card, the user may open
        /// the binding dialog on tab 0.
        /// </summary>
        private void doEditCardInfo() {
            if (CurrentPerson == null)
                return;
            if (CurrentPerson.cardInfo == null) {
                CurrentPerson.getCardInfo();
            }
            if (CurrentPerson.cardInfo != null)
                doShowWindow<PrivilegeViewModel>(new ParameterOverride("currentEmployee", CurrentPerson), new ParameterOverride("type", IDType.Card));
            else {//提示是否打开绑卡窗口
                if (UserMessageBox.Confirm("暂未绑定卡，是否绑定卡？", "系统信息")) {
                    doChangeID(0);
                }
            }
        }

        private DelegateCommand _editICCardInfoCommand;
        public DelegateCommand EditICCardInfoCommand
        {
            get {
                if (_editICCardInfoCommand == null)
                    _editICCardInfoCommand = new DelegateCommand(doEditICCardInfo);
                return _editICCardInfoCommand;
            }
        }
        /// <summary>
        /// Same flow as doEditCardInfo, but for the IC card: it loads icCardInfo lazily, opens
        /// PrivilegeViewModel with IDType.ICCard, and otherwise offers binding on tab 1.
        /// </summary>
        private void doEditICCardInfo()
        {
            if (CurrentPerson == null)
                return;
            if (CurrentPerson.icCardInfo == null)
            {
                CurrentPerson.getICCardInfo();
            }
            if (CurrentPerson.icCardInfo != null)
                doShowWindow<PrivilegeViewModel>(new ParameterOverride("currentEmployee", CurrentPerson), new ParameterOverride("type", IDType.ICCard));
            else
            {//提示是否打开绑卡窗口
                if (UserMessageBox.Confirm("暂未绑定IC卡，是否绑定IC卡？", "系统信息"))
                {
                    doChangeID(1);
                }
            }
        }

        private DelegateCommand _editComboInfoCommand;
        public DelegateCommand EditComboInfoCommand
        {
            get {
                if (_editComboInfoCommand == null)
                    _editComboInfoCommand = new DelegateCommand(doEditCombo);
                return _editComboInfoCommand;
            }
        }

        /// <summary>
        /// Checks fingerInfo even though it opens ComboPrivilegeViewModel. When nothing is bound,
        /// it opens the binding dialog on tab 1 with comboReader set to true.
        /// </summary>
        private void doEditCombo()
        {
            if (CurrentPerson == null)
                return;
            if (CurrentPerson.fingerInfo == null)
            {
                CurrentPerson.getFingerInfo();
            }
            if (CurrentPerson.fingerInfo != null)
                doShowWindow<ComboPrivilegeViewModel>(new ParameterOverride("currentEmployee", CurrentPerson));
            else
            {//提示是否打开绑卡窗口
                if (UserMessageBox.Confirm("暂未绑定，是否绑定？", "系统信息"))
                {
                    doChangeID(1,true);
                }
            }
        }

        /// <summary>
        /// item selects the starting tab of BindingIDViewModel; callers pass 0 for card, 1 for IC
        /// card or combo, and 2 for fingerprint. The list holds at most the selected employee, and
        /// is empty when none is selected.
        /// </summary>
        private void doChangeID(int item,bool combo=false)
        {
            List<Employee> temp = new List<Employee>();
            if (CurrentPerson != null)
                temp.Add(CurrentPerson);
            doShowDialog<BindingIDViewModel>(new ParameterOverride("empList", temp), new ParameterOverride("CurrentItem", item), 
                new ParameterOverride("comboReader", combo));
        }

        private DelegateCommand _editFingerInfoCommand;
        /// <summary>
        /// Loads fingerInfo lazily. It opens PrivilegeViewModel with IDType.Finger, or offers
        /// fingerprint capture on tab 2 when none is found.
        /// </summary>
        private void doEditFingerInfo()
        {
            if (CurrentPerson == null)
                return;
            if (CurrentPerson.fingerInfo == null)
            {
                CurrentPerson.getFingerInfo();
            }
            if (CurrentPerson.fingerInfo != null)
                doShowWindow<PrivilegeViewModel>(new ParameterOverride("currentEmployee", CurrentPerson), new ParameterOverride("type", IDType.Finger));
            else
            {//提示是否打开绑卡窗口
                if (UserMessageBox.Confirm("暂未采集指纹，是否采集指纹？", "系统信息"))
                {
                    doChangeID(2);
                }
            }
        }
        public DelegateCommand EditFingerInfoCommand
        {
            get {
                if (_editFingerInfoCommand == null)
                    _editFingerInfoCommand = new DelegateCommand(doEditFingerInfo);
                return _editFingerInfoCommand;
            }
        }
        #endregion

        #region 辅助器 代码段 
        private DelegateCommand<object> _requestToUploadFingerprint;
        public DelegateCommand<object> RequestToUploadFingerprint
        {
            get {
                if (_requestToUploadFingerprint == null)
                    _requestToUploadFingerprint = new DelegateCommand<object>(doRequestToUploadFingerprint);
                return _requestToUploadFingerprint;
            }
        }
        /// <summary>
        /// 请求上传指纹
        /// </summary>
        public void doRequestToUploadFingerprint(Object obj)
        {
            if (obj is Employee)
            {
                Employee emp = obj as Employee;
                if (emp != null)
                {
                    Logger.Info(emp.name);
                }
            }
        }
        #endregion
        /// <summary>
        /// 增加项目
        /// </summary>
        public override bool doAddItem()
        {
            // Picks the smallest positive sid not yet used and opens the editor with it. The loop
            // runs at most Count times, so the result is at most Count + 1. Example: sids {1,2,4}
            // give 1→2→3, and 3 is free, so sid = 3. Sids {1,2,3} end at 4. An empty list gives 1.
            Employee employee = new Employee();
            if (_dataList != null)
            {
                List<int> existEmpWis = _dataList.ConvertAll(temp => ((Employee)temp).sid);
                if (existEmpWis == null)
                { 
                    existEmpWis = new List<int>();
                }
                int empWi = 1;
                for (int i = _dataList.Count - 1; i >= 0; i--)
                {
                    if (!existEmpWis.Contains(empWi))
                    {
                        break;
                    }
                    empWi++;
                }
                employee.sid = empWi;
                // Returns the editor's MakeChange flag. When _dataList is null, no editor opens
                // and false is returned.
                return doShowDialog<EmployeeEditViewModel>(new ParameterOverride("person", employee)).MakeChange;
            }
            return false;
        }

        /// <summary>
        /// Busy flag paired with ShowWaitting. The delete workers clear it while they run and set
        /// it again when they finish or fail.
        /// </summary>
        private bool _IsEnabled = true;
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        public override bool doDeleteItem()
        {
            // Copies only sid and name into a new Employee, so the worker thread does not depend
            // on CurrentPerson, which is read from the grid again on each access.
            if (CurrentPerson != null)
            {
                Employee delempinfo = new Employee() { sid = CurrentPerson.sid,name=CurrentPerson.name};
                if (UserMessageBox.Confirm(string.Format("确定要删除{0}吗？",delempinfo.name), "系统信息"))
                {
                    bool ret = false;
                    // The deletion runs on the thread pool, so this method returns false at once.
                    // The grid update comes from doStartRefresh at the end of the worker.
                    ThreadPool.QueueUserWorkItem(s =>
                    {
                        try
                        {
                            ShowWaitting = true;
                            IsEnabled = false;
                            delempinfo.getFingerList();
                            //判断是否有指纹，并删除指纹
                            if (delempinfo.FingerList != null && delempinfo.FingerList.Count > 0)
                            {
                                //有指纹且被分配
                                int cnt = 0;
                                // Only fingerprints with bAssign set are removed from the system
                                // first. The worker then waits 500 per removal, so three assigned
                                // prints wait 1500, followed by a fixed 1000 after delete.
                                foreach (Finger finger in delempinfo.FingerList)
                                {
                                    if (finger.bAssign)
                                    {
                                        finger.deleteFingerDataToSystem(delempinfo);
                                        cnt++;
                                    }
                                }
                                if (cnt > 0)
                                    Thread.Sleep(500*cnt);
                            }
                            ret = delempinfo.delete();
                            Thread.Sleep(1000);
                            ShowWaitting = false;
                            IsEnabled = true;
                            doStartRefresh();
                        }
                        catch (Exception ex)
                        {
                            // On an exception the busy flags are reset and the error is logged,
                            // but no refresh is started.
                            ShowWaitting = false;
                            IsEnabled = true;
                            Logger.Exception("删除人员", ex);
                        }
                    });
                }
            }
            return false;
        }

        /// <summary>
        /// 批量删除项目
        /// </summary>
        public override int doDeleteInBatches()
        {
            // Batch deletion is handled by doBatchDeleteItem. This override always reports 0.
            return 0;
        }

        protected override void checkAllCommandClick(object obj)
        {
        }

        protected override void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            // Skips a null sender or a checkbox with no content. A sender that is not a CheckBox
            // would throw in the cast.
            if (sender == null || ((CheckBox)sender).Content == null)
                return;
            string currentContent = ((CheckBox)sender).Content.ToString();
            // Records the checkbox content, which doInitDataGrid binds to sid, only when it is all
            // digits and not already recorded, so the list holds no duplicates.
            if (regex.IsMatch(currentContent) && !currentDataGridPitchs.Contains(currentContent))
            {
                currentDataGridPitchs.Add(currentContent);
            }
        }

        /// <summary>
        /// 取消选择
        /// </summary>
        protected override void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender == null || ((CheckBox)sender).Content == null)
                return;
            string currentContent = ((CheckBox)sender).Content.ToString();
            // Removal does not check the regex, so any recorded string can be removed.
            if (currentDataGridPitchs.Contains(currentContent))
            {
                currentDataGridPitchs.Remove(currentContent);
            }
        }


        public override bool doBatchDeleteItem()
        {
            // Does nothing when no row is checked. In every case it returns false; the actual
            // deletion runs in the background worker.
            if (currentDataGridPitchs != null && currentDataGridPitchs.Count > 0)
            {
                if (UserMessageBox.Confirm(string.Format("确定要批量删除{0}条数据吗？", currentDataGridPitchs.Count), "系统信息"))
                {
                    newBatchDelEmpLogic();
                }
            }
            else
            {
            }
            return false;
        }

        /// <summary>
        /// 批量删除人员数据
        /// </summary>
        void batchDelEmpLogic()
        {
            bool ret = false;
            Employee current = null;
            // The page list is taken on the calling thread before the work is queued.
            List<Employee> currentDataGridPage = getCurrentDataGridPageDataList<Employee>();
            ThreadPool.QueueUserWorkItem((s) =>
            {
                List<int> pitchsWis = getCurrentDataGridPitchsWithInt<int>();
                ShowWaitting =  true;
                IsEnabled = false;
                foreach (Employee emp in currentDataGridPage)
                {
                    if (pitchsWis.Contains(emp.sid))
                    {
                        current = new Employee();
                        current.sid = emp.sid;
                        current.name = emp.name;
                        try{
                            //判断是否有指纹，并删除指纹
                            current.getFingerList();
                            if (current.FingerList != null && current.FingerList.Count > 0)
                            {
                                //有指纹且被分配
                                int cnt = 0;
                                foreach (Finger finger in current.FingerList)
                                {
                                    if (finger.bAssign)
                                    {
                                        finger.deleteFingerDataToSystem(current);
                                        cnt++;
                                    }
                                }
                                if (cnt > 0)
                                    Thread.Sleep(500 * cnt);
                            }
                            ret = current.delete();
                            Thread.Sleep(1000);
                        }catch(Exception ex){
                            ShowWaitting = false;
                            IsEnabled = true;
                            Logger.Exception("删除人员", ex);
                        }
                    }
                    else
                    {

                    }
                }
                // Runs after the loop even when some employees failed, so the selection is always
                // cleared and the grid always reloaded.
                currentDataGridPitchs.Clear();
                ShowWaitting = false;
                IsEnabled = true;
                doStartRefresh();
            });
        }
        //批量删除人员数据
        void newBatchDelEmpLogic()
        {
            // Takes a snapshot of the visible page before the work is queued. Only rows on that
            // page whose sid, as a string, is among the checked values are deleted; checked IDs
            // not on the page are ignored.
            List<Employee> currentDataGridPage = getCurrentDataGridPageDataList<Employee>();
            ThreadPool.QueueUserWorkItem((s) =>
            {
                List<string> pitchsWis = getCurrentDataGridPitchsWithInt<string>();
                ShowWaitting = true;
                IsEnabled = false;
                List<int> delEmpSidList = new List<int>();
                foreach (Employee emp in currentDataGridPage)
                {
                    if (pitchsWis.Contains(emp.sid.ToString()))
                    {
                        delEmpSidList.Add(emp.sid);
                    }
                }
                // The selection is cleared only when at least one sid matched. The busy flags and
                // the refresh run in either case.
                if(delEmpSidList!=null && delEmpSidList.Count>0)
                {
                    beginBatchDelEmpList(delEmpSidList);
                    currentDataGridPitchs.Clear();
                }
                ShowWaitting = false;
                IsEnabled = true;
                doStartRefresh();
            });
        }

        void beginBatchDelEmpList(List<int> empSidList)
        {
            // Joins the sids for a SQL IN list: [3, 7, 12] becomes "3,7,12", giving "delete from
            // fingerdata where wi in(3,7,12)". The values are integers, so no quoting is needed.
            string wis = string.Join(",", empSidList);
            // Fingerprint rows are deleted before the employee rows. Each statement runs even if
            // an earlier one failed, and each failure is only logged at debug level.
            bool ret = Basic.SQLManagement.SendWithNoReceipt($@"delete from fingerdata where wi in({wis}) ", 30000);
            if (!ret) {
                DalsaVo.Logger.Debug("删除指纹记录fingerdata失败！");
            }

            ret = Basic.SQLManagement.SendWithNoReceipt($@"delete from ACCESS_FINGERDATA where wi in({wis}) ", 30000);
            if(!ret){
                DalsaVo.Logger.Debug("删除指纹数据ACCESS_FINGERDATA失败！");
            }
            ret = Basic.SQLManagement.SendWithNoReceipt($"delete from employee where wi in({wis})", 30000);
            if (!ret)
            {
                DalsaVo.Logger.Debug("删除人员employee失败！");
            }
        }

        /// <summary>
        /// 保存项目
        /// </summary>
        public override bool doSaveItem()
        {
            if (CurrentPerson != null)
            {
                // Opens the editor for the selected employee and returns its MakeChange flag.
                // Without a selection, it returns false.
                return doShowDialog<EmployeeEditViewModel>(new ParameterOverride("person", CurrentPerson)).MakeChange;
            }
            return false;
        }

        /// <summary>
        /// 初始化所有的Grid
        /// </summary>
        public override void doInitDataGrid()
        {
            // The checkbox column carries the sid, which the checkbox handlers collect as
            // selection strings.
            MainGrid.Columns.Add(createCheckBox("ID","sid"));
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "姓名",
                Binding = new Binding("name")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "工号",
                Binding = new Binding("employeeID")
                {
                    Mode = BindingMode.OneWay
                }
            });
           // Without braces this if controls only the single IC card column. The else block adds
           // the card, fingerprint and permission columns and the Modified-based row style.
           if(!newSystem)
               MainGrid.Columns.Add(new DataGridTextColumn()
               {
                   IsReadOnly = true,
                   Header = "IC卡",
                   Binding = new Binding("strCardID")
                   {
                       Mode = BindingMode.OneWay
                   }
               });
            else
            {
                MainGrid.Columns.Add(new DataGridTextColumn()
                {
                    IsReadOnly = true,
                    Header = "卡号",
                    Binding = new Binding("newCardInfo")
                    {
                        Mode = BindingMode.OneWay
                    }
                });
                MainGrid.Columns.Add(new DataGridTextColumn()
                {
                    IsReadOnly = true,
                    Header = "指纹",
                    Binding = new Binding("newFingernfo")
                    {
                        Mode = BindingMode.OneWay
                    }
                });
                MainGrid.Columns.Add(new DataGridTextColumn()
                {
                    IsReadOnly = true,
                    Header = "权限",
                    Binding = new Binding("PermissionInformation")
                    {
                        Mode = BindingMode.OneWay
                    }
                });
                MainGrid.RowStyle = dataGridRowStyle();
            }
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "创建时间",
                Binding = new Binding("createDate")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "更新时间",
                Binding = new Binding("upDate")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "姓别",
                Binding = new Binding("genderString")
                {
                    Mode = BindingMode.OneWay
                }
            });
            // Shows birthday as a date only, for example 1990-05-01.
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "出生日期",
                Binding = new Binding("birthday")
                {
                    Mode = BindingMode.OneWay,
                    StringFormat = "yyyy-MM-dd"
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "单位",
                Binding = new Binding("company")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "部门",
                Binding = new Binding("department")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "职务",
                Binding = new Binding("position")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "身份证号码",
                Binding = new Binding("personID")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "手机号码",
                Binding = new Binding("cellphone")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "联系电话",
                Binding = new Binding("phone")
                {
                    Mode = BindingMode.OneWay
                }
            });
            MainGrid.Columns.Add(new DataGridTextColumn()
            {
                IsReadOnly = true,
                Header = "住址",
                Binding = new Binding("address")
                {
                    Mode = BindingMode.OneWay
                }
            });
        }

        /// <summary>
        /// Colours each row from its Modified value through DataGridRowRedBgConvert. A selected row
        /// instead gets the colour from StringToColorWithParams with Blue as its parameter. A style
        /// trigger takes precedence over the style's own setter, so the selection colour wins while
        /// a row is selected.
        /// </summary>
        private Style dataGridRowStyle()
        {
            //判断当前行的Modified值
            Style dataGridRowS = new Style();
            dataGridRowS.TargetType = typeof(DataGridRow);
            Binding bindingColor = new Binding();
            bindingColor.Path = new PropertyPath("Modified");
            bindingColor.Converter = new DataGridRowRedBgConvert() ;
            Setter setBrushValue = new Setter(Control.BackgroundProperty, bindingColor);
            dataGridRowS.Setters.Add(setBrushValue);
            Trigger dataGridRowHoverTrigger = new Trigger();
            dataGridRowHoverTrigger.Property = DataGridRow.IsSelectedProperty;
            dataGridRowHoverTrigger.Value = true;
            // This binding has no path, so it binds to the row's DataContext, and the converter
            // receives the row item itself.
            Binding bindingBlue = new Binding();
            bindingBlue.ConverterParameter = ConsoleColor.Blue;
            bindingBlue.Converter = new StringToColorWithParams();
            Setter setBuleValue = new Setter(Control.BackgroundProperty, bindingBlue);
            dataGridRowHoverTrigger.Setters.Add(setBuleValue);
            dataGridRowS.Triggers.Add(dataGridRowHoverTrigger);
            return dataGridRowS;
        }

        public override string DataGridTittle
        {
            get {
                return "人员表";
            }
        }

        private string _name;
        // 参数查询
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        private string _employeeId;

        public string EmployeeId
        {
            get { return _employeeId; }
            set
            {
                _employeeId = value;
                RaisePropertyChanged("EmployeeId");
            }
        }

        private string _company;

        public string Company
        {
            get { return _company; }
            set
            {
                _company = value;
                RaisePropertyChanged("Company");
            }
        }

        private DelegateCommand<object> _EmployeeInqueryCommand;
        public DelegateCommand<Object> EmployeeInqueryCommand {
            get {
                if (_EmployeeInqueryCommand == null) {
                    _EmployeeInqueryCommand = new DelegateCommand<object>(doStartRefresh);
                }
                return _EmployeeInqueryCommand;
            }
        }

        /// <summary>
        /// Command parameter handler. The parameter's text becomes searchType, such as "ByCompany",
        /// and a null parameter falls back to "ALL".
        /// </summary>
        public void doStartRefresh(Object obj) {
            if (obj != null) {
                searchType = obj.ToString();
                doStartRefresh();
            } else {
                searchType = "ALL";
                doStartRefresh();
            }
        }

        private DelegateCommand _ResetInqueryCommand;
        public DelegateCommand ResetInqueryCommand {
            get {
                if (_ResetInqueryCommand == null) {
                    _ResetInqueryCommand = new DelegateCommand(doResetInquery);
                }
                return _ResetInqueryCommand;
            }
        }

        /// <summary>
        /// Clears the three search fields and reloads the grid, but keeps the current searchType.
        /// </summary>
        void doResetInquery() {
            Name = "";EmployeeId = "";Company = "";
            doStartRefresh();
        }

        static string escapeSqlValue(string value)
        {
            // Doubles single quotes so a value stays inside its SQL string literal: O'Neil becomes
            // O''Neil. Null is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// ui刷新
        /// </summary>
        public override void doRefresh()
        {
            StringBuilder sqlcondition = new StringBuilder();
            // A filter is built only when Name or EmployeeId is non-blank, or when Company is
            // non-blank. Otherwise the condition stays empty and every employee is loaded.
            if (!(string.IsNullOrWhiteSpace(_name) && string.IsNullOrWhiteSpace(_employeeId)) || !string.IsNullOrWhiteSpace(_company))
            {
                sqlcondition.Append("where ");
                // In "ALL" mode, Company is ignored and Name and EmployeeId are matched by prefix.
                // With Name "Li", the clause becomes "where nm like 'Li%' and".
                if ("ALL".Equals(searchType))
                {
                    if (!string.IsNullOrWhiteSpace(_name))
                    {
                        sqlcondition.Append(string.Format("nm like '{0}%' and", escapeSqlValue(_name)));
                    }
                    if (!string.IsNullOrWhiteSpace(_employeeId))
                    {
                        sqlcondition.Append(string.Format("  num like '{0}%' and", escapeSqlValue(_employeeId)));
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(_company))
                    {
                        string company = escapeSqlValue(_company);
                        // Each search type applies the Company text as a prefix match on one
                        // column. ByController uses a contains match instead, and only when
                        // newSystem is set. An unknown type adds nothing.
                        switch (searchType)
                        {
                            case "ByCompany": sqlcondition.Append(string.Format("  cp like '{0}%' and", company)); break;
                            case "ByDepartment": sqlcondition.Append(string.Format("  dpt like '{0}%' and", company)); break;
                            case "ByTitle": sqlcondition.Append(string.Format("  wrk like '{0}%' and", company)); break;
                            case "ById": sqlcondition.Append(string.Format("  idt like '{0}%' and", company)); break;
                            case "ByCellPhone": sqlcondition.Append(string.Format("  cpn like '{0}%' and", company)); break;
                            case "ByContact": sqlcondition.Append(string.Format("  phn like '{0}%' and", company)); break;
                            case "ByAddress": sqlcondition.Append(string.Format("  adr like '{0}%' and", company)); break;
                            case "ByController": if (newSystem) {
                                    sqlcondition.Append($" dnm like'%{company}%' and"); } else { sqlcondition.Append($" "); } break;
                        }
                    }
                }
                // The bare "where " is 6 characters long, so a length over 10 means a clause was
                // added; the last 3 characters remove its trailing "and". Otherwise nothing usable
                // was added, for example only Company set in "ALL" mode, and the builder is
                // emptied so the query runs unfiltered.
                if (sqlcondition.Length > 10)
                {
                    sqlcondition = sqlcondition.Remove(sqlcondition.Length - 3, 3);
                }
                else {
                    sqlcondition.Remove(0, sqlcondition.Length);
                }
            }
            try
            {
                if (newSystem)
                {
                    // Both loaders fill the existing _dataList. Any exception they throw is
                    // swallowed, so a failed load leaves the list as the loader left it.
                    doEmployee.getAllEmployeeWithDevInfo(_dataList, sqlcondition.ToString());
                }
                else {
                    doEmployee.getAllEmployee(_dataList, sqlcondition.ToString());
                }
            }
            catch { }
        }

        /// <summary>
        /// Read again from the grid's current item on every access, so its value follows the
        /// selection and can change between two reads.
        /// </summary>
        public Employee CurrentPerson {
            get {
                return (Employee)getCurrentItem<Employee>();
            }
        }

        public override void selectedIndexChanged()
        {
            // The photo is loaded once per employee object. The bGetImageAlready flag keeps
            // getImage from running on every reselection, and bindings are then told that
            // CurrentPerson has changed.
            if (CurrentPerson != null && !CurrentPerson.bGetImageAlready)
            {
                CurrentPerson.getImage();
            }
            RaisePropertyChanged("CurrentPerson");
        }
    }
}
