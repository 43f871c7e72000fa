/*
 * Helper for SIP audio calls built on LumiSoft.Net. It chooses codecs from a remote SDP media
 * description, opens an RTP session on the first local IPv4 address, and rewrites a media
 * description with public endpoints for NAT. It also reads the connection host, the RTP target and
 * the stream direction from SDP. Only PCMU under payload 0 and PCMA under payload 8 are known. All
 * state lives on the single Instance: the codec table, the NAT settings and an RTP base port that
 * moves up as ports prove busy and stays there for later calls. CanSupportMedia builds on
 * GetOurSupportedAudioCodecs, and IsRemotePartyHolding builds on GetRtpStreamMode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using LumiSoft.Net;
using LumiSoft.Net.Media;
using LumiSoft.Net.Media.Codec.Audio;
using LumiSoft.Net.RTP;
using LumiSoft.Net.SDP;
using LumiSoft.Net.UPnP.NAT;
namespace TorriMex.Module.MainFrame.ViewModels
{
    /// <summary>
    /// The private constructor plus the static Instance give one shared object, so every caller
    /// sees the same m_RtpBasePort and supportCodes.
    /// </summary>
    public class SipUtils
    {
        /// <summary>
        /// 本地支持的全部编码
        /// </summary>
        public Dictionary<int, AudioCodec> supportCodes = new Dictionary<int, AudioCodec>();

        /// <summary>
        /// Chooses the HandleNAT branch when the local address is private; the recognised values
        /// are no_nat, stun and upnp, and any other value makes HandleNAT return false for a
        /// private address.
        /// </summary>
        private string m_NatHandlingType = "";
        /// <summary>
        /// Server that HandleNAT asks, on port 3478, in stun mode.
        /// </summary>
        private string m_StunServer = "stun.iptel.org";
        /// <summary>
        /// UPnP client consulted only in upnp mode.
        /// </summary>
        private UPnP_NAT_Client m_pUPnP = null;
        /// <summary>
        /// First RTP port tried; RTCP uses the next port. CreateRtpSession raises it by 2 on each
        /// failed bind and never lowers it, so a later call starts where the last one stopped.
        /// </summary>
        private int m_RtpBasePort = 12000;

        private SipUtils()
        {
            // Keys are RTP static payload numbers: 0 is PCMU and 8 is PCMA in the RTP/AVP profile,
            // the same numbers a remote m= line uses for them.
            supportCodes.Add(0, new PCMU());
            supportCodes.Add(8, new PCMA());
        }

        /// <summary>
        /// 获取本地的全部支持的编码
        /// </summary>
        /// <param name="media"></param>
        /// <returns></returns>
        internal Dictionary<int, AudioCodec> GetOurSupportedAudioCodecs(SDP_MediaDescription media)
        {
            if (media == null)
            {
                throw new ArgumentNullException("media");
            }

            // Built fresh on each call so that the remote side's payload numbers map to our codec
            // objects; one codec may appear under several numbers.
            Dictionary<int, AudioCodec> retVal = new Dictionary<int, AudioCodec>();

            #region m=audio 0 RTP/AVP 0 4 8 18 3 99

            foreach (string payloadType in media.MediaFormats)
            {
                // First pass: each format on the m= line is a payload number, and Convert.ToInt32
                // throws FormatException on a token that is not numeric. Numbers of 96 and above
                // are dynamic and mean something only through rtpmap, so they are skipped here.
                int payload = Convert.ToInt32(payloadType);
                if (payload < 96 && supportCodes.ContainsKey(payload))
                {
                    if (!retVal.ContainsKey(payload))
                    {
                        retVal.Add(payload, supportCodes[payload]);
                    }
                }
            }

            #endregion

            #region a=rtpmap:0 PCMU/8000

            foreach (SDP_Attribute a in media.Attributes)
            {
                if (string.Equals(a.Name, "rtpmap", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Second pass: an rtpmap value looks like "101 PCMA/8000". The number before
                    // the space becomes the key, and the name before the slash is matched
                    // case-insensitively against our codecs. Example: formats 0 4 8 101 with
                    // a=rtpmap:101 PCMA/8000 give {0: PCMU, 8: PCMA} in the first pass, and this
                    // pass adds 101: PCMA. A value without a space throws IndexOutOfRangeException
                    // at index 1.
                    string[] payloadType_codec = a.Value.Split(new char[] { ' ' });
                    int payload = Convert.ToInt32(payloadType_codec[0]);
                    string codec = payloadType_codec[1].Split(new char[] { '/' })[0];
                    foreach (AudioCodec c in supportCodes.Values)
                    {
                        if (string.Equals(c.Name, codec, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A payload already mapped keeps its first codec, so a static mapping
                            // from the first pass wins over a conflicting rtpmap.
                            if (!retVal.ContainsKey(payload))
                            {
                                retVal.Add(payload, c);
                            }
                        }
                    }
                }
            }

            #endregion

            return retVal;
        }

        /// <summary>
        /// Creates RTP session for remote target.
        /// </summary>
        /// <param name="rtpMultimediaSession"></param>
        /// <returns></returns>
        internal RTP_Session CreateRtpSession(RTP_MultimediaSession rtpMultimediaSession)
        {
            if (rtpMultimediaSession == null)
            {
                throw new ArgumentNullException("rtpMultimediaSession");
            }

            // Resolve IPv4 address.
            IPAddress localIpAddress = null;
            // An empty host name makes Dns.GetHostAddresses return the local machine's addresses;
            // the first IPv4 one is taken, so on a host with several adapters the choice follows
            // the order returned.
            foreach (System.Net.IPAddress ip in System.Net.Dns.GetHostAddresses(""))
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    localIpAddress = ip;
                    break;
                }
            }
            if (localIpAddress == null)
            {
                throw new Exception("None of the network connection is available.");
            }

            //Find free RTP port. If none is found, return null.
            for (int i = 0; i < 100; i += 2)
            {
                // Makes 50 attempts, with i at 0, 2, ... 98; i only counts them, and the port
                // actually used is m_RtpBasePort. Any exception from CreateSession is treated as a
                // busy port. Example: with 12000 and 12002 busy, the attempts try 12000/12001,
                // then 12002/12003, then succeed on 12004/12005, leaving m_RtpBasePort at 12004.
                try
                {
                    // The 8000 given to RTP_Clock matches the 8000 Hz clock of PCMU and PCMA.
                    return rtpMultimediaSession.CreateSession(new RTP_Address(localIpAddress, m_RtpBasePort, m_RtpBasePort + 1), new RTP_Clock(1, 8000));
                }
                catch
                {
                    //We have port in use, try next port set.
                    m_RtpBasePort += 2;
                }
            }

            // Reached only after all 50 pairs fail, leaving m_RtpBasePort 100 above its value when
            // this call began.
            return null;
        }

        #region function CanSupportMedia

        /// <summary>
        /// Checks if we can accept specified media description.
        /// </summary>
        /// <param name="media">SDP media description.</param>
        /// <returns>Returns true if we can accept specified media description.</returns>
        internal bool CanSupportMedia(SDP_MediaDescription media)
        {
            if (media == null)
            {
                throw new ArgumentNullException("media");
            }

            // We need audio for now.
            if (!string.Equals(media.MediaType, SDP_MediaTypes.audio, StringComparison.InvariantCultureIgnoreCase))
            {
                // Media that is not audio is refused before the profile or codecs are looked at.
                return false;
            }

            // We support only RTP/AVP profile for now.
            if (!string.Equals(media.Protocol, "RTP/AVP", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            // Accepts only when at least one offered payload maps to PCMU or PCMA, so an offer of
            // dynamic types alone with no matching rtpmap is refused.
            if (GetOurSupportedAudioCodecs(media).Count > 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Picks public RTP and RTCP endpoints for rtpSession and writes them into mediaStream's
        /// port, connection and, when needed, rport attribute. It returns whether both endpoints
        /// were found. A local IP that is not private is used as it is. Otherwise m_NatHandlingType
        /// selects local endpoints (no_nat), a blocking STUN query (stun) or new router mappings
        /// (upnp). rtpSession must already be bound, for example by CreateRtpSession.
        /// </summary>
        internal bool HandleNAT(SDP_MediaDescription mediaStream, RTP_Session rtpSession)
        {
            if (mediaStream == null)
            {
                throw new ArgumentNullException("mediaStream");
            }
            if (rtpSession == null)
            {
                throw new ArgumentNullException("rtpSession");
            }

            /* NOTE: Some NAT handling types a synchronous.
             *       For example STUN and manual forwarding, because there is no delay.
             *       Other hand UPnP is async and we must wait UPnP mapping to complete.
             */


            IPEndPoint publicRtpEP = null;
            IPEndPoint publicRtcpEP = null;
            // Net_Utils.IsPrivateIP decides whether any NAT handling is needed at all.
            if (!Net_Utils.IsPrivateIP(rtpSession.LocalEP.IP))
            {
                publicRtpEP = rtpSession.LocalEP.RtpEP;
                publicRtcpEP = rtpSession.LocalEP.RtcpEP;
            }
            else if (m_NatHandlingType == "no_nat")
            {
                publicRtpEP = rtpSession.LocalEP.RtpEP;
                publicRtcpEP = rtpSession.LocalEP.RtcpEP;
            }
            else if (m_NatHandlingType == "stun")
            {
                // Warning: this is synchronous function.
                rtpSession.StunPublicEndPoints(m_StunServer, 3478, out publicRtpEP, out publicRtcpEP);
            }
            else if (m_NatHandlingType == "upnp")
            {
                if (m_pUPnP.IsSupported)
                {
                    // Just try until we find unused external port.
                    int externalPortToUse = rtpSession.LocalEP.RtpEP.Port;
                    // The candidate external ports start equal to the local RTP and RTCP ports.
                    int externalRtcpPortToUse = rtpSession.LocalEP.RtcpEP.Port;
                    // If a UPnP step throws before the public endpoints are assigned, the empty
                    // catch leaves them null and HandleNAT returns false.
                    try
                    {
                        UPnP_NAT_Map[] retVal = m_pUPnP.GetPortMappings();
                        // Rescans the whole mapping list after every bump, because the new pair
                        // may clash with a mapping already passed. Example: local 12000/12001 with
                        // an existing external mapping on 12001 moves to 12002/12003, then scans
                        // again until no mapping matches.
                        while (true)
                        {
                            bool exists = false;
                            foreach (UPnP_NAT_Map map in retVal)
                            {
                                if (Convert.ToInt32(map.ExternalPort) == externalPortToUse || Convert.ToInt32(map.ExternalPort) == externalRtcpPortToUse)
                                {
                                    externalPortToUse += 2;
                                    externalRtcpPortToUse += 2;
                                    exists = true;
                                    break;
                                }
                            }

                            if (!exists)
                            {
                                break;
                            }
                        }

                        // These two UDP mappings route the chosen external ports to the local RTP
                        // and RTCP endpoints.
                        m_pUPnP.AddPortMapping(true, "LS RTP", "UDP", null, externalPortToUse, rtpSession.LocalEP.RtpEP, 0);
                        m_pUPnP.AddPortMapping(true, "LS RTCP", "UDP", null, externalRtcpPortToUse, rtpSession.LocalEP.RtcpEP, 0);

                        // Update publicRtpEP and publicRtcpEP to use UPnP mapped ports.
                        IPAddress externalIpAddress = m_pUPnP.GetExternalIPAddress();
                        // The router's external address is paired with the chosen external ports.
                        publicRtpEP = new IPEndPoint(externalIpAddress, externalPortToUse);
                        publicRtcpEP = new IPEndPoint(externalIpAddress, externalRtcpPortToUse);

                        // Add port mappings for later deleting.
                        mediaStream.Tags.Add("upnp_rtp_map", new UPnP_NAT_Map(true, "UDP", "", externalPortToUse.ToString(), rtpSession.LocalEP.IP.ToString(), rtpSession.LocalEP.RtpEP.Port, "LS RTP", 0));
                        mediaStream.Tags.Add("upnp_rtcp_map", new UPnP_NAT_Map(true, "UDP", "", externalRtcpPortToUse.ToString(), rtpSession.LocalEP.IP.ToString(), rtpSession.LocalEP.RtcpEP.Port, "LS RTCP", 0));
                    }
                    catch
                    {
                    }
                }
            }

            // Both endpoints must be known; otherwise mediaStream's port, attributes and
            // connection are left unchanged.
            if (publicRtpEP != null && publicRtcpEP != null)
            {
                mediaStream.Port = publicRtpEP.Port;

                // RTP port != RTCP port, we need explicit RTCP port.
                if (publicRtpEP.Port + 1 != publicRtcpEP.Port)
                {
                    // Every existing rport attribute is removed before one is added, and i-- keeps
                    // the index on the element that slid into the removed slot. Example: public
                    // RTP 40000 with RTCP 40005 gives 40001 ≠ 40005, so rport 40005 is written,
                    // while 40000 with 40001 writes none.
                    for (int i = 0; i < mediaStream.Attributes.Count; i++)
                    {
                        if (string.Equals(mediaStream.Attributes[i].Name, "rport", StringComparison.InvariantCultureIgnoreCase))
                        {
                            mediaStream.Attributes.RemoveAt(i);
                            i--;
                        }
                    }

                    mediaStream.Attributes.Add(new SDP_Attribute("rport", publicRtcpEP.Port.ToString()));
                }

                // Only the RTP endpoint's address goes into the c= line; the RTCP address is not
                // written.
                mediaStream.Connection = new SDP_Connection("IN", "IP4", publicRtpEP.Address.ToString());



                return true;
            }
            else
            {
                return false;
            }
        }

        #region function GetSdpHost

        /// <summary>
        /// Gets SDP connection host IP.
        /// </summary>
        /// <param name="sdp">SDP message.</param>
        /// <param name="mediaStream">Media stream which host to get.</param>
        /// <returns>Returns SDP connection host IP.</returns>
        internal string GetSdpHost(SDP_Message sdp, SDP_MediaDescription mediaStream)
        {
            if (sdp == null)
            {
                throw new ArgumentNullException("sdp");
            }
            if (mediaStream == null)
            {
                throw new ArgumentNullException("mediaStream");
            }

            // A media-level c= line takes precedence, and the session-level one is the fallback;
            // ArgumentException is thrown when neither exists.
            string connectionIP = mediaStream.Connection != null ? mediaStream.Connection.Address : null;
            if (connectionIP == null)
            {
                connectionIP = sdp.Connection != null ? sdp.Connection.Address : null;
                if (connectionIP == null)
                {
                    throw new ArgumentException("Invalid SDP message, global or per media 'c'(Connection) attribute is missing.");
                }
            }

            return connectionIP;
        }

        #endregion

        #region function GetRtpStreamMode

        /// <summary>
        /// Gets RTP stream sending mode.
        /// </summary>
        /// <param name="sdp">SDP message.</param>
        /// <param name="media">SDP media description.</param>
        /// <returns></returns>
        internal RTP_StreamMode GetRtpStreamMode(SDP_Message sdp, SDP_MediaDescription media)
        {
            if (sdp == null)
            {
                throw new ArgumentNullException("sdp");
            }
            if (media == null)
            {
                throw new ArgumentNullException("media");
            }

            // Session attribute is NOT instructed to apply for meeadia.
            // Prefer media attributes.
            // Search from media attributes.
            foreach (SDP_Attribute a in media.Attributes)
            {
                // The first direction attribute in media order decides, so if a media lists
                // sendonly before recvonly, sendonly wins; attributes of other names are skipped.
                if (string.Equals(a.Name, "sendrecv", StringComparison.InvariantCultureIgnoreCase))
                {
                    return RTP_StreamMode.SendRecv;
                }
                else if (string.Equals(a.Name, "sendonly", StringComparison.InvariantCultureIgnoreCase))
                {
                    return RTP_StreamMode.SendOnly;
                }
                else if (string.Equals(a.Name, "recvonly", StringComparison.InvariantCultureIgnoreCase))
                {
                    return RTP_StreamMode.ReceiveOnly;
                }
                else if (string.Equals(a.Name, "inactive", StringComparison.InvariantCultureIgnoreCase))
                {
                    return RTP_StreamMode.Inactive;
                }
            }

            // Media attributes don't specify sending mode, try session attributes.
            // Search from session attributes.
            foreach (SDP_Attribute a in sdp.Attributes)
            {
                // Session-level direction is consulted only when the media gives none; with
                // neither, the result is SendRecv.
                if (string.Equals(a.Name, "sendrecv", StringComparison.InvariantCultureIgnoreCase))
                {
                    return RTP_StreamMode.SendRecv;
                }
                else if (string.Equals(a.Name, "sendonly", StringComparison.InvariantCultureIgnoreCase))
                {
                    return RTP_StreamMode.SendOnly;
                }
                else if (string.Equals(a.Name, "recvonly", StringComparison.InvariantCultureIgnoreCase))
                {
                    return RTP_StreamMode.ReceiveOnly;
                }
                else if (string.Equals(a.Name, "inactive", StringComparison.InvariantCultureIgnoreCase))
                {
                    return RTP_StreamMode.Inactive;
                }
            }

            // Neither media or session doesn't specify mode, return default "sendrecv".
            return RTP_StreamMode.SendRecv;
        }

        #endregion

        #region function GetRtpTarget

        /// <summary>
        /// Gets RTP terget to where to send RTP.
        /// </summary>
        /// <param name="sdp">SDP message.</param>
        /// <param name="mediaStream">Media stream which host to get.</param>
        /// <returns>Returns RTP target.</returns>
        internal RTP_Address GetRtpTarget(SDP_Message sdp, SDP_MediaDescription mediaStream)
        {
            if (sdp == null)
            {
                throw new ArgumentNullException("sdp");
            }
            if (mediaStream == null)
            {
                throw new ArgumentNullException("mediaStream");
            }

            // Same host choice as GetSdpHost: media level first, then session level.
            string rtpHost = mediaStream.Connection != null ? mediaStream.Connection.Address : null;
            if (rtpHost == null)
            {
                rtpHost = sdp.Connection != null ? sdp.Connection.Address : null;
                if (rtpHost == null)
                {
                    throw new ArgumentException("Invalid SDP message, global or per media 'c'(Connection) attribute is missing.");
                }
            }

            // RTCP defaults to the port after RTP, and an rtcp attribute overrides it. Example:
            // m=audio 4000 with no rtcp attribute gives 4001; with a=rtcp:4005 it gives 4005.
            int rtcpPort = mediaStream.Port + 1;
            // Get explicit RTCP port if available.
            foreach (SDP_Attribute a in mediaStream.Attributes)
            {
                if (string.Equals(a.Name, "rtcp", StringComparison.InvariantCultureIgnoreCase))
                {
                    rtcpPort = Convert.ToInt32(a.Value);
                    break;
                }
            }

            // The host is resolved through DNS and the first returned address is used; an IP
            // literal resolves to itself, and a name that cannot be resolved makes
            // GetHostAddresses throw.
            return new RTP_Address(System.Net.Dns.GetHostAddresses(rtpHost)[0], mediaStream.Port, rtcpPort);
        }

        #endregion

        #region method IsRemotePartyHolding

        /// <summary>
        /// Gets if remote party has sent hold re-INVITE. NOTE: Hold is for all streams.
        /// </summary>
        /// <param name="sdp">SDP message.</param>
        /// <returns>Returns true if remote party has sent hold INVITE.</returns>
        internal bool IsRemotePartyHolding(SDP_Message sdp)
        {
            if (sdp == null)
            {
                throw new ArgumentNullException("sdp");
            }

            foreach (SDP_MediaDescription mStream in sdp.MediaDescriptions)
            {
                // Stream is not disabled.
                if (mStream.Port != 0 && mStream.MediaType == SDP_MediaTypes.audio)
                {
                    // Only the first audio stream with a nonzero port is examined, because port 0
                    // marks a disabled stream and the break ends the scan. Any mode other than
                    // SendRecv, such as ReceiveOnly or Inactive, counts as hold.
                    if (GetRtpStreamMode(sdp, mStream) != RTP_StreamMode.SendRecv)
                    {
                        return true;
                    }

                    break;
                }
            }

            // Also reached when the message has no enabled audio stream.
            return false;
        }

        #endregion


        /// <summary>
        /// Gets default instance.
        /// </summary>
        public static readonly SipUtils Instance = new SipUtils();
    }
}
