/*
 * Sends fingerprint commands for one employee to a chosen controller tunnel from a small dialog.
 * The user first picks a tunnel through getController, which passes the A3 and B3 lock types and
 * the employee's sid to the picker. SaveCommand then sends RequestToUploadFingerprint through
 * doStart, and IssuedByTheFingerprint sends the command of that name through
 * doIssuedByTheFingerprint. Both build the same values clause and argument set from the tunnel and
 * the employee's newCardId and newFingerId, run on a thread-pool thread and report the outcome in
 * a message box. The two commands share Free, and each clears it while running.
 */
using TorriMex.Common;
using TorriMex.Common.Events;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Module.Message;
using TorriMex.Module.Message.LogPopup;
using TorriMex.Module.NewAccessSystem.CustomUserControl.Model;
using TorriMex.Module.NewAccessSystem.ProgressBarRetryLogic;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Query;
using TorriMex.ServiceOperation.NewAccess.Service;
using Microsoft.Practices.Prism.Commands;
using Unity;
using System;
using System.Collections.Generic;

namespace TorriMex.Module.NewAccessSystem.ViewModels
{
    public class RequestUploadFingerViewModel : ChildWindowViewModelBase
    {

        /// <summary>
        /// employee is set once in the constructor; the private setter keeps other classes from
        /// replacing it.
        /// </summary>
        public Employee employee { get; private set; }

        private bool _isFree = true;
        /// <summary>
        /// The two captions belong to the upload-request and fingerprint-issue buttons; each
        /// switches to a busy text while its own command runs.
        /// </summary>
        private string _btText = "请求上传";

        private string _btText2 = "指纹下发";
        public RequestUploadFingerViewModel(Employee emp)
            : base("请求上传指纹")
        {
            employee = emp;
        }


        /// <summary>
        /// Free starts true and is cleared when either command starts. It is set true again only on
        /// success, so after a failure it stays false for this instance, matching the retry hint
        /// shown on the button.
        /// </summary>
        public bool Free
        {
            get
            {
                return _isFree;
            }
            set
            {
                _isFree = value;
                RaisePropertyChanged("Free");
            }
        }
        public string BtText
        {
            get
            {
                return _btText;
            }
            set
            {
                _btText = value;
                RaisePropertyChanged("BtText");
            }
        }
        public string BtText2
        {
            get
            {
                return _btText2;
            }
            set
            {
                _btText2 = value;
                RaisePropertyChanged("BtText2");
            }
        }

        #region 选择出门的因子
        /// <summary>
        /// This is the backing field for GetSrcCommand, created on first read.
        /// </summary>
        private DelegateCommand _getControllerCommand;
        //选择设备命令
        public DelegateCommand GetSrcCommand
        {
            get
            {
                if (_getControllerCommand == null)
                {
                    _getControllerCommand = new DelegateCommand(getController);
                }
                return _getControllerCommand;
            }
        }


        private AccessTunnel _srcController;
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
        private void getController()
        {
            // The employee's sid is passed as emWI, together with the A3,B3 lock type list, so the
            // employee must be set before the picker opens.
            SelectNewAccessViewModel dialog = doShowDialog<SelectNewAccessViewModel>(
                new Unity.Resolution.ParameterOverride("mutileSelect", false),
                new Unity.Resolution.ParameterOverride("emWI", employee.sid),
                new Unity.Resolution.ParameterOverride("lockType", (int)LockType.A3 + "," + (int)LockType.B3),
                new Unity.Resolution.ParameterOverride("devId", "")
                );

            // Cancelling or choosing nothing keeps the previous SrcController.
            if (dialog.SelectedList != null && dialog.SelectedList.Count > 0)
            {
                SrcController = dialog.SelectedList[0];
            }
        }
        #endregion  
        #region 保存
        private DelegateCommand _saveCommand;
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
        /// This is the backing field for the IssuedByTheFingerprint command, created on first read.
        /// </summary>
        private DelegateCommand _issuedByTheFingerprint;
        public DelegateCommand IssuedByTheFingerprint
        {
            get
            {
                if (_issuedByTheFingerprint == null)
                {
                    _issuedByTheFingerprint = new DelegateCommand(doIssuedByTheFingerprint);
                }
                return _issuedByTheFingerprint;
            }
        }

        private void doIssuedByTheFingerprint()
        {
            // Requires an employee with a sid of at least 1 and a controller with a device name.
            // Otherwise only an info message is shown.
            if (employee == null || employee.sid < 1 || SrcController == null || string.IsNullOrEmpty(SrcController.deviceName))
            {
                UserMessageBox.Info("请选择设备通道以及人员", "系统信息");
                return;
            }
            bool res = false;
            // The command runs on a thread-pool thread. BtText2 and Free are set from that thread
            // and reach the view through their change notifications.
            System.Threading.ThreadPool.QueueUserWorkItem((s) =>
            {

                BtText2 = "操作中,请稍等...";
                Free = false;
                NonSqlControlCmd cmd = new NonSqlControlCmd();
                cmd.cmdType = CmdType.IssuedByTheFingerprint;
                // cmd_t carries the tunnel index, the numeric command type and the employee's card
                // and finger ids.
                String cmd_t = string.Format("NonSqlControlCmd(TUNNEL_ID,CMD_TYPE,ICCard,fingerCRC) values({0},{1},{2},{3})",
                    SrcController.tunnelIndex,
                            (int)cmd.cmdType,
                            employee.newCardId,
                           employee.newFingerId);

                Dictionary<string, String> args = new Dictionary<string, string>();
                // args repeats those values under TUNNEL_ID, ICCard and fingerCRC, and adds Wi for
                // the employee sid and TunneId for the tunnel's id.
                args.Add("TUNNEL_ID", SrcController.tunnelIndex.ToString());
                args.Add("CMD_TYPE", DalsaVo.EnumToString.GetName(TorriMex.Basic.SysaniaMessageType.ControlCmd));
                args.Add("ICCard", employee.newCardId.ToString());
                args.Add("Wi", employee.sid.ToString());
                args.Add("TunneId", SrcController.id.ToString());
                args.Add("fingerCRC", employee.newFingerId.ToString());
                // The last argument is the command type formatted as hexadecimal.
                res = cmd.excuteCmd(cmd_t, args, DalsaVo.EnumToString.GetName(TorriMex.Basic.SysaniaMessageType.ControlCmd), ((CmdType)cmd.cmdType).ToString("X"));
                if (res)
                {
                    // Success restores the caption and Free. Failure leaves Free false with a
                    // retry hint on the button.
                    UserMessageBox.msgCall("执行成功！", "系统消息", UserMessageBox.UserMessageBoxType.Info);
                    BtText2 = "指纹下发";
                    Free = true;
                }
                else
                {
                    UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
                    BtText2 = "执行失败，关闭后请重试！";
                }
            });
        }


        private void doStart()
        {
            // Same flow as doIssuedByTheFingerprint, but it sends RequestToUploadFingerprint and
            // changes BtText instead of BtText2.
            if (employee == null || employee.sid < 1  || SrcController == null || string.IsNullOrEmpty(SrcController.deviceName))
            {
                UserMessageBox.Info("请选择设备通道以及人员", "系统信息");
                return;
            }
            bool res = false;
            System.Threading.ThreadPool.QueueUserWorkItem((s) =>
            {
                BtText = "操作中,请稍等...";
                Free = false;
                NonSqlControlCmd cmd = new NonSqlControlCmd();
                cmd.cmdType = CmdType.RequestToUploadFingerprint;
                String cmd_t = string.Format("NonSqlControlCmd(TUNNEL_ID,CMD_TYPE,ICCard,fingerCRC) values({0},{1},{2},{3})",
                    SrcController.tunnelIndex,
                            (int)cmd.cmdType,
                            employee.newCardId,
                           employee.newFingerId);

                Dictionary<string, String> args = new Dictionary<string, string>();
                // The argument set matches the issue command key for key, so the receiving side
                // tells the two apart only by the command type.
                args.Add("TUNNEL_ID", SrcController.tunnelIndex.ToString());
                args.Add("CMD_TYPE", DalsaVo.EnumToString.GetName(TorriMex.Basic.SysaniaMessageType.ControlCmd));
                args.Add("ICCard", employee.newCardId.ToString());
                args.Add("Wi", employee.sid.ToString());
                args.Add("TunneId", SrcController.id.ToString());
                args.Add("fingerCRC", employee.newFingerId.ToString());
                res = cmd.excuteCmd(cmd_t, args, DalsaVo.EnumToString.GetName(TorriMex.Basic.SysaniaMessageType.ControlCmd), ((CmdType)cmd.cmdType).ToString("X"));
                // Success shows a message, restores the caption and sets Free. Failure keeps Free
                // false until the window is closed.
                if (res)
                {
                    UserMessageBox.msgCall("执行成功！", "系统消息", UserMessageBox.UserMessageBoxType.Info);
                    BtText = "请求上传";
                    Free = true;
                }
                else
                {
                    UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
                    BtText = "执行失败，关闭后请重试！";
                }
            });
        }
        #endregion


    }
}
