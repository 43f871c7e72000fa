/*
 * Copies an employee's fingerprint from a chosen source controller to chosen target controllers.
 * The user first picks the source with GetSrcCommand, then the targets with GetTargetCommand, both
 * through a SelectNewAccessViewModel dialog. Targets are refused until a source is set, and the
 * source itself is dropped from them. SaveCommand then runs doStart on a pool thread, which sends
 * one fingerprint-issue command per target carrying the employee's card and finger ids. Meanwhile
 * Free and BtText keep the UI disabled and show progress until a single success or failure message
 * appears.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.NewAccess.Model;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Unity.Resolution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class CopyFingerViewModel : ChildWindowViewModelBase
    {
        #region Commands
        private DelegateCommand _getControllerCommand;
        private DelegateCommand _GetTargetCommand;
        private AccessTunnel _srcController;
        private DelegateCommand _saveCommand;
        private bool _isFree=true;
        private string _btText="开始导入";
        /// <summary>
        /// Targets used by doStart; each non-empty target selection replaces the whole list, and
        /// SelectedNames reads it.
        /// </summary>
        private List<AccessTunnel> selectedList = new List<AccessTunnel>();
        #endregion

        public CopyFingerViewModel(Employee emp)
            : base("导入指纹")
        {
            this.employee = emp;
        }

        /// <summary>
        /// 比对的人员对象
        /// </summary>
        public Employee employee
        {
            get;
            private set;
        }
        #region 控件
        /// <summary>
        /// 获取源设备
        /// </summary>
        public DelegateCommand GetSrcCommand
        {
            get
            {
                // Commands are created on first access, and the same instance is returned
                // afterwards.
                if (_getControllerCommand == null)
                {
                    _getControllerCommand = new DelegateCommand(getController);
                }
                return _getControllerCommand;
            }
        }

       
        /// <summary>
        /// 获取目标设备
        /// </summary>
        public DelegateCommand GetTargetCommand
        {
            get
            {
                if (_GetTargetCommand == null)
                {
                    _GetTargetCommand = new DelegateCommand(doGetTarget);
                }
                return _GetTargetCommand;
            }
        }

        /// <summary>
        /// 被选择的目标名称
        /// </summary>
        public string SelectedNames {
            get {
                return getPriString();
            }
        }

        /// <summary>
        /// 得到目标字符串
        /// </summary>
        /// <returns></returns>
        private String getPriString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in selectedList)
            {
                // Each name is followed by a space, so targets A and B give "A B " with a trailing
                // space; an empty list gives an empty string.
                sb.Append(string.Format("{0} ", item.deviceName));
            }
            return sb.ToString();
        }


        /// <summary>
        /// 选择目标设备
        /// </summary>
        private void doGetTarget() {
             
            if (SrcController == null)
            {
                UserMessageBox.Error("请选择源设备", "错误");
                return;
            }
            // Same picker arguments as for the source, except that several targets may be selected.
            ParameterOverride[] para = new ParameterOverride[] {
                new ParameterOverride("mutileSelect",true), 
                new ParameterOverride("emWI", 0),
                new ParameterOverride("lockType",""),
                new ParameterOverride("devId", "")
                };
            SelectNewAccessViewModel model = base.doShowDialog<SelectNewAccessViewModel>(para);
            // A cancelled or empty selection leaves the previous targets in place.
            if (model.SelectedList!=null&&model.SelectedList.Count > 0)
            {
                selectedList.Clear();
                foreach (var item in model.SelectedList)
                {
                    // Compared by id, so picking the source among the targets silently excludes
                    // it; if it was the only pick, the list ends up empty.
                    if (item.id!=SrcController.id)
                    {
                        selectedList.Add(item);
                    }
                }
                // SelectedNames is computed on each read, so the view must be told to read it
                // again.
                RaisePropertyChanged("SelectedNames");
            }
        }


        /// <summary>
        /// 源设备
        /// </summary>
        public AccessTunnel SrcController
        {
            get
            {
                return _srcController;
            }
            set
            {
                _srcController = value;
                RaisePropertyChanged("SrcController");
            }
        }



        /// <summary>
        /// 选择源设备
        /// </summary>
        private void getController()
        {
            ParameterOverride[] para = new ParameterOverride[] {
                new ParameterOverride("mutileSelect",false), 
                new ParameterOverride("emWI", 0),
                new ParameterOverride("lockType",""),
                new ParameterOverride("devId", "")
                };
            SelectNewAccessViewModel model = base.doShowDialog<SelectNewAccessViewModel>(para);
            if (model.SelectedList != null && model.SelectedList.Count > 0)
            {
                // Only the first selected item is used; with an empty result the current source is
                // kept.
                SrcController = model.SelectedList[0];
            }
        }


        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(doStart);
                }
                return _saveCommand;
            }
        }


        /// <summary>
        /// 是否可操作
        /// </summary>
        public bool Free {
            get {
                return _isFree;
            }
            set {
                _isFree = value;
                RaisePropertyChanged("Free");
            }
        }

        /// <summary>
        /// 按钮文字
        /// </summary>
        public string BtText {
            get {
                return _btText;
            }
            set {
                _btText = value;
                RaisePropertyChanged("BtText");
            }
        }
        /// <summary>
        /// 执行操作
        /// </summary>
        private void doStart() {
            // Runs off the UI thread; Free is set false so bound controls disable while commands
            // are sent.
            ThreadPool.QueueUserWorkItem(s =>
            {
                BtText = "操作中,请稍等...";
                Free = false;
                // With no targets the loop does nothing and res stays true, so the success message
                // is shown.
                bool res = true;
                foreach (var target in selectedList)
                {
                    NonSqlControlCmd cmd = new NonSqlControlCmd();
                    cmd.cmdType = CmdType.IssuedByTheFingerprint;
                    // For tunnelIndex 3, card id 100 and finger id 7, the text ends
                    // values(3,T,100,7), where T is the command type as an int.
                    string cmd_t = string.Format("NonSqlControlCmd(TUNNEL_ID,CMD_TYPE,ICCard,fingerCRC) values({0},{1},{2},{3})",
                        target.tunnelIndex, (int)cmd.cmdType, employee.newCardId, employee.newFingerId);
                    Dictionary<string, string> args = new Dictionary<string, string>();
                    args.Add("TUNNEL_ID", target.tunnelIndex.ToString());
                    // CMD_TYPE in args is the ControlCmd message type name, not the fingerprint
                    // command type used in cmd_t.
                    args.Add("CMD_TYPE", DalsaVo.EnumToString.GetName(TorriMex.Basic.SysaniaMessageType.ControlCmd));
                    args.Add("ICCard", employee.newCardId.ToString());
                    args.Add("Wi", employee.sid.ToString());
                    args.Add("TunneId", target.id.ToString());
                    args.Add("fingerCRC", employee.newFingerId.ToString());
                    // &= always evaluates the call, so every target is sent even after a failure,
                    // and one failure makes the whole run report failure; ToString("X") gives the
                    // enum value in hex, for example 0000001A for an int-backed value of 26.
                    res &= cmd.excuteCmd(cmd_t, args, DalsaVo.EnumToString.GetName(TorriMex.Basic.SysaniaMessageType.ControlCmd), ((CmdType)cmd.cmdType).ToString("X"));
                }
                UserMessageBox.msgCall(res ? "执行成功！" : "执行失败！", "系统消息", res ? UserMessageBox.UserMessageBoxType.Info : UserMessageBox.UserMessageBoxType.Error);
                // Restores the button text and re-enables the controls whatever the result.
                BtText = "开始导入";
                Free = true;
            });
        }
        #endregion
    }
}
