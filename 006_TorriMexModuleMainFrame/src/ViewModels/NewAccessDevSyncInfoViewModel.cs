/*
 * Runs a child window that sends sync commands for the new-access device held by the selected tree
 * node, and tracks their progress. A button parameter sets currentExecBtnType and picks a builder.
 * The builder queues a NonSqlControlCmd on the thread pool, with device and tunnel arguments taken
 * from the device or from a tunnel chosen through GetSrcCommand. Replies come back through the
 * GetNetWorkData event. ReturnGateLog messages with popup type 99 open or update a progress dialog
 * that gets this object as its retry logic, and ReturnDeviceVersion messages fill
 * CurrentDevVersionInfo. A one-second timer counts down while the dialog is open, and Close
 * disposes the timer and removes the handler.
 */
using DalsaVo;
using TorriMex.Common;
using TorriMex.Common.Events.NetWorkData;
using TorriMex.Module.Message;
using TorriMex.Module.NewAccessSystem.CustomUserControl.Model;
using TorriMex.Module.NewAccessSystem.ProgressBarRetryLogic;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.ServiceOperation.Region;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Basic;
using Microsoft.Practices.Prism.Commands;
using Unity.Resolution;
using System;
using System.Collections.Generic;
using System.Threading;
namespace TorriMex.Module.MainFrame.ViewModels
{
	public class NewAccessDevSyncInfoViewModel : ChildWindowViewModelBase, IProgressBarRetryLogic
	{
		private DelegateCommand<string> _getControllerCommand;

		/// <summary>
		/// Tunnel picked through the non-fingerprint selection; doSyncDevEventsCmd for type 2 and
		/// doSyncDevPriCmd read it.
		/// </summary>
		private AccessTunnel _srcController;

		/// <summary>
		/// Tunnel picked through the fingerprint selection; doSyncDevFGCmd accepts it only with a
		/// finger or face lock type.
		/// </summary>
		private AccessTunnel _fingerNewAccessTunnel;

		/// <summary>
		/// Backs the bound isEnabled flag: each command worker sets it false when it starts, and
		/// most incoming network messages set it back to true.
		/// </summary>
		private bool _isEnabled = true;

		private DelegateCommand<string> _syncDevCmd;

		/// <summary>
		/// Static, so all instances share one cached value per version, loaded from AppConfig on
		/// the first non-blank read.
		/// </summary>
		private static string _gatewayVersion;

		private static string _devVersion3;

		private static string _devVersion2;

		private string _currentDevVersionInfo;

		/// <summary>
		/// Model of the progress dialog opened by the first type-99 gate log. Later type-99
		/// messages update it, and timerCallFun and Close read it; this class never sets it back to
		/// null.
		/// </summary>
		private TextBlockProgressBarModel tempProBarModel = null;

		/// <summary>
		/// Created by the first initTimer and reused after that through Change; cleanTimer disposes
		/// it and sets it back to null.
		/// </summary>
		private System.Threading.Timer timer = null;

		public NewAccessDevice device
		{
			get;
			set;
		}

		public TreeViewModel CurrentNode
		{
			get;
			set;
		}

		/// <summary>
		/// Last button type set by doStartSyncDevInfo (1, 2, 3, 4 or 16). doRetryComm replays the
		/// matching command from it, and two builders branch on it, so it must be set before a
		/// builder runs.
		/// </summary>
		public int currentExecBtnType
		{
			get;
			set;
		}

		public string devName
		{
			get;
			set;
		}

		public bool isEnabled
		{
			get
			{
				return this._isEnabled;
			}
			set
			{
				this._isEnabled = value;
				base.RaisePropertyChanged("isEnabled");
			}
		}

		/// <summary>
		/// The node must hold a NewAccessDevice; a ControllerRegion node shows an error and closes
		/// before subscribing, any other type shows an error and closes, but still subscribes
		/// below.
		/// </summary>
		public NewAccessDevSyncInfoViewModel(TreeViewModel node) : base(WindowNames.NewAccessDevSyncInfo)
		{
			this.CurrentNode = node;
			if (this.CurrentNode.data is ControllerRegion)
			{
				UserMessageBox.Error("请选择设备！", "错误");
				this.Close();
				return;
			}
			if (this.CurrentNode.data is NewAccessDevice)
			{
				this.device = (this.CurrentNode.data as NewAccessDevice);
				this.devName = this.device.deviceName;
			}
			else
			{
				UserMessageBox.Error("请选择新门禁设备！", "错误");
				this.Close();
			}
			// Close removes this same handler again, so keep the two in step.
			base.EventAggregator.GetEvent<GetNetWorkData>().Subscribe(new Action<SysaNiaMessageData>(this.backgroundTreeData));
		}

		/// <summary>
		/// Handles every GetNetWorkData message and ignores those whose desData is null.
		/// ReturnGateLog with popup type 99 either opens a progress dialog, when none is showing,
		/// or updates the current model. ReturnDeviceVersion with businessType 10 stores the
		/// version text. Gate logs with any other popup type leave isEnabled unchanged, while every
		/// other message type only re-enables the buttons.
		/// </summary>
		private void backgroundTreeData(SysaNiaMessageData data)
		{
			if (data.desData != null)
			{
				if (data.type == SysaniaMessageType.ReturnGateLog)
				{
					if (data.popupEventModelType == 99 && !CommonTextBlockProgressBarViewModel.IsShowing)
					{
						// The model is built and the dialog shown through the UI dispatcher. The
						// timer starts before doShowDialog so the countdown runs while the dialog
						// is open, and stopTimer follows once doShowDialog returns.
						base.InvokeWaitOnUIDispatcher(delegate
						{
							CommonTextBlockProgressBarViewModel commonTextBlockProgressBarViewModel = null;
							this.tempProBarModel = new TextBlockProgressBarModel();
							this.tempProBarModel.GroupTitle = data.getRegexData("GroupTitle");
							this.tempProBarModel.Text = data.getRegexData("Text");
							this.tempProBarModel.CancelToEnable = true;
							this.tempProBarModel.ResendToEnable = true;
							this.tempProBarModel.finishedAction += new Action<TextBlockProgressBarModel>(this.progressFinishedCallBack);
							int maximum = 0;
							if (int.TryParse(data.getRegexData("Maximum"), out maximum))
							{
								// The bar gets five steps more than the server value, while
								// serverWaitingTime keeps the raw value as the countdown length: a
								// Maximum of 30 gives a bar maximum of 35 and a 30-second
								// countdown. Text that does not parse leaves both unchanged.
								this.tempProBarModel.Maximum = maximum + 5;
								this.serverWaitingTime = maximum;
							}
							int minimum = 0;
							if (int.TryParse(data.getRegexData("Minimum"), out minimum))
							{
								this.tempProBarModel.Minimum = minimum;
							}
							int currentValue = 0;
							if (int.TryParse(data.getRegexData("CurrentValue"), out currentValue))
							{
								this.tempProBarModel.CurrentValue = currentValue;
							}
							// First tick after 2 s, then one each second. The model is passed as
							// timer state so the type check in timerCallFun passes.
							this.initTimer(2000, 1000, this.tempProBarModel);
							commonTextBlockProgressBarViewModel = this.doShowDialog<CommonTextBlockProgressBarViewModel>(new ParameterOverride[]
							{
								new ParameterOverride("progressBarInfo", this.tempProBarModel),
								new ParameterOverride("proLogic", this)
							});
							this.stopTimer();
						});
						this.isEnabled = true;
						return;
					}
					// A dialog is already showing, so the new limits and text go into the existing
					// model. initTimer runs before Maximum is parsed, so the countdown it refills
					// uses the previous serverWaitingTime. Without a model, only the buttons are
					// re-enabled.
					if (data.popupEventModelType == 99)
					{
						if (this.tempProBarModel != null)
						{
							this.initTimer(2000, 1000, this.tempProBarModel);
							int serverWaitingTime = 0;
							if (int.TryParse(data.getRegexData("Maximum"), out serverWaitingTime))
							{
								this.tempProBarModel.Maximum = serverWaitingTime + 5;
								this.serverWaitingTime = serverWaitingTime;
							}
							int minimum = 0;
							if (int.TryParse(data.getRegexData("Minimum"), out minimum))
							{
								this.tempProBarModel.Minimum = minimum;
							}
							int currentValue = 0;
							if (int.TryParse(data.getRegexData("CurrentValue"), out currentValue))
							{
								this.tempProBarModel.CurrentValue = currentValue;
							}
							this.tempProBarModel.addTextMsg(data.getRegexData("Text"));
						}
						this.isEnabled = true;
						return;
					}
					return;
				}
				else
				{
					if (data.type != SysaniaMessageType.ReturnDeviceVersion)
					{
						this.isEnabled = true;
						return;
					}
					// Only businessType 10 sets the version text, stored as desData's string form.
					if (data.businessType == 10)
					{
						Logger.Debug(string.Format("当前的版本信息:{0}", data.desData));
						this.CurrentDevVersionInfo = data.desData.ToString();
					}
					this.isEnabled = true;
					return;
				}
			}
		}

		/// <summary>
		/// Runs the given action first, if there is one, then hands back doRetryComm as the handler
		/// the progress dialog calls on resend.
		/// </summary>
		public Action<TextBlockProgressBarModel> doRetryCommAction(Action action)
		{
			if (action != null)
			{
				action();
			}
			return new Action<TextBlockProgressBarModel>(this.doRetryComm);
		}

		/// <summary>
		/// After confirmation, resends the command of the last button: 1 is the fingerprint sync, 2
		/// and 4 the events sync, 3 the privilege command. Type 16 or any other value sends
		/// nothing. Resend is enabled again on the model in every case.
		/// </summary>
		public void doRetryComm(TextBlockProgressBarModel progressModel)
		{
			if (UserMessageBox.Confirm("确认重发远程指令？", "系统信息"))
			{
				if (this.currentExecBtnType == 1)
				{
					this.doSyncDevFGCmd();
				}
				else if (this.currentExecBtnType == 2 || this.currentExecBtnType == 4)
				{
					this.doSyncDevEventsCmd();
				}
				else if (this.currentExecBtnType == 3)
				{
					this.doSyncDevPriCmd();
				}
			}
			progressModel.ResendToEnable = true;
		}

		public Action doCancelCommAction(Action action)
		{
			if (action != null)
			{
				return action;
			}
			return null;
		}

		public DelegateCommand<string> GetSrcCommand
		{
			get
			{
				if (this._getControllerCommand == null)
				{
					this._getControllerCommand = new DelegateCommand<string>(new Action<string>(this.getController), null);
				}
				return this._getControllerCommand;
			}
		}

		public AccessTunnel SrcController
		{
			get
			{
				return this._srcController;
			}
			set
			{
				this._srcController = value;
				base.RaisePropertyChanged("SrcController");
			}
		}

		public AccessTunnel FingerNewAccessTunnel
		{
			get
			{
				return this._fingerNewAccessTunnel;
			}
			set
			{
				this._fingerNewAccessTunnel = value;
				base.RaisePropertyChanged("FingerNewAccessTunnel");
			}
		}

		/// <summary>
		/// Opens a single-select tunnel dialog filtered by the current device's sid. The
		/// fingerprint-device parameter limits lock types to the text "2,4" and fills
		/// FingerNewAccessTunnel. Any other parameter passes an empty lock-type filter and fills
		/// SrcController. A null or empty selection keeps the previous tunnel.
		/// </summary>
		private void getController(string param)
		{
			SelectNewAccessViewModel selectNewAccessViewModel = null;
			if ("指纹门禁设备".Equals(param))
			{
				selectNewAccessViewModel = base.doShowDialog<SelectNewAccessViewModel>(new ParameterOverride[]
				{
					new ParameterOverride("mutileSelect", false),
					new ParameterOverride("emWI", 0),
					new ParameterOverride("lockType", 2 + "," + 4),
					new ParameterOverride("devId", this.device.sid.ToString())
				});
				if (selectNewAccessViewModel.SelectedList != null && selectNewAccessViewModel.SelectedList.Count > 0)
				{
					this.FingerNewAccessTunnel = selectNewAccessViewModel.SelectedList[0];
					return;
				}
			}
			else
			{
				selectNewAccessViewModel = base.doShowDialog<SelectNewAccessViewModel>(new ParameterOverride[]
				{
					new ParameterOverride("mutileSelect", false),
					new ParameterOverride("emWI", 0),
					new ParameterOverride("lockType", ""),
					new ParameterOverride("devId", this.device.sid.ToString())
				});
				if (selectNewAccessViewModel.SelectedList != null && selectNewAccessViewModel.SelectedList.Count > 0)
				{
					this.SrcController = selectNewAccessViewModel.SelectedList[0];
				}
			}
		}

		public DelegateCommand<string> SyncDevCmd
		{
			get
			{
				if (this._syncDevCmd == null)
				{
					this._syncDevCmd = new DelegateCommand<string>(new Action<string>(this.doStartSyncDevInfo), null);
				}
				return this._syncDevCmd;
			}
		}

		/// <summary>
		/// Stores the type before calling the builder, because the builders and doRetryComm read
		/// the field. "2" and "4" share doSyncDevEventsCmd, and any other string does nothing.
		/// </summary>
		public void doStartSyncDevInfo(string btnType)
		{
			if ("1".Equals(btnType))
			{
				this.currentExecBtnType = 1;
				this.doSyncDevFGCmd();
				return;
			}
			if ("2".Equals(btnType))
			{
				this.currentExecBtnType = 2;
				this.doSyncDevEventsCmd();
				return;
			}
			if ("3".Equals(btnType))
			{
				this.currentExecBtnType = 3;
				this.doSyncDevPriCmd();
				return;
			}
			if ("4".Equals(btnType))
			{
				this.currentExecBtnType = 4;
				this.doSyncDevEventsCmd();
				return;
			}
			if ("16".Equals(btnType))
			{
				this.currentExecBtnType = 16;
				this.doUploadDeviceVersionInfo();
			}
		}

		/// <summary>
		/// Refuses unless a device exists and the type is 16. On a worker thread it sends
		/// NEW_ACCESS_UPDATE_DEVICE_VERSION to the device itself, then shows a success or failure
		/// message through msgCall.
		/// </summary>
		private void doUploadDeviceVersionInfo()
		{
			if (this.device == null || this.currentExecBtnType != 16)
			{
				UserMessageBox.Info("请选择门禁设备", "系统信息");
				return;
			}
			bool isSuccess = false;
			ThreadPool.QueueUserWorkItem(delegate(object s)
			{
				this.isEnabled = false;
				NonSqlControlCmd nonSqlControlCmd = new NonSqlControlCmd(CmdType.NEW_ACCESS_UPDATE_DEVICE_VERSION);
				string remark = string.Format("", new object[0]);
				Dictionary<string, string> cmdArgsDic = new Dictionary<string, string>
				{
					{
						"cmdEnum",
						99.ToString()
					},
					{
						"CMD_TYPE",
						EnumToString.GetName(SysaniaMessageType.SaveDevicePrivilege)
					}
				};
				if (this.currentExecBtnType == 16)
				{
					// Sends the deviceId text without any "0x": a text of 0x1A goes out as 1A.
					// Tunnel index 1, tunnel id 0 and communication mode 1 are fixed values here.
					cmdArgsDic.Add("devDid", this.device.deviceId.ToString().Replace("0x", ""));
					cmdArgsDic.Add("devSid", this.device.sid.ToString());
					cmdArgsDic.Add("tunnelIndex", 1.ToString());
					cmdArgsDic.Add("tunnelID", 0.ToString());
					cmdArgsDic.Add("communicationMode", 1.ToString());
				}
				isSuccess = nonSqlControlCmd.excuteCmd(remark, cmdArgsDic, EnumToString.GetName(SysaniaMessageType.SaveDevicePrivilege), null);
				if (isSuccess)
				{
					UserMessageBox.msgCall("通过设备版本执行成功！", "系统消息", UserMessageBox.UserMessageBoxType.Msg);
					return;
				}
				UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
			});
		}

		/// <summary>
		/// Needs a fingerprint or face tunnel. Sends NEW_ACCESS_SYNCHRONIZE_FP_INFO with that
		/// tunnel's device, index and id, and shows a message only when excuteCmd returns false.
		/// </summary>
		private void doSyncDevFGCmd()
		{
			if (this.FingerNewAccessTunnel == null || (this.FingerNewAccessTunnel.lockType != LockType.FINGER_ACCESS_CTRL && this.FingerNewAccessTunnel.lockType != LockType.FACE_ACCESS_CTRL))
			{
				UserMessageBox.Info("请选择门禁设备通道", "系统信息");
				return;
			}
			bool isSuccess = false;
			ThreadPool.QueueUserWorkItem(delegate(object s)
			{
				this.isEnabled = false;
				NonSqlControlCmd nonSqlControlCmd = new NonSqlControlCmd(CmdType.NEW_ACCESS_SYNCHRONIZE_FP_INFO);
				string remark = string.Format("", new object[0]);
				Dictionary<string, string> cmdArgsDic = new Dictionary<string, string>
				{
					{
						"devDid",
						this.FingerNewAccessTunnel.device.deviceId.ToString().Replace("0x", "")
					},
					{
						"devSid",
						this.FingerNewAccessTunnel.device.sid.ToString()
					},
					{
						"cmdEnum",
						99.ToString()
					},
					{
						"tunnelIndex",
						this.FingerNewAccessTunnel.tunnelIndex.ToString()
					},
					{
						"CMD_TYPE",
						EnumToString.GetName(SysaniaMessageType.SaveDevicePrivilege)
					},
					{
						"tunnelID",
						this.FingerNewAccessTunnel.id.ToString()
					}
				};
				isSuccess = nonSqlControlCmd.excuteCmd(remark, cmdArgsDic, EnumToString.GetName(SysaniaMessageType.SaveDevicePrivilege), null);
				if (isSuccess)
				{
					return;
				}
				UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
			});
		}

		/// <summary>
		/// Any type other than 4 needs SrcController and uses its device, index and id. Type 4
		/// needs no tunnel and addresses the device itself with the same fixed tunnel values as the
		/// version upload.
		/// </summary>
		private void doSyncDevEventsCmd()
		{
			if (this.SrcController == null && this.currentExecBtnType != 4)
			{
				UserMessageBox.Info("请选择门禁设备通道", "系统信息");
				return;
			}
			bool isSuccess = false;
			ThreadPool.QueueUserWorkItem(delegate(object s)
			{
				this.isEnabled = false;
				NonSqlControlCmd nonSqlControlCmd = new NonSqlControlCmd(CmdType.NEW_ACCESS_SYNCHRONIZE_SWIPE_RECORD);
				string remark = string.Format("", new object[0]);
				Dictionary<string, string> cmdArgsDic = new Dictionary<string, string>
				{
					{
						"cmdEnum",
						99.ToString()
					},
					{
						"CMD_TYPE",
						EnumToString.GetName(SysaniaMessageType.SaveDevicePrivilege)
					}
				};
				if (this.currentExecBtnType == 4)
				{
					cmdArgsDic.Add("devDid", this.device.deviceId.ToString().Replace("0x", ""));
					cmdArgsDic.Add("devSid", this.device.sid.ToString());
					cmdArgsDic.Add("tunnelIndex", 1.ToString());
					cmdArgsDic.Add("tunnelID", 0.ToString());
					cmdArgsDic.Add("communicationMode", 1.ToString());
				}
				else
				{
					cmdArgsDic.Add("devDid", this.SrcController.device.deviceId.ToString().Replace("0x", ""));
					cmdArgsDic.Add("devSid", this.SrcController.device.sid.ToString());
					cmdArgsDic.Add("tunnelIndex", this.SrcController.tunnelIndex.ToString());
					cmdArgsDic.Add("tunnelID", this.SrcController.id.ToString());
				}
				isSuccess = nonSqlControlCmd.excuteCmd(remark, cmdArgsDic, EnumToString.GetName(SysaniaMessageType.SaveDevicePrivilege), null);
				if (isSuccess)
				{
					return;
				}
				UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
			});
		}

		/// <summary>
		/// Sends NEW_ACCESS_DELETE_DEVICE_PRIVILEGE for SrcController; unlike the other builders,
		/// cmdEnum is 1 instead of 99.
		/// </summary>
		private void doSyncDevPriCmd()
		{
			if (this.SrcController == null)
			{
				UserMessageBox.Info("请选择门禁设备通道", "系统信息");
				return;
			}
			bool isSuccess = false;
			ThreadPool.QueueUserWorkItem(delegate(object s)
			{
				this.isEnabled = false;
				NonSqlControlCmd nonSqlControlCmd = new NonSqlControlCmd(CmdType.NEW_ACCESS_DELETE_DEVICE_PRIVILEGE);
				string remark = string.Format("", new object[0]);
				Dictionary<string, string> cmdArgsDic = new Dictionary<string, string>
				{
					{
						"devDid",
						this.SrcController.device.deviceId.ToString().Replace("0x", "")
					},
					{
						"devSid",
						this.SrcController.device.sid.ToString()
					},
					{
						"cmdEnum",
						1.ToString()
					},
					{
						"tunnelIndex",
						this.SrcController.tunnelIndex.ToString()
					},
					{
						"CMD_TYPE",
						EnumToString.GetName(SysaniaMessageType.SaveDevicePrivilege)
					},
					{
						"tunnelID",
						this.SrcController.id.ToString()
					}
				};
				isSuccess = nonSqlControlCmd.excuteCmd(remark, cmdArgsDic, EnumToString.GetName(SysaniaMessageType.SaveDevicePrivilege), null);
				if (isSuccess)
				{
					return;
				}
				UserMessageBox.msgCall("执行失败！", "系统消息", UserMessageBox.UserMessageBoxType.Error);
			});
		}

		/// <summary>
		/// Seconds left in the countdown; timerCallFun takes one off per tick.
		/// </summary>
		private int watingSeconds
		{
			get;
			set;
		}

		/// <summary>
		/// Countdown length from the last parsed Maximum; it stays 0 until one parses.
		/// </summary>
		private int serverWaitingTime
		{
			get;
			set;
		}

		/// <summary>
		/// Refills the countdown from serverWaitingTime, or 180 seconds when that is not positive.
		/// </summary>
		public void resetWaitingTimer()
		{
			this.watingSeconds = ((this.serverWaitingTime > 0) ? this.serverWaitingTime : 180);
		}

		/// <summary>
		/// Refills the countdown, then creates the timer on first use or reschedules the existing
		/// one. The state object is fixed at creation, so later calls keep the first model as
		/// state.
		/// </summary>
		private void initTimer(int dueTime, int period, object state = null)
		{
			this.resetWaitingTimer();
			if (this.timer == null)
			{
				this.timer = new System.Threading.Timer(new TimerCallback(this.timerCallFun), state, dueTime, period);
				return;
			}
			this.timer.Change(dueTime, period);
		}

		/// <summary>
		/// Each tick while seconds remain takes one off, writes the count into the close-button
		/// text and advances the bar by one: 30 left becomes 29, shown as " 29 - " followed by the
		/// close label. At zero, or when the state is not a progress model, the timer stops and the
		/// button shows the timeout text.
		/// </summary>
		public void timerCallFun(object obj)
		{
			Console.WriteLine(string.Format("同步设备信息 定时器调用：{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
			if (this.tempProBarModel != null)
			{
				TextBlockProgressBarModel progressModel = this.tempProBarModel;
				if (this.watingSeconds > 0 && obj is TextBlockProgressBarModel)
				{
					int remaining = this.watingSeconds;
					this.watingSeconds = remaining - 1;
					progressModel.BtText2 = " " + this.watingSeconds + " - 关闭 ";
					progressModel.addCurrentValue(1);
					return;
				}
				this.stopTimer();
				progressModel.BtText2 = " 指令执行超时 ";
			}
		}

		/// <summary>
		/// Attached to the model's finishedAction in backgroundTreeData; ends the countdown.
		/// </summary>
		public void progressFinishedCallBack(TextBlockProgressBarModel progressModel)
		{
			this.stopTimer();
		}

		/// <summary>
		/// Change(-1, -1) disables the timer without disposing it, so initTimer can restart it
		/// later; the countdown is refilled as well.
		/// </summary>
		public void stopTimer()
		{
			this.resetWaitingTimer();
			if (this.timer != null)
			{
				this.timer.Change(-1, -1);
			}
		}

		/// <summary>
		/// Stops and disposes the timer; the next initTimer builds a new one.
		/// </summary>
		public void cleanTimer()
		{
			this.stopTimer();
			if (this.timer != null)
			{
				this.timer.Dispose();
				this.timer = null;
			}
		}

		/// <summary>
		/// A blank cache reloads from AppConfig on read, and a write updates both the cache and
		/// AppConfig. DevVersion3 and DevVersion2 below work the same way.
		/// </summary>
		public string GatewayVersion
		{
			get
			{
				if (string.IsNullOrWhiteSpace(NewAccessDevSyncInfoViewModel._gatewayVersion))
				{
					NewAccessDevSyncInfoViewModel._gatewayVersion = AppConfig.Instance.GatewayVersion;
				}
				return NewAccessDevSyncInfoViewModel._gatewayVersion;
			}
			set
			{
				NewAccessDevSyncInfoViewModel._gatewayVersion = value;
				AppConfig.Instance.GatewayVersion = value;
			}
		}

		public string DevVersion3
		{
			get
			{
				if (string.IsNullOrWhiteSpace(NewAccessDevSyncInfoViewModel._devVersion3))
				{
					NewAccessDevSyncInfoViewModel._devVersion3 = AppConfig.Instance.DevVersion3;
				}
				return NewAccessDevSyncInfoViewModel._devVersion3;
			}
			set
			{
				NewAccessDevSyncInfoViewModel._devVersion3 = value;
				AppConfig.Instance.DevVersion3 = value;
			}
		}

		public string DevVersion2
		{
			get
			{
				if (string.IsNullOrWhiteSpace(NewAccessDevSyncInfoViewModel._devVersion2))
				{
					NewAccessDevSyncInfoViewModel._devVersion2 = AppConfig.Instance.DevVersion2;
				}
				return NewAccessDevSyncInfoViewModel._devVersion2;
			}
			set
			{
				NewAccessDevSyncInfoViewModel._devVersion2 = value;
				AppConfig.Instance.DevVersion2 = value;
			}
		}

		public string CurrentDevVersionInfo
		{
			get
			{
				return this._currentDevVersionInfo;
			}
			set
			{
				this._currentDevVersionInfo = value;
				base.RaisePropertyChanged("CurrentDevVersionInfo");
			}
		}

		/// <summary>
		/// Asks for confirmation while a progress model exists whose CurrentValue is below Maximum,
		/// and declining keeps the window open. Otherwise the timer is disposed and the network
		/// handler removed before the base close. When the constructor calls this, no model exists
		/// yet, so there is no prompt.
		/// </summary>
		public override void Close()
		{
			if (this.tempProBarModel != null && this.tempProBarModel.CurrentValue < this.tempProBarModel.Maximum && !UserMessageBox.Confirm("务尚未完成，是否强制关闭？", "系统信息"))
			{
				return;
			}
			this.cleanTimer();
			base.EventAggregator.GetEvent<GetNetWorkData>().Unsubscribe(new Action<SysaNiaMessageData>(this.backgroundTreeData));
			base.Close();
		}
	}
}
