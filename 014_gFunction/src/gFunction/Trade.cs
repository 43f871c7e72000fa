/*
 * Builds and parses byte frames that start and end with 0xB7 and carry a 16-bit sum of their inner
 * bytes. Encoder lays out a request, appends the sum and end mark, then escapes inner 0xB7 as 0xBE
 * 0xBF and inner 0xBE as 0xBE 0xBD. Both Decoder overloads undo that escaping, then check the
 * marks and the sum before returning the bytes as an uppercase hex string. Errors come back as
 * strings starting "Err:" rather than as exceptions. CheckSum is the shared step that both
 * directions use to compute the sum.
 */
using System;
using System.Windows.Forms;

namespace gFunction
{
    public class Trade
    {
        public Trade()
        {
        }


        //对传入的数据进行校验
        public int CheckSum(byte[] Buffer, int StartP, int EndP)
        {
            int CheckSum = 0;
            for (int i = StartP; i <= EndP; i++)
            {
                CheckSum = CheckSum + Convert.ToInt32(Buffer[i]);
            }
            return CheckSum;
        }


        /// <summary>
        /// Unescapes in place, so the caller's array is rewritten, and only the first len bytes are
        /// valid afterwards. On success, DataBuffer gets the whole frame, including both 0xB7 marks
        /// and the sum.
        /// </summary>
        public string Decoder(byte[] Buffer, ref byte[] DataBuffer)
        {
            try
            {
                if (Buffer.Length == 0)
                    return "Err:设备无应答！";
                if (Buffer.Length < 7)
                    return "Err:非Castle应答包！";

                int len = Buffer.Length;
                int i, j, k;

                //处理转义符
                for (i = 1; i < len - 1; i++)
                {
                    if (Buffer[i] == 0xBE && Buffer[i + 1] == 0xBF)
                    {
                        Buffer[i] = 0xB7;
                        for (j = i + 1; j < len - 1; j++)
                            Buffer[j] = Buffer[j + 1];
                        len--;
                    }
                    else if (Buffer[i] == 0xBE && Buffer[i + 1] == 0xBD)
                    {
                        for (k = i + 1; k < len - 1; k++)
                            Buffer[k] = Buffer[k + 1];
                        len--;
                    }
                }

                if (Buffer[0] != 0xB7)
                    return "Err:首标记错误！";
                if (Buffer[len - 1] != 0xB7)
                    return "Err:结束符错误！";
                // The sum sits big-endian in the two bytes before the end mark and covers index 1
                // through len-4. For B7 01 00 01 01 F2 00 F5 B7, the inner bytes sum to 0xF5,
                // matching 00 F5.
                int ChkSum = (Buffer[len - 3] << 8) + Buffer[len - 2];
                if (ChkSum != CheckSum(Buffer, 1, len - 4))
                    return "Err:校验和错误！";

                string Str = "";
                DataBuffer = new byte[len];
                for (i = 0; i < len; i++)
                {
                    DataBuffer[i] = Buffer[i];
                    Str = Str + Buffer[i].ToString("X").PadLeft(2, '0');
                }
                return Str;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, "译码错误！", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "Err:译码错误！";
            }
        }

        /// <summary>
        /// Unlike the other overload, it works on a copy, so xBuffer is left unchanged. It also
        /// checks the frame type, the device number and the declared length, and returns only the
        /// payload.
        /// </summary>
        public string Decoder(byte[] xBuffer, int DeviceNum, ref byte[] DataBuffer)
        {
            try
            {
                if (xBuffer.Length == 0)
                    return "Err:设备无应答！";
                if (xBuffer.Length < 7)
                    return "Err:非Castle应答包！";

                byte[] Buffer = null;
                int i, j;
                // Keeps bytes 0 through the first 0xB7 after index 0, so any bytes after the end
                // mark are dropped.
                for (i = 1; i < xBuffer.Length; i++)
                {
                    if (xBuffer[i].Equals((byte)0xB7))//符合
                    {
                        Buffer = new byte[i + 1];
                        for (j = 0; j <= i; j++)
                        {
                            Buffer[j] = xBuffer[j];
                        }
                        break;
                    }
                }
                string S = System.Text.Encoding.ASCII.GetString(xBuffer);
                if (Buffer == null)
                    return "Err:结束符错误！";

                int len = Buffer.Length;
                int k, m, n;

                //处理转义符
                for (k = 1; k < len - 1; k++)
                {
                    if (Buffer[k] == 0xBE && Buffer[k + 1] == 0xBF)
                    {
                        Buffer[k] = 0xB7;
                        for (m = k + 1; m < len - 1; m++)
                            Buffer[m] = Buffer[m + 1];
                        len--;
                    }
                    else if (Buffer[k] == 0xBE && Buffer[k + 1] == 0xBD)
                    {
                        for (n = k + 1; n < len - 1; n++)
                            Buffer[n] = Buffer[n + 1];
                        len--;
                    }
                }

                if (Buffer[0] != 0xB7)
                    return "Err:首标记错误！";
                if (Buffer[1] != 0x02)
                    return "Err:非应答包！";
                if (Buffer[len - 1] != 0xB7)
                    return "Err:结束符错误！";
                // Bytes 2 and 3 hold the device number big-endian and must equal DeviceNum.
                if (((Buffer[2] << 8) + Buffer[3]) != DeviceNum)
                    return "Err:非请求终端的应答包！";
                int ChkSum = (Buffer[len - 3] << 8) + Buffer[len - 2];
                if (ChkSum != CheckSum(Buffer, 1, len - 4))
                    return "Err:校验和错误！";


                string Str = "";
                int szBuffer = Buffer[4];
                // Byte 4 is the payload length, and the frame adds 8 more bytes: 5 header bytes, 2
                // sum bytes and the end mark. For example, a 2-byte payload needs len 10.
                if (len != (szBuffer + 8))
                    return "Err:应答包长度与应答包中指示的包长度不相符！";
                DataBuffer = new byte[szBuffer];
                for (i = 0; i < szBuffer; i++)
                {
                    DataBuffer[i] = Buffer[i + 5];
                    Str = Str + Buffer[i + 5].ToString("X").PadLeft(2, '0');
                }
                return Str;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, "译码错误！", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return "Err:译码错误！";
            }
        }

        /// <summary>
        /// The frame is start mark, 0x01, DeviceNum high and low, a length byte, Txcode, DataBuff,
        /// the sum high and low, then the end mark. It is built in a 50-byte scratch array, so the
        /// escaped frame must fit in 50 bytes or a write throws.
        /// </summary>
        public byte[] Encoder(int DeviceNum, byte Txcode, byte[] DataBuff)
        {
            int Coun = 0;
            byte[] Str = new byte[50];

            //填充数据起始标识/主站号/从站号
            Str[Coun++] = 0xB7;
            Str[Coun++] = 0x01;
            DeviceNum.ToString("X").PadLeft(4, '0');
            Str[Coun++] = Convert.ToByte((DeviceNum >> 8));
            Str[Coun++] = Convert.ToByte((DeviceNum % 256));

            //根据交易码填充数据长度
            switch (Txcode)
            {
                case (byte)0x04: Str[Coun++] = 0x03; break;//读参数包
                case (byte)0x06: Str[Coun++] = 0x03; break;//远程启动
                case (byte)0x07: Str[Coun++] = 0x07; break;//写参数包
                case (byte)0xF2: Str[Coun++] = 0x01; break;//查询设备类型
                case (byte)0xF7: Str[Coun++] = 0x02; break;//建立网络
                default: Str[Coun++] = 0x01; break;
            }

            //交易码/远程启动交易数据长度为0
            Str[Coun++] = Txcode;
            if (DataBuff != null)
            {
                for (int i = 0; i < DataBuff.Length; i++)
                {
                    Str[Coun++] = DataBuff[i];
                }
            }

            // The sum covers index 1 through the last data byte. For example, Encoder(1, 0xF2,
            // null) gives B7 01 00 01 01 F2 00 F5 B7.
            int Check = CheckSum(Str, 1, Coun - 1);
            Str[Coun++] = Convert.ToByte((Check >> 8) % 256);
            Str[Coun++] = Convert.ToByte(Check % 256);
            Str[Coun++] = 0xB7;

            //处理转义字符
            int x, j;
            // This leaves out both 0xB7 marks. Each hit shifts the tail right by one and grows
            // Coun. The inserted 0xBF or 0xBD matches neither case, so it is never escaped again.
            for (x = 1; x < Coun - 1; x++)
            {
                if (Str[x] == 0xB7)
                {
                    Str[x] = 0xBE;
                    for (j = Coun; j > x; j--)
                        Str[j] = Str[j - 1];
                    Str[x + 1] = 0xBF;
                    Coun++;
                }
                else if (Str[x] == 0xBE)
                {
                    for (j = Coun; j > x; j--)
                        Str[j] = Str[j - 1];
                    Str[x + 1] = 0xBD;
                    Coun++;
                }
            }

            // Only the first Coun bytes of the scratch array are copied out.
            byte[] Tx = new byte[Coun];
            for (int i = 0; i < Coun; i++)
            {
                Tx[i] = Str[i];
            }
            return Tx;
        }

        //将整型transfer成16进制数
        public byte String2Byte(int Str)
        {
            string S = Str.ToString();
            int Tot = 0;
            for (int i = 0; i < S.Length; i++)
            {
                if (Convert.ToChar(S.Substring(i, 1)) >= Convert.ToChar("A"))
                {
                    Tot = (Tot << 4) + Convert.ToChar(S.Substring(i, 1)) - Convert.ToChar("A") + 10;
                }
                else
                {
                    Tot = (Tot << 4) + Convert.ToChar(S.Substring(i, 1)) - Convert.ToChar("0");
                }
            }
            return Convert.ToByte(Tot);
        }

        //将字符transfer成16进制数
        public byte String2Byte(string Str)
        {
            Str = Str.ToUpper();
            int Tot = 0;
            for (int i = 0; i < Str.Length; i++)
            {
                if (Convert.ToChar(Str.Substring(i, 1)) >= Convert.ToChar("A"))
                {
                    Tot = (Tot << 4) + Convert.ToChar(Str.Substring(i, 1)) - Convert.ToChar("A") + 10;
                }
                else
                {
                    Tot = (Tot << 4) + Convert.ToChar(Str.Substring(i, 1)) - Convert.ToChar("0");
                }
            }
            return Convert.ToByte(Tot);
        }
    }
}
