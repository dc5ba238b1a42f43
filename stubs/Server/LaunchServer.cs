// Stand-in for the game's launch server: the version check (id 1), the crash log (id 2) and the purchase receipts
// (id 3), over the JSON framing. It answers the version check from its settings, prints crash logs, and never
// acknowledges a receipt, so a purchase stays unpaid.
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using LitJson;

namespace StandIn
{
    public class LaunchServer : TcpServer
    {
        private StandInSettings m_settings;

        public LaunchServer(StandInSettings settings, ServerLog log)
            : base("launch", log)
        {
            m_settings = settings;
        }

        protected override void Serve(NetworkStream stream)
        {
            string text;
            while ((text = JsonLink.Read(stream)) != null)
            {
                JsonData msg = JsonMapper.ToObject(text);
                int id = JsonLink.MessageId(msg);
                m_log.Add(m_name, id, Encoding.UTF8.GetBytes(text), text);
                if (id == 1)
                {
                    JsonLink.Write(stream, VersionReply());
                }
                else if (id == 2)
                {
                    Console.WriteLine("launch: crash log: " + (string)msg["name"] + Environment.NewLine + (string)msg["stack"]);
                }
            }
        }

        private JsonData VersionReply()
        {
            StandInSettings s = m_settings;
            string prefix = s.ServerType.ToString(CultureInfo.InvariantCulture);
            JsonData reply = new JsonData();
            reply["_msg_id"] = 1;
            reply["code"] = 0;
            reply["ip"] = s.LoginHost;
            reply["port"] = s.LoginPort;
            reply["url"] = s.DownloadUrl;
            reply["v1"] = s.ServerType;
            reply["v2"] = s.ResourceVersion;
            // The client drops as many leading characters as v1 has digits, then parses a long (v4) and a uint (v5).
            reply["v4"] = prefix + s.TableKey.ToString(CultureInfo.InvariantCulture);
            reply["v5"] = prefix + s.PacketKey.ToString(CultureInfo.InvariantCulture);
            reply["conf"] = JsonMapper.ToObject(s.Conf);
            return reply;
        }
    }
}
