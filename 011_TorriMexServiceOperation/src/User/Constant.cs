using System.ComponentModel;

namespace TorriMex.ServiceOperation.User
{
    public enum UserPrivilege
    {
        /// <summary> 管理员 </summary>
        [Description("管理员")]
        Admin = 0x00,
        [Description("管理员")]
        异常用户 = Admin,
        /// <summary> 高级用户 </summary>
        [Description("高级用户")]
        SeniorUser = 0x01,
        [Description("高级用户")]
        高级管理员 = SeniorUser,
        /// <summary> 普通用户 </summary>
        [Description("普通用户")]
        工作人员 = User,
        [Description("普通用户")]
        User = 0x02
    }

    public enum PriType
    {
        /// <summary> 无控制 </summary>
        [Description("无控制")]
        NoneControl = 0x00,
        /// <summary> 密码验证 </summary>
        [Description("密码验证")]
        RequestPwd = 0x01,
        /// <summary> 指纹验证 </summary>
        [Description("指纹验证")]
        RequestFinger = 0x02,
        /// <summary> 不可见 </summary>
        [Description("不可见")]
        Invisible = 0x03,
    }
}
