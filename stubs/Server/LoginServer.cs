// Stand-in for the game's login server: the account login (id 1) over the JSON framing. It answers with the account
// it was sent, a cookie and the server list from its settings, or with the refusal code its settings give for the
// account. A login that brings a mail (`other`) binds it to the account, refused (222) once the account has one; a mail
// with no account asks for the password by mail (forgot password), answered 223 with that mail. The client's
// heartbeat ("_hb") gets no answer.
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using LitJson;

namespace StandIn
{
    public class LoginServer : TcpServer
    {
        private StandInSettings m_settings;
        private HashSet<string> m_seen = new HashSet<string>();
        private HashSet<string> m_bound = new HashSet<string>();

        public LoginServer(StandInSettings settings, ServerLog log)
            : base("login", log)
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
                    JsonLink.Write(stream, LoginReply((string)msg["account"], (string)msg["other"]));
                }
            }
        }

        private JsonData LoginReply(string account, string mail)
        {
            StandInSettings s = m_settings;
            JsonData reply = new JsonData();
            reply["_msg_id"] = 1;
            int code;
            if (s.Refusals.TryGetValue(account, out code))
            {
                reply["code"] = code;
                reply["mail"] = s.RefusalMail;
                return reply;
            }
            if (mail.Length > 0)
            {
                bool bound;
                lock (m_bound)
                {
                    bound = account.Length > 0 && !m_bound.Add(account);
                }
                if (account.Length == 0 || bound)
                {
                    reply["code"] = account.Length == 0 ? 223 : 222;
                    reply["mail"] = mail;
                    return reply;
                }
            }

            bool isNew;
            lock (m_seen)
            {
                isNew = m_seen.Add(account);
            }
            reply["code"] = 0;
            reply["account"] = account;
            reply["prefix_account"] = account;
            reply["cookie"] = s.Cookie;
            // 1 shows the client's "register" text, 0 its "welcome" text.
            reply["new"] = isNew ? 1 : 0;
            reply["notice"] = s.Notice;

            List<GameServerEntry> servers = s.ServerList;
            if (servers == null)
            {
                GameServerEntry game = new GameServerEntry();
                game.Host = s.GameHost;
                game.Port = s.GamePort;
                servers = new List<GameServerEntry> { game };
            }
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (GameServerEntry server in servers)
            {
                // Read by position: id, name, ip, port, status, rand, position.
                JsonData row = new JsonData();
                row.Add(server.Id);
                row.Add(server.Name);
                row.Add(server.Host);
                row.Add(server.Port);
                row.Add(server.Status);
                row.Add(server.Rand);
                row.Add(server.Position);
                list.Add(row);
            }
            reply["serverlist"] = list;
            return reply;
        }
    }
}
