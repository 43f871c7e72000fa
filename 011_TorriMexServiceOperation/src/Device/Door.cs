/*
 * Describes one door of a controller by its DoorType, a TailgateSystem mode and a tunnel number,
 * and maps between door types and display names. Two static tables hold names indexed by the
 * numeric DoorType: the second serves TwoTailgate and the first every other mode. doorName turns
 * the type into a table entry and passes it through DicManagement.Instance.getName. The string
 * constructor goes the other way by searching the table.
 */
using TorriMex.Basic;
using System;

namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 设备门类
    /// </summary>
    public class Door
    {
        public TailgateSystem tailgate;
        public Door(DoorType type, TailgateSystem tailgate, int tunnel)
        {
            doorType = type;
            this.tailgate = tailgate;
            this.tunnel = tunnel;
        }
        /// <summary>
        /// Leaves tunnel at 0.
        /// </summary>
        public Door(DoorType type, TailgateSystem tailgate)
        {
            doorType = type;
            this.tailgate = tailgate;
        }
        public Door(DoorType type)
        {
            // Without a mode the door uses TailgateSystem.Disable, so names come from the first
            // table; tunnel stays 0.
            doorType = type;
            tailgate = TailgateSystem.Disable;
        }
        public Door(short type, TailgateSystem tailgate, int tunnel)
        {
            // The numeric code is cast straight to DoorType.
            doorType = (DoorType)type;
            this.tailgate = tailgate;
            this.tunnel = tunnel;
        }

        public int tunnel { get; set; }
        public virtual bool bEnable
        {
            get
            {
                // Any type other than Disable counts as enabled.
                if (doorType != DoorType.Disable)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// 门类
        /// </summary>
        public DoorType doorType { get; set; }

        /// <summary>
        /// getDoorNum reads the entry at the position equal to the DoorType number.
        /// </summary>
        static string[] doorNumName = new string[] {
"未启用",
"加钞间门1",
"A门进方向",
"A门出方向",
"B门进方向",
"B门出方向",
"C门进方向",
"C门出方向",
"D门进方向",
"D门出方向",
"加钞间门3",
"A卷帘门",
"B卷帘门",
"C卷帘门",
"D卷帘门",
"加钞间门2",
"离开报警",
"维护模式",
"组合进",
"组合出"
        };
        static string[] doorNumNameSpecial = new string[] {
"未启用",
"加钞间门1",
"外门进方向",
"外门出方向",
"内门进方向",
"内门出方向",
"",
"",
"",
"",
"加钞间门3",
"A卷帘门",
"B卷帘门",
"C卷帘门",
"D卷帘门",
"加钞间门2",
"离开报警",
"维护模式",
"组合进",
"组合出"
        };
        /// <summary>
        /// 门名称
        /// </summary>
        public String doorName
        {
            get
            {
                return DicManagement.Instance.getName(getDoorNum(tailgate, doorType));
            }
        }


        


        public Door(string name, TailgateSystem tailgate)
        {
            // Linear search in the table for the mode. If several entries equal name the last
            // index wins; if none match, doorType keeps its default value. tunnel stays 0.
            this.tailgate = tailgate;
            string[] tnames = null;
            if (tailgate == TailgateSystem.TwoTailgate)
            {
                tnames = doorNumNameSpecial;
            }
            else
            {
                tnames = doorNumName;
            }

            for (int i = 0; i < tnames.Length; i++)
            {
                if (tnames[i] == name)
                {
                    doorType = (DoorType)i;
                }
            }
        }

        /// <summary>
        ///  根据门类和系统，转换门类型
        /// </summary>
        /// <param name="type">管理模式</param>
        /// <param name="num"></param>
        /// <returns></returns>
        string getDoorNum(TailgateSystem type, DoorType num)
        {
            return getDoorNum(type, (int)num);
        }

        string getDoorNum(TailgateSystem type, int num)
        {
            try
            {
                // An index outside the table raises IndexOutOfRangeException, which the catch
                // turns into the first entry.
                if (type == TailgateSystem.TwoTailgate)
                    return doorNumNameSpecial[num];
                return doorNumName[num];
            }
            catch (Exception ex)
            {
                return doorNumName[0];
            }
        }


        /// <summary>
        /// Equality looks only at doorType and ignores tailgate and tunnel. GetHashCode also uses
        /// only doorType, so equal doors share a hash code.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            if (obj != null && obj is Door)
            {
                result = this.doorType == (obj as Door).doorType;
            }
            return result;
        }

        public override int GetHashCode()
        {
            return doorType.GetHashCode();
        }
    }
}
