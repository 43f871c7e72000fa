namespace TorriMex.Module.Controller.ViewModels
{
    /// <summary>
    /// 烧写类型
    /// </summary>
    public enum BurningType
    {
        /// <summary>
        /// 烧写所有系统控制器
        /// </summary>
        All,
        /// <summary>
        /// 区域下所有系统控制器
        /// </summary>
        ByRegion,
        /// <summary>
        /// 按指定系统控制器
        /// </summary>
        ByController,
        Current = All,
        Region = ByRegion,
        AllSystemByRegion = ByRegion,
        BurningAutomatic = ByRegion,
        Controller = ByController,
        AllSystemBySingle = ByController,
        BurningOne = ByController
    }


}
