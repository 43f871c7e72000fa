// Stands in for LumiSoft.Net.UPnP.NAT. Not a UPnP client: it finds no router, so IsSupported is false
// and the port-mapping calls throw NotSupportedException.
using System;
using System.Net;

namespace LumiSoft.Net.UPnP.NAT
{
    public class UPnP_NAT_Client
    {
        public bool IsSupported
        {
            get { return false; }
        }

        public UPnP_NAT_Map[] GetPortMappings()
        {
            throw new NotSupportedException("LumiSoft.Net stand-in: no UPnP client.");
        }

        public void AddPortMapping(bool enabled, string description, string protocol, string remoteHost, int publicPort, IPEndPoint localEP, int leaseDuration)
        {
            throw new NotSupportedException("LumiSoft.Net stand-in: no UPnP client.");
        }

        public IPAddress GetExternalIPAddress()
        {
            throw new NotSupportedException("LumiSoft.Net stand-in: no UPnP client.");
        }
    }

    public class UPnP_NAT_Map
    {
        /// <summary>
        /// Only ExternalPort is kept, while LumiSoft.Net's UPnP_NAT_Map also exposes the other
        /// values passed in.
        /// </summary>
        public UPnP_NAT_Map(bool enabled, string protocol, string remoteHost, string externalPort, string internalHost, int internalPort, string description, int leaseDuration)
        {
            ExternalPort = externalPort;
        }

        public string ExternalPort { get; }
    }
}
