/*
 * Declares the enumerations the access-control code uses for card and fingerprint identity,
 * verification mode, request kinds and special operations. Many members carry Description
 * attributes holding display labels. ComboType and IDType give one number more than one name, so
 * ToString on such a value may return any of its aliases.
 */
using System;
using System.ComponentModel;
using TorriMex.ServiceOperation;

namespace TorriMex.ServiceOperation.AccessSystem
{
    public enum ICType { 
        IC,
        WAIGUAIC,
        Combo
    }

    public enum VerifyType { 
        [Description("本地验证")]
        LocalVerify,
        [Description("中心验证")]
        CenterVerify
    }

    public enum AccessRequestType { 
        None,
        ReadingBack,
        RemoteRecordCard,
        DownLoadTimeGroup,
        DownLoadData,
        CopyData
    }

    /// <summary>
    /// Numbering restarts here: RemoteRecordCard is 1, while the same name in AccessRequestType is
    /// 2, so converting between the two enums by integer changes meaning.
    /// </summary>
    public enum AccessTunnelRequestType { 
        None,
        RemoteRecordCard,
        CenterVerify
    }

    /// <summary>
    /// Operations are numbered from 1; a zero-initialised value is None.
    /// </summary>
    public enum SpecialOperationType
    {
        [Description("无")]
        None = 0,
        [Description("开门")]
        OpenDoor = 1,
        [Description("外部输出")]
        Output = 2
    }


    /// <summary>
    /// There is no zero member, so default(FingerAssign) is 0 and matches no name; values 1 to 5
    /// and 6 to 10 form the two five-finger groups shown in the labels.
    /// </summary>
    public enum FingerAssign
    {
        [Description("右手大拇指")]
        RThumb1 = 1,
        [Description("右手食指")]
        RThumb2 = 2,
        [Description("右手中指")]
        RThumb3 = 3,
        [Description("右手无名指")]
        RThumb4 = 4,
        [Description("右手小拇指")]
        RThumb5 = 5,
        [Description("左手大拇指")]
        LThumb1 = 6,
        [Description("左手食指")]
        LThumb2 = 7,
        [Description("左手中指")]
        LThumb3 = 8,
        [Description("左手无名指")]
        LThumb4 = 9,
        [Description("左手小拇指")]
        LThumb5 = 10
    }

    public enum FingerRecordType { 
        Type1,
        Type2
    }

    /// <summary>
    /// Declaration order differs from numeric order because Single is 2 and Cash is 3, so
    /// Enum.GetValues yields Disable, Combo, Single, Cash.
    /// </summary>
    public enum PriOperationType
    {
        [Description("不启用")]
        Disable = 0,
        [Description("组合验证")]
        Combo = 1,
        [Description("组合验证")]
        Cash = 3,
        [Description("个人验证")]
        Single = 2    
    }

    public enum SinglePriOperationType
    {
        [Description("不启用")]
        Disable = 0,
        [Description("个人验证")]
        Single = 2
    }

    public enum ComboType
    {
        [Description("无")]
        None = 0,
        [Description("仅指纹")]
        FingerOnly = 1,
        [Description("仅卡号")]
        ICOnly = 2,
        /// <summary>
        /// AND refers forward to Both, so both names equal 10.
        /// </summary>
        [Description("三合一")]
        AND = Both,
        [Description("三合一")]
        Both = 10
    }

    /// <summary>
    /// Shares ComboType's numbers 1, 2 and 10, so casting between the two keeps meaning, but
    /// ComboType's None has no counterpart here.
    /// </summary>
    public enum ComboTypeView
    { 
        [Description("仅指纹")]
        FingerOnly = 1,
        [Description("仅卡号")]
        ICOnly = 2,
        [Description("三合一")]
        Both = 10
    }



    /// <summary>
    /// IDCard, Card and CARD_ID are all 0, the three finger names are all 1, and ICCard and
    /// IC_CARD_ID are both 2.
    /// </summary>
    public enum IDType
    {
        [Description("ID卡")]
        IDCard = 0,
        [Description("ID卡")]
        Card = IDCard,
        [Description("ID卡")]
        CARD_ID = IDCard,
        [Description("指纹")]
        FingerID = 1,
        [Description("指纹")]
        Finger = FingerID,
        [Description("指纹")]
        FINGER_ID = FingerID,
        [Description("IC卡")]
        ICCard = 2,
        [Description("IC卡")]
        IC_CARD_ID = ICCard
    }

}
