/*
 * Lists COM port names reported by the Windows print spooler. EnumPorts is called once to learn
 * the buffer size, then again to fill an unmanaged buffer that is read as consecutive PORT_INFO_1
 * records. On any exception an error dialog is shown and a single "COM1" entry is returned.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace gFunction
{
    public class EnumSerialPort
    {
        /// <summary>
        /// Level-1 port record, of which only the name pointer is read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct PORT_INFO_1
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public String pName;
        }

        [DllImport("winspool.drv", EntryPoint = "EnumPorts",
                     CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool EnumPorts(String pName, int level, IntPtr bufptr,
                                            int cbBuf, out int pcbNeeded, out int pcReturned);

        public static String[] ListSerialPorts()
        {
            int needed = 0;
            int returned = 0;
            IntPtr outbuf = IntPtr.Zero;
            String[] res = new String[] { "COM1" };
            try
            {
                // The first call passes a zero-size buffer so the spooler reports the required
                // byte count in needed.
                EnumPorts(null, 1, outbuf, 0, out needed, out returned);
                outbuf = Marshal.AllocHGlobal((int)needed + 1);
                EnumPorts(null, 1, outbuf, needed, out needed, out returned);
                PORT_INFO_1[] ports = new PORT_INFO_1[returned];
                IntPtr pt = outbuf;
                String[] result = new String[returned];

                int j = 0;
                for (int i = 0; i < returned; i++)
                {
                    ports[i] = (PORT_INFO_1)Marshal.PtrToStructure(pt, typeof(PORT_INFO_1));
                    // Records are packed back to back, so the pointer advances by the struct size
                    // on each step.
                    pt = new IntPtr(pt.ToInt64() + Marshal.SizeOf(typeof(PORT_INFO_1)));
                    if (ports[i].pName.StartsWith("COM"))
                    {
                            // Drops the last character after trimming, so "COM3:" becomes "COM3".
                            result[j] = ports[i].pName.Trim().Substring(0, ports[i].pName.Trim().Length - 1).Trim();
                            j++;
                    }
                }
                Marshal.FreeHGlobal(outbuf);
                // If no COM ports are found, the one-element default array is used instead.
                if (j == 0)
                {
                    j = 1;
                    result = res;
                    
                }
                // Copies only the j filled entries, so the returned array has no trailing nulls.
                String[] res1 = new String[j];
                if (j > 0)
                {
                    for (int i = 0; i < j; i++)
                    {
                        res1[i] = result[i];
                    }
                }
                else
                {
                    res1[0] = "COM1";
                }
                return res1;
            }
            catch (Exception e)
            {
                MessageBox.Show("请开启Print Spooler服务：" + e.Message, "系统故障！", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return res;
            }
        }
    }
}
