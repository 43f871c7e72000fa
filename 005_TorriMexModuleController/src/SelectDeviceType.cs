namespace TorriMex.Module.Controller
{
    /// <summary>
    /// 筛选设备范围
    /// </summary>
    public enum SelectDeviceType
    {
        /// <summary>
        /// 区域下所有的控制器和主机
        /// </summary>
        SelectAll,
        /// <summary>
        /// 区域下所有控制器和主机在线
        /// </summary>
        SelectAllOn,
        /// <summary>
        /// 区域下所有控制器和主机离线
        /// </summary>
        SelectAllOff,
        /// <summary>
        /// 区域下门禁权限设备
        /// </summary>
        SelectAccessDevice,
        /// <summary>
        /// Scope is decided by the code that switches on this value; it has no summary here.
        /// </summary>
        SelectAccessDeviceWithOutOneDevice,
        /// <summary>
        /// 带类型筛选权限设备
        /// </summary>
        SelectAccessDeviceWithType,
        /// <summary>
        /// 区域下门禁权限设备发布在线
        /// </summary>
        SelectAccessDeviceOn,
        /// <summary>
        /// 区域下无权限门禁权限设备发布在线
        /// </summary>
        SelectAccessDeviceOnWithNoPrivilege,
        /// <summary>
        /// 区域下门禁权限设备发布离线
        /// </summary>
        SelectAccessDeviceOff,
        /// <summary>
        /// 区域下舱门权限设备
        /// </summary>
        SelectCabinDevice,
        /// <summary>
        /// 区域下舱门权限设备在线
        /// </summary>
        SelectCabinDeviceOn,
        /// <summary>
        /// 区域下舱门权限设备离线
        /// </summary>
        SelectCabinDeviceOff,
        /// <summary>
        /// 区域下4G门禁权限设备
        /// </summary>
        SelectFourGAccessDeviceWithType

    }
}
