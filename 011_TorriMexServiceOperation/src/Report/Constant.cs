using System.ComponentModel;

namespace TorriMex.ServiceOperation.Report
{
    public enum ReportSearchType
    {
        /// <summary> 查找所有 </summary>
        [Description("查找所有")]
        ALL = 0x00,
        /// <summary> 按姓名查找 </summary>
        [Description("按姓名查找")]
        ByName = 0x01,
        /// <summary> 按工号查找 </summary>
        [Description("按工号查找")]
        ByEmployeeId = 0x02,
        /// <summary> 按单位查找 </summary>
        [Description("按单位查找")]
        ByCompany = 0x03,
        /// <summary> 按部门查找 </summary>
        [Description("按部门查找")]
        ByDepartment = 0x04
    }

    public enum SearchReaderType
    { 
        /// <summary> 查找所有 </summary>
        [Description("查找所有")]
        ALL = 0x00,
        /// <summary> 按单位 </summary>
        [Description("按单位")]
        ByCompany = 0x01,
        /// <summary> 按部门 </summary>
        [Description("按部门")]
        ByDepartment = 0x02,
        /// <summary> 按职务 </summary>
        [Description("按职务")]
        ByTitle = 0x03,
        /// <summary> 按身份证号 </summary>
        [Description("按身份证号")]
        ById = 0x04,
        /// <summary> 按手机号 </summary>
        [Description("按手机号")]
        ByCellPhone = 0x05,
        /// <summary> 按联系电话 </summary>
        [Description("按联系电话")]
        ByContact = 0x06,
        /// <summary> 按住址 </summary>
        [Description("按住址")]
        ByAddress = 0x07,
        /// <summary> 按控制器 </summary>
        [Description("按控制器")]
        ByController = 0x08
    }
}
