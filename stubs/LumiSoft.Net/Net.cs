// Stands in for LumiSoft.Net (namespace LumiSoft.Net): private-address test, bind info, URI parsing and
// the exception event arguments.
using System;
using System.Net;
using System.Net.Sockets;
using LumiSoft.Net.SIP;

namespace LumiSoft.Net
{
    public static class Net_Utils
    {
        public static bool IsPrivateIP(IPAddress ip)
        {
            if (ip.AddressFamily != AddressFamily.InterNetwork)
                return false;
            byte[] b = ip.GetAddressBytes();
            return b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168) || (b[0] == 169 && b[1] == 254);
        }
    }

    public enum BindInfoProtocol
    {
        UDP,
    }

    public class IPBindInfo
    {
        private readonly BindInfoProtocol protocol;
        private readonly IPEndPoint endPoint;

        /// <summary>
        /// hostName is dropped here, unlike LumiSoft.Net, whose IPBindInfo keeps it as HostName.
        /// </summary>
        public IPBindInfo(string hostName, BindInfoProtocol protocol, IPAddress ip, int port)
        {
            this.protocol = protocol;
            endPoint = new IPEndPoint(ip, port);
        }

        public override string ToString()
        {
            return protocol + " " + endPoint;
        }
    }

    public class AbsoluteUri
    {
        private readonly string value;

        internal AbsoluteUri(string value)
        {
            this.value = value;
        }

        public static AbsoluteUri Parse(string value)
        {
            if (value.StartsWith("sip:", StringComparison.OrdinalIgnoreCase) || value.StartsWith("sips:", StringComparison.OrdinalIgnoreCase))
                return SIP_Uri.Parse(value);
            if (value.IndexOf(':') < 1)
                throw new ArgumentException("Invalid absolute URI: " + value);
            return new AbsoluteUri(value);
        }

        public override string ToString()
        {
            return value;
        }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
