// Stand-in for the game's servers: the log of what the client sent to the stand-in servers. Each message is printed
// to the console and kept, so a run shows what the client sent and a test can read it.
using System;
using System.Collections.Generic;
using System.Text;

namespace StandIn
{
    public class ReceivedMessage
    {
        // "launch", "login" or "game".
        public string Server;
        // The message id: `_msg_id` for the JSON servers (0 for the login heartbeat "_hb"), the header's id for the game.
        public int Id;
        // The body: the JSON text's UTF-8 bytes, or the game frame's deciphered body.
        public byte[] Body;
        // As printed: the JSON text, or the body in hex.
        public string Text;

        public override string ToString()
        {
            return Server + " <- " + Id + " " + Text;
        }
    }

    public class ServerLog
    {
        private List<ReceivedMessage> m_messages = new List<ReceivedMessage>();

        public void Add(string server, int id, byte[] body, string text)
        {
            ReceivedMessage m = new ReceivedMessage();
            m.Server = server;
            m.Id = id;
            m.Body = body;
            m.Text = text;
            lock (m_messages)
            {
                m_messages.Add(m);
            }
            Console.WriteLine(m.ToString());
        }

        // The messages received so far, all servers or one ("launch", "login", "game").
        public ReceivedMessage[] Received(string server = null)
        {
            lock (m_messages)
            {
                return m_messages.FindAll(m => server == null || m.Server == server).ToArray();
            }
        }

        public static string Hex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 3);
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(' ');
                }
                sb.Append(bytes[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
