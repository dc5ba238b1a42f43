// Stand-in for the game's game server: the binary protocol, server side, answering from a script (GameScript.cs).
// It logs every message the client sends (id and body in hex) and sends the frames the script gives for its id
// and the start of its body.
//
// Frame: a 6-byte header, little-endian: u16 message id, then u32 (body size << 8 | serial byte); then the body.
// The whole frame, header included, goes through a nibble cipher keyed by 16 bytes: the packet key's 4 bytes
// (little-endian) repeated, each plus a "magic" byte m that changes from frame to frame:
//   encode b: lo = ((b & 0x0f) - k[0]) & 0x0f ^ 0x0f;  hi = (b & 0xf0) ^ (k[lo] & 0xf0)
//   decode e: hi = (e & 0xf0) ^ (k[e & 0x0f] & 0xf0);  lo = ((e & 0x0f ^ 0x0f) + k[0]) & 0x0f
// Client to server: the first frame of a connection is ciphered with m = 0, each later one with m = the serial of
// the frame before it. Server to client: the first frame with m = the serial of the client's first frame, each later
// one with m = the serial of the server frame before it, plus one. The server numbers its own frames.
// The client's masking keys (1, 2, 4 and 8 bytes) end its base-info request (1536); a frame's masked values go out
// XORed with them.
using System;
using System.Net.Sockets;

namespace StandIn
{
    public class GameServer : TcpServer
    {
        private GameScript m_script;
        private byte[] m_key = new byte[16];
        // Set by a script's `close`: every connection is dropped at its first frame from then on.
        private volatile bool m_down;
        // The client's masking keys as its base-info request ends with them: 1, 2, 4 and 8 bytes.
        private byte[] m_masks = new byte[15];

        public GameServer(StandInSettings settings, ServerLog log, GameScript script)
            : base("game", log)
        {
            m_script = script;
            byte[] packetKey = BitConverter.GetBytes(settings.PacketKey);
            for (int i = 0; i < m_key.Length; i++)
            {
                m_key[i] = packetKey[i % packetKey.Length];
            }
        }

        protected override void Serve(NetworkStream stream)
        {
            int decodeMagic = 0;
            int encodeMagic = 0;
            byte serial = 0;
            bool first = true;
            byte[] head = new byte[6];
            while (true)
            {
                if (stream.ReadAtLeast(head, head.Length, false) < head.Length)
                {
                    return;
                }
                Decode(head, decodeMagic);
                ushort id = BitConverter.ToUInt16(head, 0);
                uint sizeAndSerial = BitConverter.ToUInt32(head, 2);
                byte[] body = new byte[sizeAndSerial >> 8];
                stream.ReadExactly(body);
                Decode(body, decodeMagic);
                decodeMagic = (byte)sizeAndSerial;
                m_log.Add(m_name, id, body, ServerLog.Hex(body));
                if (id == 1536 && body.Length >= m_masks.Length)
                {
                    m_masks = body[(body.Length - m_masks.Length)..];
                }
                if (m_down)
                {
                    return;
                }

                if (first)
                {
                    first = false;
                    encodeMagic = (byte)sizeAndSerial;
                    foreach (GameFrame frame in m_script.OnConnect)
                    {
                        Send(stream, frame, ref encodeMagic, ref serial);
                    }
                }
                foreach (GameFrame frame in m_script.RepliesTo(id, body))
                {
                    if (frame.Close)
                    {
                        m_down = true;
                        Console.WriteLine(m_name + ": closing the connection (script: close)");
                        return;
                    }
                    Send(stream, frame, ref encodeMagic, ref serial);
                }
            }
        }

        private void Send(NetworkStream stream, GameFrame frame, ref int encodeMagic, ref byte serial)
        {
            byte[] buf = new byte[6 + frame.Body.Length];
            BitConverter.GetBytes(frame.Id).CopyTo(buf, 0);
            BitConverter.GetBytes(((uint)frame.Body.Length << 8) | serial).CopyTo(buf, 2);
            frame.Body.CopyTo(buf, 6);
            foreach (int[] mask in frame.Masks)
            {
                // The key of that width: 1 byte at 0, 2 at 1, 4 at 3, 8 at 7.
                for (int i = 0; i < mask[1]; i++)
                {
                    buf[6 + mask[0] + i] ^= m_masks[mask[1] - 1 + i];
                }
            }
            Encode(buf, encodeMagic);
            encodeMagic = serial + 1;
            serial++;
            stream.Write(buf, 0, buf.Length);
            Console.WriteLine(m_name + " -> " + frame.Id + " (" + frame.Body.Length + " bytes)");
        }

        private byte[] Key(int magic)
        {
            byte[] k = new byte[m_key.Length];
            for (int i = 0; i < k.Length; i++)
            {
                k[i] = (byte)(m_key[i] + magic);
            }
            return k;
        }

        private void Encode(byte[] buf, int magic)
        {
            byte[] k = Key(magic);
            for (int i = 0; i < buf.Length; i++)
            {
                int lo = (((buf[i] & 0x0F) - k[0]) & 0x0F) ^ 0x0F;
                int hi = (buf[i] & 0xF0) ^ (k[lo] & 0xF0);
                buf[i] = (byte)(hi | lo);
            }
        }

        private void Decode(byte[] buf, int magic)
        {
            byte[] k = Key(magic);
            for (int i = 0; i < buf.Length; i++)
            {
                int hi = (buf[i] & 0xF0) ^ (k[buf[i] & 0x0F] & 0xF0);
                int lo = (((buf[i] & 0x0F) ^ 0x0F) + k[0]) & 0x0F;
                buf[i] = (byte)(hi | lo);
            }
        }
    }
}
