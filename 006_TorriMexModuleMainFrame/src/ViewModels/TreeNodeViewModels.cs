/*
 * Tree-node view models for access devices, cabins, lockers, tunnels and the undefined region.
 * Each device model maps the device's currentStatus to a status icon path and adds its
 * context-menu items after the base ones in initMenuItem. Several items depend on mainDev, which
 * TunnelNodeViewModel forces to false. TunnelNodeViewModel builds on the new-access device model
 * of its tunnel's device but exposes the tunnel as its name and data. The locker subclasses only
 * change the displayed name.
 */
using TorriMex.Common;
using TorriMex.Common.Menu;
using TorriMex.Module.MainFrame.ViewModels.ContentMenu;
using TorriMex.Module.NewAccessSystem.ViewModels;
using TorriMex.Module.Region;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Device;
using TorriMex.ServiceOperation.NewAccess.Constant;
using TorriMex.ServiceOperation.NewAccess.Model;
using TorriMex.Basic;
using DalsaVo;
using System.Windows;
namespace TorriMex.Module.MainFrame.ViewModels
{
	public class NewAccessDeviceViewModel : DeviceViewModel
	{
		public NewAccessDeviceViewModel(NewAccessDevice dev) : base(dev)
		{
			base.StatusVisible = Visibility.Visible;
		}

		/// <summary>
		/// DISCONNECTED and ALARM get their own icons; every other status, UPDATING included, shows
		/// the online icon.
		/// </summary>
		public override void refreshStatusIcon()
		{
			Logger.Debug(string.Format("NewAccessDeviceViewModel :当前设备状态{0}", base.device.currentStatus));
			switch (base.device.currentStatus)
			{
			case DeviceCurrentStatus.DISCONNECTED:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/offline_i.png";
				break;
			case DeviceCurrentStatus.ALARM:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/alarm_i.png";
				break;
			default:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/online_i.png";
				break;
			}
		}

		/// <summary>
		/// These items are added only for a main device, so tunnel nodes, whose mainDev is false,
		/// get none of them.
		/// </summary>
		protected override void initMenuItem()
		{
			base.initMenuItem();
			if (base.mainDev)
			{
				base.MenuItems.Add(new Rename());
				base.MenuItems.Add(new NewAccessDevSyncInfoMenuItem());
				base.MenuItems.Add(new NewAccessReIp());
				base.MenuItems.Add(new ChangeAddTime());
				base.MenuItems.Add(new DeleteNode());
				base.MenuItems.Add(new DevPing());
			}
		}
	}
	public class AccessDeviceViewModel : DeviceViewModel
	{
		public AccessDeviceViewModel(AccessDevice dev) : base(dev)
		{
			base.StatusVisible = Visibility.Visible;
		}

		public override void refreshStatusIcon()
		{
			switch (base.device.currentStatus)
			{
			case DeviceCurrentStatus.DISCONNECTED:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/offline_i.png";
				break;
			case DeviceCurrentStatus.ALARM:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/alarm_i.png";
				break;
			default:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/online_i.png";
				break;
			}
		}

		/// <summary>
		/// Most items are added whatever mainDev is; only delete and change-add-time need a main
		/// device.
		/// </summary>
		protected override void initMenuItem()
		{
			base.initMenuItem();
			base.MenuItems.Add(new AcessDevSetting());
			base.MenuItems.Add(new AcessGroupSetting());
			base.MenuItems.Add(new CameraOperation());
			base.MenuItems.Add(new IPPhoneOperation());
			base.MenuItems.Add(new RefreshDevicePrivilege());
			base.MenuItems.Add(new Rename());
			if (base.mainDev)
			{
				base.MenuItems.Add(new DeleteNode());
				base.MenuItems.Add(new ChangeAddTime());
			}
			base.MenuItems.Add(new AcessSepcialCombo());
			base.MenuItems.Add(new AcessSepcialSingle());
			base.MenuItems.Add(new AccessValid());
			base.MenuItems.Add(new ShowCamera());
			base.MenuItems.Add(new AddCamera());
			base.MenuItems.Add(new DeleteCamera());
			base.MenuItems.Add(new ImportData());
			base.MenuItems.Add(new CopyDeviceData());
			base.MenuItems.Add(new DevPing());
		}
	}
	public class CabinDeviceViewModel : DeviceViewModel
	{
		public CabinDeviceViewModel(CabinDevice dev) : base(dev)
		{
			this._statusVisible = Visibility.Visible;
		}

		/// <summary>
		/// Unlike the two access models, UPDATING maps to the warning icon here.
		/// </summary>
		public override void refreshStatusIcon()
		{
			switch (base.device.currentStatus)
			{
			case DeviceCurrentStatus.UPDATING:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/warning_i.png";
				break;
			case DeviceCurrentStatus.DISCONNECTED:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/offline_i.png";
				break;
			case DeviceCurrentStatus.ALARM:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/alarm_i.png";
				break;
			default:
				this.StatusIcon = "/TorriMex.Common;Component/Resources/images/online_i.png";
				break;
			}
		}

		protected override void initMenuItem()
		{
			base.initMenuItem();
			base.MenuItems.Add(new DevControl());
			base.MenuItems.Add(new BurningVoice());
			base.MenuItems.Add(new BurningNewVoice());
			base.MenuItems.Add(new UpgradeFireware());
			base.MenuItems.Add(new LedSetting());
			base.MenuItems.Add(new CameraOperation());
			base.MenuItems.Add(new IPPhoneOperation());
			base.MenuItems.Add(new ExpandControl());
			base.MenuItems.Add(new Rename());
			base.MenuItems.Add(new DeleteNode());
			base.MenuItems.Add(new ChangeAddTime());
			base.MenuItems.Add(new ShowCamera());
			base.MenuItems.Add(new AddCamera());
			base.MenuItems.Add(new DeleteCamera());
			base.MenuItems.Add(new DevPing());
			base.MenuItems.Add(new SipCall());
		}
	}
	public class CashLockerViewModel : LockerViewModel
	{
		public override string Name
		{
			get
			{
				// The name comes from a DicManagement lookup of a fixed key, not from the device.
				return DicManagement.Instance.getName("加钞间门1");
			}
		}

		public CashLockerViewModel(AccessDevice dev) : base(dev)
		{
		}
	}
	public class TunnelNodeViewModel : NewAccessDeviceViewModel
	{
		public override string Name
		{
			get
			{
				return this.tunnel.tuunelString;
			}
		}

		/// <summary>
		/// Forced false, so NewAccessDeviceViewModel.initMenuItem skips its main-device items and a
		/// tunnel node gets the base items plus camera operation and delete.
		/// </summary>
		protected override bool mainDev
		{
			get
			{
				return false;
			}
		}

		public AccessTunnel tunnel
		{
			get;
			private set;
		}

		/// <summary>
		/// Code that reads data gets the AccessTunnel, not the device, so
		/// NewAccessDevSyncInfoViewModel's constructor treats a tunnel node as not being a
		/// NewAccessDevice.
		/// </summary>
		public override object data
		{
			get
			{
				return this.tunnel;
			}
		}

		/// <summary>
		/// The tunnel's device goes to the base, so the status icon and base menu still follow that
		/// device. The image, tooltip and status column are then hidden, overriding the Visible
		/// status set by the base constructor.
		/// </summary>
		public TunnelNodeViewModel(AccessTunnel tunnel) : base(tunnel.device)
		{
			this.tunnel = tunnel;
			this.ImageVisible = Visibility.Collapsed;
			this._toolTip = null;
			base.StatusVisible = Visibility.Collapsed;
		}

		protected override void initMenuItem()
		{
			base.initMenuItem();
			base.MenuItems.Add(new CameraOperation());
			base.MenuItems.Add(new DeleteNode());
		}
	}

	public class UndefinedRegionNodeViewModel : TreeViewModel
	{
		public override string Name
		{
			get
			{
				return "未添加控制器";
			}
		}

		/// <summary>
		/// Expansion state is stored in Configuration under system/regionTree/undefined as bool
		/// text. bool.Parse accepts only true or false, in any case, and throws on any other stored
		/// text.
		/// </summary>
		public override bool IsExpanded
		{
			get
			{
				return bool.Parse(Configuration.getValue(new string[]
				{
					"system",
					"regionTree",
					"undefined"
				}));
			}
			set
			{
				Configuration.setValue(value.ToString(), new string[]
				{
					"system",
					"regionTree",
					"undefined"
				});
			}
		}

		public UndefinedRegionNodeViewModel()
		{
			this._imageVisible = Visibility.Collapsed;
		}
	}
	public class SmartLockerViewModel : LockerViewModel
	{
		public override string Name
		{
			get
			{
				return DicManagement.Instance.getName("加钞间门3");
			}
		}

		public SmartLockerViewModel(AccessDevice dev) : base(dev)
		{
		}
	}
	public class TailSystemViewModel : LockerViewModel
	{
		public override string Name
		{
			get
			{
				return "防尾随系统";
			}
		}

		public TailSystemViewModel(AccessDevice dev) : base(dev)
		{
		}
	}
}
