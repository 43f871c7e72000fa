/*
 * Mirrors an IPv4 address in a layout with a 32-bit view and four byte fields, built from an
 * IPAddress or a byte array and turned back into dotted text.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace TorriMex.ServiceOperation.Camera
{
    public struct in_addr
    {
        public Anonymous1 S_un;

        /// <summary>
        /// 给一个IP地址赋值
        /// </summary>
        /// <param name="address"></param>
        public in_addr(IPAddress address)
            : this(address.GetAddressBytes())
        {

        }

        /// <summary>
        /// 给一个IP字节数组赋值，并分解每一段IP值
        /// </summary>
        /// <param name="address"></param>
        public in_addr(byte[] address)
        {
            S_un = new Anonymous1();
            S_un.S_un_w = new Anonymous3();
            // Reads the first four bytes in machine byte order; an array shorter than four throws,
            // and longer arrays such as IPv6 bytes are cut to four.
            S_un.S_addr = BitConverter.ToUInt32(address, 0);
            S_un.S_un_b.s_b1 = address[0];
            S_un.S_un_b.s_b2 = address[1];
            S_un.S_un_b.s_b3 = address[2];
            S_un.S_un_b.s_b4 = address[3];
        }

        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <returns></returns>
        public string getIPAddress()
        {
            byte[] ipByte = new byte[] { (byte)S_un.S_un_b.s_b1, (byte)S_un.S_un_b.s_b2, (byte)S_un.S_un_b.s_b3, (byte)S_un.S_un_b.s_b4 };

            foreach (byte i in ipByte)
            {
                if (i != 0)
                {
                    return new System.Net.IPAddress(ipByte).ToString();
                }
            }

            return "";
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            bool b = false;
            if (!(obj is in_addr)) return b;
            // Equality compares the text form, so two all-zero addresses are equal.
            if (((in_addr)obj).getIPAddress() == this.getIPAddress()) b = true;
            return b;
        }
    }
}
