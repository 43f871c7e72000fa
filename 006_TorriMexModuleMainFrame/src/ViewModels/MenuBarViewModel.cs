/*
 * Backs the main window's menu bar: it hides or shows the top-level menu items according to the
 * current user's privileges, and it turns a clicked item's header text into the matching window or
 * dialog. It also runs a SIP phone endpoint built on the LumiSoft.Net stack. That endpoint is
 * created and registered with the server at login, places an outgoing call when a SipCallEvent
 * arrives, and screens incoming requests before opening an AnswerCallViewModel window. The fields
 * m_pStack and answerCallView are shared by the outgoing and incoming paths, so one call window
 * exists at a time and later INVITEs are refused as busy.
 */
using TorriMex.Basic;
using TorriMex.Common;

using TorriMex.Module.Controller.ViewModels;
using TorriMex.Module.MainFrame.Events;
using TorriMex.Module.Message;
using TorriMex.Module.User.ViewModels;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.User;
using Unity.Resolution;
using Microsoft.Practices.Prism.Commands;
using DalsaVo;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using TorriMex.Module.NewAccessSystem.ViewModels;
using System.Diagnostics;
using System.Speech.Synthesis;
using TorriMex.ServiceOperation.AccessSystem;
using TorriMex.Module.AccessSystem.ViewModels;
using LumiSoft.Net.SIP;
using LumiSoft.Net.SIP.Stack;
using LumiSoft.Net;
using LumiSoft.Net.SDP;
using LumiSoft.Net.SIP.Message;
using System.Windows.Controls;

namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// Menu handling and the SIP endpoint share this view model, because both are wired up from the
    /// constructor's event subscriptions.
    /// </summary>
    public class MenuBarViewModel : ViewModelBase 
    {
        /// <summary>
        /// Set only by InitCommand; stays null until the view passes its Menu, which then gets the
        /// current level's visibility.
        /// </summary>
        private Menu me = null;
        /// <summary>
        /// Created on first read of InitCommand, so the view always binds to the same command
        /// instance.
        /// </summary>
        private DelegateCommand<Menu> _initCommand;

        /// <summary>
        /// Only subscribes to events; nothing touches the Menu or the SIP stack until the view or
        /// the event aggregator calls in.
        /// </summary>
        public MenuBarViewModel()
        {
            // Raising EnableMenuButtonEvent re-applies privileges to the menu, so any payload sent
            // with the event is ignored.
            EventAggregator.GetEvent<EnableMenuButtonEvent>().Subscribe(doChangeVisible);
            // A SipCallEvent starts an outgoing call through getSipCall.
            EventAggregator.GetEvent<SipCallEvent>().Subscribe(getSipCall);
            // The stack starts at login, so incoming calls reach showCall before any outgoing call.
            EventAggregator.GetEvent<TorriMex.Common.Events.Application.LoginSuccess>().Subscribe(s => initStack());
        }

        /// <summary>
        /// Only the direct children of the Menu are checked. Each item's header text is asked of
        /// ButtonEnableManagement, and an item without the privilege is Collapsed, which hides it
        /// and removes its space, rather than merely disabled.
        /// </summary>
        private void doChangeVisible(object obj)
        {
            // Without the Menu there is nothing to update; doInit applies the level once it comes.
            if (me == null) return;

            foreach (MenuItem item in me.Items)
            {
                // Nested submenu items keep whatever visibility they already have, because only
                // me.Items is walked.
                item.Visibility = (ButtonEnableManagement.Instance.MenuItemHavePri(item.Header.ToString()) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
            }
        }

        /// <summary>
        /// The view executes this with its Menu, which stores the Menu and applies privileges in
        /// one step.
        /// </summary>
        public DelegateCommand<Menu> InitCommand
        {
            get
            {
                if (_initCommand == null)
                    _initCommand = new DelegateCommand<Menu>(doInit);
                return _initCommand;
            }
        }
        /// <summary>
        /// Both doChangeVisible and the later event calls go through the stored Menu, so it is
        /// replaced if the command runs again.
        /// </summary>
        private void doInit(Menu item)
        {
            me = item;
            doChangeVisible(null);
        }

        private DelegateCommand<String> _menuClickCommand;
        /// <summary>
        /// The parameter is the clicked item's header text, which doClick matches exactly against
        /// the case labels.
        /// </summary>
        public DelegateCommand<String> MenuClickCommand
        {
            get
            {
                if (_menuClickCommand == null)
                    _menuClickCommand = new DelegateCommand<String>(doClick);
                return _menuClickCommand;
            }
        }
        /// <summary>
        /// Null, empty or whitespace text is ignored. Any text that matches no case also does
        /// nothing, because the switch has no default branch.
        /// </summary>
        private void doClick(String item)
        {
            if (!String.IsNullOrWhiteSpace(item))
            {
                switch (item)
                {
                    case "用户设置":
                        doShowWindow<UserManagementrViewModel>();
                        break;
                    case "权限设置":
                        doShowWindow<UserVerifyManagementViewModel>();
                        break;
                    case "人员管理":
                        // For the older employee screen, the operation callback always reports
                        // false and newSystem is false. Compare it with the case that opens the
                        // newer employee screen, which passes a real callback and true.
                        doShowWindow<EmployeeManagementViewModel>(
                            new ParameterOverride("operation", new Func<ServiceOperation.AccessSystem.Employee, bool>(s =>
                             {
                                 return false;
                             })), new ParameterOverride("newSystem", false));
                        break;
                    case "绑定人员":
                        // BindingIDViewModel is opened with an empty employee list, CurrentItem 0
                        // and comboReader false.
                        doShowWindow<BindingIDViewModel>(new ParameterOverride("empList", new List<Employee>()),
                             new ParameterOverride("CurrentItem", 0), new ParameterOverride("comboReader", false));
                        break;
                    case "设置卡号组合开门":
                        // Three cases reuse ComboPrivilegeGroupViewModel and differ only in the
                        // IDType passed as bFinger: card, IC card or fingerprint.
                        doShowWindow<ComboPrivilegeGroupViewModel>(new ParameterOverride("bFinger", IDType.CARD_ID));
                        break;
                    case "设置N+1组合开门":
                        doShowWindow<NCardsGroupViewModel>();
                        break;
                    case "设置IC卡号组合开门":
                        doShowWindow<ComboPrivilegeGroupViewModel>(new ParameterOverride("bFinger", IDType.IC_CARD_ID));
                        break;
                    case "设置指纹组合开门":
                        doShowWindow<ComboPrivilegeGroupViewModel>(new ParameterOverride("bFinger", IDType.FINGER_ID));
                        break;
                    case "设置卡号任意组合开门":
                        // As with the combo screens, NGroupViewModel is shared by three cases that
                        // differ only in the IDType argument.
                        doShowWindow<NGroupViewModel>(new ParameterOverride("bFinger", IDType.CARD_ID));
                        break;
                    case "设置IC卡号任意组合开门":
                        doShowWindow<NGroupViewModel>(new ParameterOverride("bFinger", IDType.IC_CARD_ID));
                        break;
                    case "设置指纹任意组合开门":
                        doShowWindow<NGroupViewModel>(new ParameterOverride("bFinger", IDType.FINGER_ID));
                        break;
                    case "文件管理":
                        doShowWindow<CabinFilesViewViewModel>();
                        break;
                    case "烧写语音":
                        // All four burning and upgrade windows get BurningType.Current and an
                        // empty CabinDevice list, so they start with no devices preselected.
                        doShowWindow<BurningVoiceViewModel>(new ParameterOverride("type", BurningType.Current),
                                 new ParameterOverride("deviceList", new List<CabinDevice>()));
                        break;
                    case "烧写新版语音":
                        doShowWindow<BurningNewVoiceViewModel>(new ParameterOverride("type", BurningType.Current),
                                 new ParameterOverride("deviceList", new List<CabinDevice>()));
                        break;
                    case "烧写Led数据":
                        doShowWindow<LedSettingViewModel>(new ParameterOverride("type", BurningType.Current),
                                 new ParameterOverride("deviceList", new List<CabinDevice>()));
                        break;
                    case "固件升级":
                        doShowWindow<UpgradeFirmwareViewModel>(new ParameterOverride("type", BurningType.Current),
                                 new ParameterOverride("deviceList", new List<CabinDevice>()));
                        break;
                    case "基本设置":
                        doShowWindow<BasicSettingsViewModel>();
                        break;
                    case "IP对讲设置":
                        doShowWindow<IPCameaSettingsViewModel>();
                        break;
                    case "浩云IP对讲设置":
                        doShowWindow<IPPhoneSettingsViewModel>();
                        break;
                    case "使用说明":
                        getHelpChm();
                        break;
                    case "关于版本":
                        doShowWindow<AboutViewModel>();
                        break;
                    case "修改公用和胁迫密码":
                        // The name is fully qualified because both imported namespaces contain a
                        // PublicPasswordViewModel; the newer one is opened by a later case.
                        doShowWindow<TorriMex.Module.AccessSystem.ViewModels.PublicPasswordViewModel>();
                        break;
                    case "编辑时段组":
                         doShowWindow<TimeGroupEditViewModel>();
                        break;
                    case "编辑自定义扩展输出":
                        doShowWindow<CabinExpandEditViewModel>();
                        break;
                  
                    case "修改登录密码":
                        // Only the username is filled in on the UserInfo passed as current, taken
                        // from EnvironmentInfo.username.
                        doShowWindow<ChangeUserPasswordViewModel>(new ParameterOverride("current", new UserInfo { username = EnvironmentInfo.username }));
                        break;
                    case "防护舱统计":
                        doShowWindow<TorriMex.Module.Charts.ViewModels.DashBoardViewModel>();
                        break;
                    case "事件统计":
                        doShowWindow<TorriMex.Module.Charts.ViewModels.EventFrequencyViewModel>();
                        break;
                    case "设备统计":
                        doShowWindow<TorriMex.Module.Charts.ViewModels.DeviceListViewModel>();
                        break;
                    case "数据字典":
                        this.doShowDialog<DicManagementViewModel>();
                        break;
                    case "指纹设备设置":
                        this.doShowDialog<FingerDeviceSettingViewModel>();
                        break;
                    case "打开日志":
                        // Any exception from opening the log path is discarded, so a failed open
                        // leaves the click with no visible effect.
                        try
                        {
                            Process.Start(ApplicationFilePath.logFilePath);
                        }
                        catch
                        {
                        }
                        break;
                    case "测试指纹有效性":
                        this.doShowDialog<TorriMex.Module.User.ViewModels.VerifyFingerViewMode>();
                        break;
                    case "设置门禁禁用权限":
                        this.doShowDialog<TorriMex.Module.AccessSystem.ViewModels.AccessValidViewModel>();
                        break;

                    case "新人员管理":
                        doShowWindow<EmployeeManagementViewModel>(
                            new ParameterOverride("operation", new Func<ServiceOperation.AccessSystem.Employee, bool>(s =>
                            {
                                // This callback runs once per employee the screen hands it. It
                                // shows DevicePriManagementViewModel for that employee and, after
                                // ShowDialog returns, reports back whether privileges were
                                // modified.
                                DevicePriManagementViewModel devicePriManagementView = this.getDialog<DevicePriManagementViewModel>();
                                devicePriManagementView.employee = s;
                                devicePriManagementView.ShowDialog();
                                return devicePriManagementView.priIsModdified;
                            })), new ParameterOverride("newSystem", true));
                        
                        break;

                    case "时段列表":
                        this.doShowDialog<TimeGroupManagementViewModel>();
                        break;

                    case "设备时段列表":
                        this.doShowDialog<DeviceTimeGroupViewModel>();
                        break;

                    case "设备排班列表":
                        this.doShowDialog<ScheduleManagementViewModel>();
                        break;

                    case "设备节假日列表":
                        this.doShowDialog<HolidayManagementViewModel>();
                        break;

                    case "公共和胁迫密码":
                        this.doShowDialog<NewAccessSystem.ViewModels.PublicPasswordViewModel>();
                        break;

                    case "组合权限管理":
                        this.doShowDialog<ComboManagementViewModel>();
                        break;

                    #region 本地门禁相关
                    // The local variants come from the NewAccessSystem.Local namespace and are
                    // qualified to keep them apart from the same-named non-local view models, such
                    // as ScheduleManagementViewModel.
                    case "本地时段管理":
                        this.doShowDialog<NewAccessSystem.Local.ViewModels.LocalTimeGroupManagementViewModel>();
                        break;
                        
                    case "本地节假日管理":
                        this.doShowDialog<NewAccessSystem.Local.ViewModels.LocalHolidayManagementViewModel>();
                        break;
                        
                    case "本地排班管理":
                        this.doShowDialog<NewAccessSystem.Local.ViewModels.ScheduleManagementViewModel>();
                        break;
                        
                    case "本地权限管理":
                        this.doShowDialog<NewAccessSystem.Local.ViewModels.LocalDevicePriManagementViewModel>();
                        break;
                        
                    case "本地公共和胁迫密码":
                        this.doShowDialog<NewAccessSystem.Local.ViewModels.LocalPasswordViewModel>();
                        break;
                        
                    case "本地组合权限管理":
                        this.doShowDialog<NewAccessSystem.Local.ViewModels.LocalComboManagementViewModel>();
                        break;

                    case "本地事件查看":
                        this.doShowDialog<NewAccessSystem.Local.ViewModels.LocalEventManagementViewModel>();
                        break;
                    #endregion

                    // Unlike the other cases, this one opens no window and acts on the fingerprint
                    // device directly.
                    case "清空SY指纹库":
                        clearSyDevice();
                        break;
                }
            }
        }

        /// <summary>
        /// Has three outcomes once the user confirms. If the device fails to open, the user is told
        /// to connect it first; if it opens, clearing either succeeds or shows a failure message.
        /// Declining the confirmation does nothing.
        /// </summary>
        private void clearSyDevice()
        {
            if(UserMessageBox.Confirm("是否清空SY指纹设备模板?", "系统信息"))
            {
                if(Sysania.Device.DeviceConfig.Instance.device.Open())
                {
                    if(Sysania.Device.DeviceConfig.Instance.device.clearFingerData())
                    {
                        UserMessageBox.Info("指纹设备已清空！", "系统信息");
                    }
                    else
                    {
                        UserMessageBox.Error("执行失败！", "错误");
                    }
                }
                else
                {
                    UserMessageBox.Error("请先连接SY指纹模块！", "错误");
                }
            }
        }

       

        /// <summary>
        /// 显示帮助文件
        /// </summary>
        private void getHelpChm()
        {
            // For example, a helpPath of C:\App\Help gives C:\App\Help\help.chm, which
            // Process.Start opens with the program associated with .chm files.
            string filePath = Path.Combine(EnvironmentInfo.helpPath, "help.chm");
            try
            {
                System.Diagnostics.Process.Start(filePath);
            }
            catch (Exception ex)
            {
                // Any failure to start the help file, including a missing file, is turned into a
                // SysaniaExceptionNotExit carrying the message and path.
                throw new SysaniaExceptionNotExit("无法找到帮助文件:" + ex.Message + ":" + filePath, ex);
            }
        }

        /// <summary>
        /// Adds nothing to the base loading behaviour.
        /// </summary>
        protected override void doLoading()
        {
            base.doLoading();
        }

        #region 拨打SIP电话
        /// <summary>
        /// Is true only while the registration's state is Registered. Registration_StateChanged
        /// sets it false on every other state.
        /// </summary>
        public Boolean bRegitstered { get; private set; }
        /// <summary>
        /// Is created once by initStack and then shared by registration, outgoing calls and the
        /// incoming request handler.
        /// </summary>
        private SIP_Stack m_pStack;
        /// <summary>
        /// Holds the single call window. While it exists and is not Disposed, getSipCall does
        /// nothing and incoming INVITEs get a busy response.
        /// </summary>
        private AnswerCallViewModel answerCallView;

        /// <summary>
        /// initStack runs first in case login has not yet created the stack. If a call window is
        /// already open the event is dropped; otherwise a new window gets the stack, and if it
        /// initialised, it dials extension 130 at the server's IP address.
        /// </summary>
        private void getSipCall(CabinDevice cabin)
        {
            initStack();
            if (answerCallView == null || answerCallView.Disposed)
            {
                answerCallView = doShowWindow<AnswerCallViewModel>(new ParameterOverride("stack", m_pStack));
                if(answerCallView.initSuccess)
                    answerCallView.InitCalling(new SIP_t_NameAddress("130", AbsoluteUri.Parse("sip:130@" + EnvironmentInfo.ServerIp)));
            }
        }

        /// <summary>
        /// Raised by the registration created in initStack. If the sender is not an
        /// SIP_UA_Registration, the cast exception is logged and bRegitstered keeps its previous
        /// value.
        /// </summary>
        private void Registration_StateChanged(object sender, EventArgs e)
        {
            try
            {
                SIP_UA_Registration registration = (SIP_UA_Registration)sender;
                if (registration.State == SIP_UA_RegistrationState.Registered)
                {
                    bRegitstered = true;
                }
                else
                    bRegitstered = false;
            }
            catch(Exception ex)
            {
                DalsaVo.Logger.Exception("SIP 注册异常", ex);
            }
        }


        /// <summary>
        /// Matches showCall's signature so that InvokeOnUIDispatcher can run it with the server
        /// transaction as its argument.
        /// </summary>
        private delegate void delegateShowWindow(SIP_ServerTransaction transaction);


        /// <summary>
        /// Replaces answerCallView with a new window. The INVITE's transaction goes to the window
        /// only when it initialised; otherwise nothing answers the transaction here.
        /// </summary>
        private void showCall(SIP_ServerTransaction transaction)
        {
            answerCallView = doShowWindow<AnswerCallViewModel>(new ParameterOverride("stack", m_pStack));
            if(answerCallView.initSuccess)
                answerCallView.InitInComingCalling(transaction);
        }

        /// <summary>
        /// Answers every request the stack delivers, except ACK and an accepted INVITE, which gets
        /// no response here. It branches on the request method, and any exception along the way
        /// becomes a 500 response plus a log entry.
        /// </summary>
        private void m_pStack_RequestReceived(object sender, SIP_RequestReceivedEventArgs e)
        {
            try
            {
                // Requests addressed to anything other than a sip: or sips: URI are refused with
                // 416.
                if (!(e.Request.RequestLine.Uri is SIP_Uri))
                {
                    e.ServerTransaction.SendResponse(
                        m_pStack.CreateResponse(SIP_ResponseCodes.x416_Unsupported_URI_Scheme, e.Request));
                    return;
                }

                // Resolve method AOR for request recipient.
                SIP_Uri toUri = (SIP_Uri)e.Request.RequestLine.Uri;
                // Starts as the request URI's address and is replaced by a registration's AOR when
                // one of its contacts equals the request URI. The break only leaves the inner
                // loop, so a later registration can still overwrite it.
                string localAor = toUri.Address;
                foreach (SIP_UA_Registration reg in m_pStack.Registrations)
                {
                    foreach (AbsoluteUri aor in reg.Contacts)
                    {
                        if (toUri.Equals(aor))
                        {
                            localAor = reg.AOR;
                            break;
                        }
                    }
                }

                Console.WriteLine(e.Request.RequestLine.Method);
                // Instant messages are always refused with 606.
                if (e.Request.RequestLine.Method == SIP_Methods.MESSAGE)
                {
                    e.ServerTransaction.SendResponse(
                        m_pStack.CreateResponse(SIP_ResponseCodes.x606_Not_Acceptable + "不接收即时信息聊天", e.Request));
                }
                else if (e.Request.RequestLine.Method == SIP_Methods.INVITE)
                {
                    // A null Dialog marks a new INVITE. An INVITE inside an existing dialog is
                    // answered with 500.
                    if (e.Dialog == null)
                    {
                        // An open, undisposed call window means a call is already in progress, so
                        // the new caller gets 600 Busy Everywhere.
                        if (answerCallView != null && answerCallView.Disposed == false)
                        {
                            e.ServerTransaction.SendResponse(
                                m_pStack.CreateResponse(SIP_ResponseCodes.x600_Busy_Everywhere, e.Request));
                            return;
                        }

                        // Reject call without SDP offer. We don't support offerless calls.
                        if (e.Request.ContentType == null ||
                            e.Request.ContentType.ToLower().IndexOf("application/sdp") == -1)
                        {
                            e.ServerTransaction.SendResponse(
                                m_pStack.CreateResponse(
                                    SIP_ResponseCodes.x606_Not_Acceptable + ": We don't accpet SDP offerless calls.",
                                    e.Request));
                            return;
                        }

                        // Parse SDP offer.
                        SDP_Message sdpOffer = SDP_Message.Parse(
                            Encoding.UTF8.GetString(e.Request.Data));
                        // See if we can support any media.
                        bool supportMedia = false;
                        // One supported media description is enough to accept the offer; the loop
                        // stops at the first one SipUtils accepts.
                        foreach (SDP_MediaDescription media in sdpOffer.MediaDescriptions)
                        {
                            if (SipUtils.Instance.CanSupportMedia(media))
                            {
                                supportMedia = true;
                                break;
                            }
                        }

                        // We don't support any of the offered SDP media.
                        if (!supportMedia)
                        {
                            e.ServerTransaction.SendResponse(
                                m_pStack.CreateResponse(
                                    SIP_ResponseCodes.x606_Not_Acceptable, e.Request));
                            return;
                        }


                        // The window is opened through the UI dispatcher rather than directly, and
                        // the transaction is handed to it, so any final response comes from the
                        // call window.
                        this.InvokeOnUIDispatcher(new delegateShowWindow(showCall), e.ServerTransaction);
                    }
                    else
                    {
                        e.ServerTransaction.SendResponse(
                            m_pStack.CreateResponse(SIP_ResponseCodes.x500_Server_Internal_Error, e.Request));
                    }
                }
                else if (e.Request.RequestLine.Method == SIP_Methods.CANCEL)
                {
                    // A CANCEL that matches a pending server transaction cancels it and gets 200
                    // OK; one with no match gets 481.
                    SIP_ServerTransaction byeTransaction =
                        m_pStack.TransactionLayer.MatchCancelToTransaction(e.Request);
                    if (byeTransaction != null)
                    {
                        byeTransaction.Cancel();
                        e.ServerTransaction.SendResponse(m_pStack.CreateResponse(SIP_ResponseCodes.x200_Ok, e.Request));
                    }
                    else
                    {
                        e.ServerTransaction.SendResponse(
                            m_pStack.CreateResponse(SIP_ResponseCodes.x481_Call_Transaction_Does_Not_Exist, e.Request));
                    }
                }
                else if (e.Request.RequestLine.Method == SIP_Methods.BYE)
                {
                    // Every BYE that reaches this handler is answered with 481.
                    e.ServerTransaction.SendResponse(
                        m_pStack.CreateResponse(SIP_ResponseCodes.x481_Call_Transaction_Does_Not_Exist, e.Request));
                }
                else if (e.Request.RequestLine.Method == SIP_Methods.ACK)
                {
                    // rfc 3261 8.2.6 If ACK doesn't match to INVITE, UAS MUST not respond to it.
                }
                else
                {
                    // Any other method, such as OPTIONS or REGISTER, gets 501 Not Implemented.
                    e.ServerTransaction.SendResponse(
                        m_pStack.CreateResponse(SIP_ResponseCodes.x501_Not_Implemented, e.Request));
                }

            }
            catch(Exception ex)
            {
                // Answers the request with 500 even when the failure happened after a response was
                // already sent.
                e.ServerTransaction.SendResponse(
                        m_pStack.CreateResponse(SIP_ResponseCodes.x500_Server_Internal_Error, e.Request));
                DalsaVo.Logger.Exception("接收SIP信息出错", ex);
            }
        }



        /// <summary>
        /// The null check makes repeated calls from login and from getSipCall reuse one stack and
        /// one registration.
        /// </summary>
        private void initStack()
        {
            if (m_pStack == null)
            {
                m_pStack = new SIP_Stack();
                // Both handlers are attached before Start, so errors and requests raised once the
                // stack is running reach them.
                m_pStack.Error += m_pStack_Error;
                m_pStack.RequestReceived += m_pStack_RequestReceived;
                // The stack listens on UDP port 5061 on any local address.
                m_pStack.BindInfo = new IPBindInfo[]{
                    new IPBindInfo("",BindInfoProtocol.UDP,System.Net.IPAddress.Any,5061),
                };
                m_pStack.Start();

                // Registers the AOR 120 at the server's IP address with the registrar on port 5060
                // of the same host, uses sip:120@auto-allocate as the contact, and passes 1000 as
                // the expiry.
                SIP_UA_Registration reg = m_pStack.CreateRegistration(SIP_Uri.Parse("sip:" + EnvironmentInfo.ServerIp + ":5060"), "120@" + EnvironmentInfo.ServerIp, AbsoluteUri.Parse("sip:120@auto-allocate"), 1000);
                reg.StateChanged += Registration_StateChanged;
                // true asks the stack to keep refreshing the registration, and each state change
                // updates bRegitstered through Registration_StateChanged.
                reg.BeginRegister(true);
            }
        }

        /// <summary>
        /// Stack errors are only written to the console, and the stack keeps running.
        /// </summary>
        private void m_pStack_Error(object sender, ExceptionEventArgs e)
        {
            Console.WriteLine("Error: " + e.Exception.ToString());
        }
        #endregion
    }
}
