using System.ComponentModel;

namespace TorriMex.ServiceOperation.NewAccess.Constant
{
    /// <summary> 类型 </summary>
    public enum TunnelType
    {
        /// <summary> A门进方向 </summary>
        [Description("A门进方向")]
        AIN = 0x02,
        [Description("A门进方向")]
        投放口 = AIN,
        /// <summary> A门出方向 </summary>
        [Description("A门出方向")]
        AOUT = 0x03,
        [Description("A门出方向")]
        缺陷 = AOUT,
        /// <summary> B门进方向 </summary>
        [Description("B门进方向")]
        BIN = 0x04,
        [Description("B门进方向")]
        内门 = BIN,
        /// <summary> B门出方向 </summary>
        [Description("B门出方向")]
        BOUT = 0x05,
        [Description("B门出方向")]
        加钞门 = BOUT,
        /// <summary> C门 </summary>
        [Description("C门")]
        C = 0x06,
        [Description("C门")]
        钞箱门 = C,
        /// <summary> D门 </summary>
        [Description("D门")]
        D = 0x07,
        [Description("D门")]
        解诊间门 = D,
        /// <summary> 加钞间进方向 </summary>
        [Description("加钞间进方向")]
        CASH = 0x08,
        [Description("加钞间进方向")]
        加钞间 = CASH,
        /// <summary> 加钞间出方向 </summary>
        [Description("加钞间出方向")]
        CASHOUT =0x09,
    }

    /// <summary> 带返回验证类型 </summary>
    public enum NewVerifyType
    {
        /// <summary> 单类验证 </summary>
        [Description("单类验证")]
        Single = 0,
        /// <summary> 组合验证 </summary>
        [Description("组合验证")]
        Combo = 1
    }

    /// <summary>
    /// Verification events share the 0xA100 head defined in SysaniaEventTypeHeadCustom; the low
    /// byte selects the event, with password results starting at 0x80.
    /// </summary>
    public enum NewAccessVerifyEventType
    {
        /// <summary> 验证失败 </summary>
        [Description("验证失败")]
        verify_failed = 0xA101,
        /// <summary> 单人验证成功 </summary>
        [Description("单人验证成功")]
        single_verify_succeed = 0xA102,
        /// <summary> 多人中任何一个验证通过 </summary>
        [Description("多人中任何一个验证通过")]
        any_verify_succeed = 0xA103,
        /// <summary> 全部验证通过 </summary>
        [Description("全部验证通过")]
        full_verify_succeed = 0xA104,
        /// <summary> 无效卡 </summary>
        [Description("无效卡")]
        invalid_card = 0xA105,
        /// <summary> 无效指纹 </summary>
        [Description("无效指纹")]
        invalid_fingerprint = 0xA106,
        /// <summary> 密码错误 </summary>
        [Description("密码错误")]
        wrong_password = 0xA180,
        /// <summary> 个人密码正确 </summary>
        [Description("个人密码正确")]
        correct_personal_password = 0xA181,
        /// <summary> 公共密码正确 </summary>
        [Description("公共密码正确")]
        public_personal_password = 0xA182,
    }

    /// <summary> 开锁方式 </summary>
    public enum UnlockType
    {
        /// <summary> 禁止开锁 </summary>
        [Description("禁止开锁")]
        Disabl = 0x00,
        /// <summary> 允许开锁 </summary>
        [Description("允许开锁")]
        Enable = 0x01,
        /// <summary> 中心确认 </summary>
        [Description("中心确认")]
        Remote = 0x02,
        /// <summary> 手动开锁 </summary>
        [Description("手动开锁")]
        Manual = 0x03
    }

    /// <summary> 组合方式 </summary>
    public enum LocalComboType
    {
        /// <summary> 固定组合 </summary>
        [Description("固定组合")]
        FIXED = 0x00,
        /// <summary> N组 </summary>
        [Description("N组")]
        COMBO_N = 0x01,
        /// <summary> 1+N组 </summary>
        [Description("1+N组")]
        COMBO_1_N = 0x02,
        /// <summary> N+N组 </summary>
        [Description("N+N组")]
        COMBO_N_N = 0x03
    }

    /// <summary> 锁类型 </summary>
    public enum LockType
    {
        /// <summary> A2型 </summary>
        [Description("A2型")]
        A2 = 0x01,
        /// <summary> A3型 </summary>
        [Description("A3型")]
        A3 = 0x02,
        [Description("A3型")]
        FINGER_ACCESS_CTRL = A3,
        /// <summary> B2型 </summary>
        [Description("B2型")]
        B2 = 0x03,
        /// <summary> B3型 </summary>
        [Description("B3型")]
        B3 = 0x04,
        [Description("B3型")]
        FACE_ACCESS_CTRL = B3,
        /// <summary> C型 </summary>
        [Description("C型")]
        C = 0x05
    }

    /// <summary>
    /// The high byte of an event code picks its family: 0xA1 for verification events and 0xB1 for
    /// lock and system events.
    /// </summary>
    public enum SysaniaEventTypeHeadCustom
    {
        /// <summary> 验证事件类型宏定义 </summary>
        [Description("新门禁验证事件重定义")]
        newAccess_verify_EventTypeHeadCustom = 0xA100,

        /// <summary> 单锁状态事件类型宏定义 </summary>
        [Description("新门禁系统锁具事件重定义")]
        newAccess_sys_locke_EventTypeHeadCustom = 0xB100,
    }

    /// <summary> 系统锁具状态 </summary>
    public enum NewAccessSysAndLockerStatus
    {
        /// <summary> 开门状态 </summary>
        [Description("开门状态")]
        door_opened = 0xB101,
        /// <summary> 断线状态 </summary>
        [Description("断线状态")]
        offline_state = 0xB102,
        /// <summary> 关门闭锁状态 </summary>
        [Description("关门闭锁状态")]
        door_closed_shutting = 0xB103,
        /// <summary> 开锁故障 </summary>
        [Description("开锁故障")]
        unlocking_malfunction = 0xB105,
        /// <summary> 闭锁故障 </summary>
        [Description("闭锁故障")]
        shutting_malfunction = 0xB106,
        /// <summary> 开门超时 </summary>
        [Description("开门超时")]
        door_open_overtime = 0xB109,
        /// <summary> 发送紧急开命令 </summary>
        [Description("发送紧急开命令")]
        sbe_open_press = 0xB10A,
        /// <summary> 发送紧急关命令 </summary>
        [Description("发送紧急关命令")]
        sbe_close_press = 0xB10B,
        /// <summary> 发送复位命令 </summary>
        [Description("发送复位命令")]
        sr_press = 0xB10C,
        /// <summary> 发送外门开锁命令 </summary>
        [Description("发送外门开锁命令")]
        outside_door_open_bt_press = 0xB10D,
        /// <summary> 发送内门开锁命令 </summary>
        [Description("发送内门开锁命令")]
        inside_door_open_bt_press = 0xB10E,
        /// <summary> 发送C门开锁命令 </summary>
        [Description("发送C门开锁命令")]
        c_door_open_bt_press = 0xB10F,
        /// <summary> 发送D门开锁命令 </summary>
        [Description("发送D门开锁命令")]
        d_door_open_bt_press = 0xB110,
        /// <summary> 开门 </summary>
        [Description("开门")]
        single_lock_door_opened = 0xB121,
        /// <summary> 非法入侵 </summary>
        [Description("非法入侵")]
        single_illegal_invasion = 0xB122,
        /// <summary> 关门上锁 </summary>
        [Description("关门上锁")]
        single_close_the_door_and_lock_it = 0xB123,
        /// <summary> 锁故障 </summary>
        [Description("锁故障")]
        single_lock_fault = 0xB124,
        /// <summary> 撤防 </summary>
        [Description("撤防")]
        single_withdraw_a_garrison = 0xB125,
        /// <summary> 设防 </summary>
        [Description("设防")]
        single_set_up_defences = 0xB126,
        /// <summary> 锁闭 </summary>
        [Description("锁闭")]
        single_belock = 0xB127,
        /// <summary> 取消闭锁 </summary>
        [Description("取消闭锁")]
        single_cancel_the_closure = 0xB128,
        /// <summary> 开门超时 </summary>
        [Description("开门超时")]
        single_open_the_door_a_timeout = 0xB129,
        
        /// <summary> 胁迫报警 </summary>
        [Description("胁迫报警")]
        duress_alarm = 0xB225,
        /// <summary> 加钞间-非法入侵 </summary>
        [Description("加钞间-非法入侵")]
        AddNotesBetween_illegal_invasion = 0xB108,
        /// <summary> 加钞间-设防 </summary>
        [Description("加钞间-设防")]
        AddNotesBetween_fortify = 0xB111,
        /// <summary> 加钞间-撤防 </summary>
        [Description("加钞间-撤防")]
        AddNotesBetween_withdraw = 0xB112,
        /// <summary> 加钞间-震动报警 </summary>
        [Description("加钞间-震动报警")]
        AddNotesBetween_vibration_alarm = 0xB113,
        /// <summary> 加钞间-切割报警 </summary>
        [Description("加钞间-切割报警")]
        AddNotesBetween_cutting_alarm = 0xB114,
        /// <summary> 加钞间-切割报警解除 </summary>
        [Description("加钞间-切割报警解除")]
        AddNotesBetween_cutting_alarm_removed = 0xB115,
    }
}
