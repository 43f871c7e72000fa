// Stands in for LumiSoft.Net.SDP: parses the c=, m= and a= lines of an SDP message (RFC 4566) into the
// session connection, attributes and media descriptions. Other lines are skipped.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LumiSoft.Net.SDP
{
    public static class SDP_MediaTypes
    {
        public const string audio = "audio";
    }

    public class SDP_Message
    {
        public SDP_Connection Connection { get; private set; }

        public List<SDP_MediaDescription> MediaDescriptions { get; } = new List<SDP_MediaDescription>();

        public List<SDP_Attribute> Attributes { get; } = new List<SDP_Attribute>();

        public static SDP_Message Parse(string sdp)
        {
            SDP_Message message = new SDP_Message();
            SDP_MediaDescription media = null;
            foreach (string rawLine in sdp.Split('\n'))
            {
                string line = rawLine.Trim();
                if (line.Length < 2 || line[1] != '=')
                    continue;
                string value = line.Substring(2);
                if (line[0] == 'm')
                {
                    media = new SDP_MediaDescription(value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    message.MediaDescriptions.Add(media);
                }
                else if (line[0] == 'c')
                {
                    string[] words = value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    SDP_Connection connection = new SDP_Connection(words[0], words[1], words[2].Split('/')[0]);
                    if (media == null)
                        message.Connection = connection;
                    else
                        media.Connection = connection;
                }
                else if (line[0] == 'a')
                {
                    int colon = value.IndexOf(':');
                    SDP_Attribute attribute = colon < 0 ? new SDP_Attribute(value, "") : new SDP_Attribute(value.Substring(0, colon), value.Substring(colon + 1));
                    (media == null ? message.Attributes : media.Attributes).Add(attribute);
                }
            }
            return message;
        }
    }

    public class SDP_MediaDescription
    {
        internal SDP_MediaDescription(string[] words)
        {
            MediaType = words[0];
            Port = Convert.ToInt32(words[1].Split('/')[0]);
            Protocol = words[2];
            MediaFormats = words.Skip(3).ToList();
        }

        public string MediaType { get; }

        public int Port { get; set; }

        public string Protocol { get; }

        public List<string> MediaFormats { get; }

        public SDP_Connection Connection { get; set; }

        public List<SDP_Attribute> Attributes { get; } = new List<SDP_Attribute>();

        public Dictionary<string, object> Tags { get; } = new Dictionary<string, object>();
    }

    public class SDP_Attribute
    {
        public SDP_Attribute(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; }
    }

    public class SDP_Connection
    {
        /// <summary>
        /// netType and addressType are dropped here, unlike LumiSoft.Net, whose SDP_Connection
        /// keeps them as NetType and AddressType.
        /// </summary>
        public SDP_Connection(string netType, string addressType, string address)
        {
            Address = address;
        }

        public string Address { get; }
    }
}
