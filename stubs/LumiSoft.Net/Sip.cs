// Stands in for LumiSoft.Net.SIP (SIP URIs, name-addresses and the SIP stack). Not a SIP stack: it has
// no transport, so Start reports a NotSupportedException through Error, a registration goes straight to
// the Error state, no request is ever received or sent (sending throws NotSupportedException), no
// response ever arrives, and there are no transactions to match.
using System;
using System.Collections.Generic;
using LumiSoft.Net.SIP.Message;
using LumiSoft.Net.SIP.Stack;

namespace LumiSoft.Net.SIP
{
    public class SIP_Uri : AbsoluteUri
    {
        private readonly string scheme;
        private readonly string user;
        private readonly string host;
        private readonly string port;

        private SIP_Uri(string value, string scheme, string user, string host, string port) : base(value)
        {
            this.scheme = scheme;
            this.user = user;
            this.host = host;
            this.port = port;
        }

        public string Address
        {
            get { return user == null ? host : user + "@" + host; }
        }

        public static new SIP_Uri Parse(string value)
        {
            int colon = value.IndexOf(':');
            string scheme = colon < 0 ? "" : value.Substring(0, colon).ToLowerInvariant();
            if (scheme != "sip" && scheme != "sips")
                throw new ArgumentException("Invalid SIP URI: " + value);
            // Parameters and headers after ';' or '?' are cut off and survive only in the full
            // text given to the base, unlike LumiSoft.Net's SIP_Uri, which parses them into its
            // fields.
            string userHost = value.Substring(colon + 1).Split(';', '?')[0];
            int at = userHost.LastIndexOf('@');
            string hostPort = userHost.Substring(at + 1);
            int portColon = hostPort.LastIndexOf(':');
            if (portColon <= hostPort.LastIndexOf(']'))
                portColon = -1;
            return new SIP_Uri(value, scheme, at < 0 ? null : userHost.Substring(0, at),
                portColon < 0 ? hostPort : hostPort.Substring(0, portColon), portColon < 0 ? null : hostPort.Substring(portColon + 1));
        }

        public override bool Equals(object obj)
        {
            SIP_Uri other = obj as SIP_Uri;
            return other != null && scheme == other.scheme && user == other.user && port == other.port
                && string.Equals(host, other.host, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return host.ToLowerInvariant().GetHashCode();
        }
    }
}

namespace LumiSoft.Net.SIP.Message
{
    public class SIP_t_NameAddress
    {
        private readonly string displayName;
        private readonly AbsoluteUri uri;

        public SIP_t_NameAddress(string displayName, AbsoluteUri uri)
        {
            this.displayName = displayName;
            this.uri = uri;
        }

        public AbsoluteUri Uri
        {
            get { return uri; }
        }

        public override string ToString()
        {
            return "\"" + displayName + "\" <" + uri + ">";
        }
    }
}

namespace LumiSoft.Net.SIP.Stack
{
    public static class SIP_Methods
    {
        public const string ACK = "ACK";
        public const string BYE = "BYE";
        public const string CANCEL = "CANCEL";
        public const string INVITE = "INVITE";
        public const string MESSAGE = "MESSAGE";
    }

    public static class SIP_ResponseCodes
    {
        public const string x200_Ok = "200 OK";
        public const string x416_Unsupported_URI_Scheme = "416 Unsupported URI Scheme";
        public const string x481_Call_Transaction_Does_Not_Exist = "481 Call/Transaction Does Not Exist";
        public const string x500_Server_Internal_Error = "500 Server Internal Error";
        public const string x501_Not_Implemented = "501 Not Implemented";
        public const string x600_Busy_Everywhere = "600 Busy Everywhere";
        public const string x606_Not_Acceptable = "606 Not Acceptable";
    }

    public class SIP_Stack
    {
        private readonly List<SIP_UA_Registration> registrations = new List<SIP_UA_Registration>();

        public event EventHandler<ExceptionEventArgs> Error;

        public event EventHandler<SIP_RequestReceivedEventArgs> RequestReceived
        {
            add { }
            remove { }
        }

        public IPBindInfo[] BindInfo { private get; set; }

        public SIP_TransactionLayer TransactionLayer { get; } = new SIP_TransactionLayer();

        public SIP_UA_Registration[] Registrations
        {
            get { return registrations.ToArray(); }
        }

        public void Start()
        {
            if (Error != null)
                Error(this, new ExceptionEventArgs(new NotSupportedException("LumiSoft.Net stand-in: no SIP transport, not listening on "
                    + string.Join<IPBindInfo>(", ", BindInfo ?? new IPBindInfo[0]) + ".")));
        }

        /// <summary>
        /// server, contact and expires are ignored here, while LumiSoft.Net's registration keeps
        /// them and uses them when it registers.
        /// </summary>
        public SIP_UA_Registration CreateRegistration(SIP_Uri server, string aor, AbsoluteUri contact, int expires)
        {
            SIP_UA_Registration registration = new SIP_UA_Registration(aor);
            registrations.Add(registration);
            return registration;
        }

        /// <summary>
        /// The request is ignored, so the response gets only its status line, unlike LumiSoft.Net,
        /// which copies headers such as Via, Call-ID and CSeq from the request.
        /// </summary>
        public SIP_Response CreateResponse(string statusCodeText, SIP_Request request)
        {
            return new SIP_Response(statusCodeText);
        }

        /// <summary>
        /// Keeps only the method and the To URI and ignores from, unlike LumiSoft.Net, which builds
        /// the To, From, Call-ID and CSeq headers.
        /// </summary>
        public SIP_Request CreateRequest(string method, SIP_t_NameAddress to, SIP_t_NameAddress from)
        {
            return new SIP_Request(new SIP_RequestLine(method, to.Uri));
        }

        public SIP_RequestSender CreateRequestSender(SIP_Request request)
        {
            return new SIP_RequestSender();
        }
    }

    public class SIP_RequestSender
    {
        internal SIP_RequestSender()
        {
        }

        public event EventHandler<SIP_ResponseReceivedEventArgs> ResponseReceived
        {
            add { }
            remove { }
        }

        public void Start()
        {
            throw new NotSupportedException("LumiSoft.Net stand-in: no SIP transport.");
        }

        /// <summary>
        /// Does nothing here, while LumiSoft.Net's sender cancels the request it is sending.
        /// </summary>
        public void Cancel()
        {
        }
    }

    public class SIP_ResponseReceivedEventArgs : EventArgs
    {
        public SIP_Response Response { get; }
    }

    public class SIP_TransactionLayer
    {
        internal SIP_TransactionLayer()
        {
        }

        public SIP_ServerTransaction MatchCancelToTransaction(SIP_Request cancelRequest)
        {
            return null;
        }
    }

    public enum SIP_UA_RegistrationState
    {
        Unregistered,
        Registered,
        Error,
    }

    public class SIP_UA_Registration
    {
        internal SIP_UA_Registration(string aor)
        {
            AOR = aor;
        }

        public event EventHandler StateChanged;

        public string AOR { get; }

        public SIP_UA_RegistrationState State { get; private set; }

        /// <summary>
        /// Always empty in this stub, while in LumiSoft.Net it gives the contacts the registrar
        /// last returned.
        /// </summary>
        public AbsoluteUri[] Contacts
        {
            get { return new AbsoluteUri[0]; }
        }

        public void BeginRegister(bool autoRefresh)
        {
            State = SIP_UA_RegistrationState.Error;
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
        }
    }

    public class SIP_RequestLine
    {
        internal SIP_RequestLine(string method, AbsoluteUri uri)
        {
            Method = method;
            Uri = uri;
        }

        public string Method { get; }

        public AbsoluteUri Uri { get; }
    }

    public class SIP_Request
    {
        internal SIP_Request(SIP_RequestLine requestLine)
        {
            RequestLine = requestLine;
        }

        public SIP_RequestLine RequestLine { get; }

        public string ContentType { get; set; }

        public byte[] Data { get; set; }
    }

    public class SIP_Response
    {
        private readonly string statusCodeText;

        internal SIP_Response(string statusCodeText)
        {
            this.statusCodeText = statusCodeText;
            StatusCode = Convert.ToInt32(statusCodeText.Substring(0, 3));
        }

        public int StatusCode { get; }

        public string ContentType { get; set; }

        public byte[] Data { get; set; }

        public override string ToString()
        {
            return "SIP/2.0 " + statusCodeText;
        }
    }

    public class SIP_ServerTransaction
    {
        public SIP_Request Request { get; }

        public void SendResponse(SIP_Response response)
        {
            throw new NotSupportedException("LumiSoft.Net stand-in: no SIP transport.");
        }

        public void Cancel()
        {
            throw new NotSupportedException("LumiSoft.Net stand-in: no SIP transport.");
        }
    }

    public class SIP_RequestReceivedEventArgs : EventArgs
    {
        public SIP_Request Request { get; }

        public SIP_ServerTransaction ServerTransaction { get; }

        public object Dialog { get; }
    }
}
