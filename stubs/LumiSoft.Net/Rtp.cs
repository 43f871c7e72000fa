// Stands in for LumiSoft.Net.RTP. Not an RTP engine: a session only records its local address; it
// opens no sockets and sends nothing, and it has no STUN client, so public end points are never found.
using System.Net;

namespace LumiSoft.Net.RTP
{
    public enum RTP_StreamMode
    {
        SendRecv,
        SendOnly,
        ReceiveOnly,
        Inactive,
    }

    public class RTP_Address
    {
        public RTP_Address(IPAddress ip, int dataPort, int controlPort)
        {
            IP = ip;
            RtpEP = new IPEndPoint(ip, dataPort);
            RtcpEP = new IPEndPoint(ip, controlPort);
        }

        public IPAddress IP { get; }

        public IPEndPoint RtpEP { get; }

        public IPEndPoint RtcpEP { get; }
    }

    public class RTP_Clock
    {
        public RTP_Clock(int baseValue, int rate)
        {
        }
    }

    public class RTP_MultimediaSession
    {
        public RTP_Session CreateSession(RTP_Address localEP, RTP_Clock clock)
        {
            return new RTP_Session(localEP);
        }
    }

    public class RTP_Session
    {
        internal RTP_Session(RTP_Address localEP)
        {
            LocalEP = localEP;
        }

        public RTP_Address LocalEP { get; }

        public bool StunPublicEndPoints(string server, int port, out IPEndPoint rtpEP, out IPEndPoint rtcpEP)
        {
            rtpEP = null;
            rtcpEP = null;
            return false;
        }
    }
}
