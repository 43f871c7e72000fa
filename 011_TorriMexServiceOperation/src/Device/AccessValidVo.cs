/*
 * Stores a weekly validity mask in one byte with one bit per day: Day7 in bit 0x01 and Day1
 * through Day6 in bits 0x02 to 0x40. Each property's getter tests its bit and its setter sets or
 * clears only that bit, leaving the others unchanged.
 */
namespace TorriMex.ServiceOperation.Device
{
    /// <summary>
    /// 门禁的有效性实体
    /// </summary>
    public class AccessValidVo
    {
        public AccessValidVo()
        {
            // The default 0xff sets all day bits and also 0x80, which no property reads, so a new
            // object allows every day.
            realData = 0xff;
        }
        public AccessValidVo(byte data)
        {
            realData = data;
        }

        /// <summary>
        /// Raw byte kept as is; the day properties read and write its bits in place.
        /// </summary>
        public byte realData
        {
            get;
            set;
        }                                                                          

        public bool Day1//星期一
        {
            get {
                return (this.realData & 0x02) > 0;
            }
            set {
                if (value)
                {
                    this.realData |= 0x02;
                }
                else
                {
                    // ~ yields an int, so the masked result is cast back to byte; for example 0xff
                    // with Day1 cleared becomes 0xfd.
                    this.realData = (byte)(this.realData & (~0x02));
                }
            }
        }

        public bool Day2//星期二
        {
            get
            {
                return (this.realData & 0x04) > 0;
            }
            set
            {
                if (value)
                {
                    this.realData |= 0x04;
                }
                else
                {
                    this.realData = (byte)(this.realData & (~0x04));
                }
            }
        }

        public bool Day3//星期三
        {
            get
            {
                return (this.realData & 0x08) > 0;
            }
            set
            {
                if (value)
                {
                    this.realData |= 0x08;
                }
                else
                {
                    this.realData = (byte)(this.realData & (~0x08));
                }
            }
        }

        public bool Day4//星期四
        {
            get
            {
                return (this.realData & 0x10) > 0;
            }
            set
            {
                if (value)
                {
                    this.realData |= 0x10;
                }
                else
                {
                    this.realData = (byte)(this.realData & (~0x10));
                }
            }
        }

        public bool Day5//星期五
        {
            get
            {
                return (this.realData & 0x20) > 0;
            }
            set
            {
                if (value)
                {
                    this.realData |= 0x20;
                }
                else
                {
                    this.realData = (byte)(this.realData & (~0x20));
                }
            }
        }

        public bool Day6//星期六
        {
            get { 
                return (this.realData & 0x40) > 0;
            }
            set { if (value)
                {
                    this.realData |= 0x40;
                }
                else {
                    this.realData =(byte)( this.realData & (~0x40));
                }
            }
        }

        public bool Day7//星期天
        {
            // Day7 uses the lowest bit, below Day1's 0x02; setting Day7 on 0x00 gives 0x01.
            get { return (this.realData & 0x01) > 0; }
            set { if (value)
                {
                    this.realData |= 0x01;
                }
                else {
                    this.realData =(byte) (this.realData & (~0x01));
                }
            }
        }
    }
}
