// Stand-in for the game's servers: the JSON framing of the launch and login servers, server side. A frame is the
// body's length in base-128, most significant group first, 0x80 on every byte but the last (5 -> 05, 300 -> 82 2c),
// then the body: UTF-8 JSON, an object whose "_msg_id" is the message id (the client's heartbeat sends "_hb").
using System.IO;
using System.Text;
using LitJson;

namespace StandIn
{
    public static class JsonLink
    {
        // Reads one frame's JSON text; null once the client has closed the connection.
        public static string Read(Stream stream)
        {
            int size = 0;
            int b;
            do
            {
                b = stream.ReadByte();
                if (b < 0)
                {
                    return null;
                }
                size = (size << 7) + (b & 0x7F);
            }
            while ((b & 0x80) != 0);

            byte[] body = new byte[size];
            stream.ReadExactly(body);
            return Encoding.UTF8.GetString(body);
        }

        public static void Write(Stream stream, JsonData msg)
        {
            byte[] body = Encoding.UTF8.GetBytes(msg.ToJson());
            byte[] head = new byte[5];
            int start = head.Length;
            int size = body.Length;
            byte flag = 0;
            do
            {
                head[--start] = (byte)((size & 0x7F) | flag);
                size >>= 7;
                flag = 0x80;
            }
            while (size != 0);

            byte[] frame = new byte[head.Length - start + body.Length];
            System.Buffer.BlockCopy(head, start, frame, 0, head.Length - start);
            System.Buffer.BlockCopy(body, 0, frame, head.Length - start, body.Length);
            stream.Write(frame, 0, frame.Length);
        }

        // The message id, or 0 when it is not a number (the heartbeat "_hb").
        public static int MessageId(JsonData msg)
        {
            JsonData id = msg["_msg_id"];
            return id.IsInt ? (int)id : 0;
        }
    }
}
