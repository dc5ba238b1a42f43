// Stand-in for the game's servers: the game stand-in's script (what the server sends, the run's input) and its parser.
//
// Script format. One statement a line; '#' starts a comment (outside quotes); blank lines are skipped.
//   connect               the frames below are pushed to every client that connects. They go out once the client's
//                         first frame has arrived, before that frame's answer: the serial in it keys the server's cipher.
//   on <id>               the frames below answer every message <id> the client sends, in order
//   on <id> <hex>         the frames below answer a message <id> whose body starts with these bytes (hex, spaces
//                         allowed: "fa 01 00 00"); the longest matching start wins, a plain `on <id>` answers the rest.
//                         A repeated `on` line (the same id and bytes) adds to the frames it named before.
//   send <id> [values]    one frame: message id <id>, its body the values in order (no values: an empty body)
//   <values>              a line that starts with a type goes on with the body of the frame above
//   close                 under an `on`: the server drops the connection there (the frames above it go out first)
//                         and from then on drops every new connection at its first frame, as a server gone down
//   next                  under an `on`: the frames below answer the next time that message comes (the state the
//                         server is in by then); the last part answers every later time
// A value is a type and a literal, written in the order the client's XC...Recv reads the fields:
//   u8 i8 u16 i16 u32 i32 u64 i64   integers, little-endian; decimal, or hex with 0x
//   f32 f64                          floats, '.' for decimals
//   bool                             true or false, one byte
//   x8 x16 x32 x64 xf32              an integer of that width (xf32: a float's four bytes) masked (XOR) with the client's
//                                    key of that width, which the client sends at the end of its base-info request
//                                    (1536) and unmasks on reading
//   str8 str16 str32 "text"          the text's UTF-8 byte count as u8 / i16 / i32, then its UTF-8 bytes
//   str "text"                       the UTF-8 bytes alone (for a count that the message carries elsewhere)
//   <n>*<type> <literal>             the same value n times, e.g. 15*i32 0
// Strings are in double quotes; \" and \\ escape. A message no `on` names gets no answer. A charge result (2743) is
// refused: the stand-in never pays.
// Example:
//   on 1906
//   send 2904 i16 0 str8 "tester"
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace StandIn
{
    public class GameFrame
    {
        public ushort Id;
        public byte[] Body;
        // The masked values of the body (x8 … x64): each its offset and width in bytes.
        public List<int[]> Masks = new List<int[]>();
        // A `close` line: not sent; the server drops the connection here.
        public bool Close;
        // A `next` line: not sent; the frames after it answer the next time.
        public bool Next;
    }

    public class GameScript
    {
        public const ushort ChargeResult = 2743;

        public List<GameFrame> OnConnect = new List<GameFrame>();
        // For each message id, its answers by the bytes the body starts with, in hex ("" for a plain `on <id>`).
        public Dictionary<ushort, Dictionary<string, List<GameFrame>>> Replies = new Dictionary<ushort, Dictionary<string, List<GameFrame>>>();

        public static GameScript Load(string path)
        {
            return Parse(File.ReadAllText(path));
        }

        public static GameScript Parse(string text)
        {
            GameScript script = new GameScript();
            List<GameFrame> section = null;
            GameFrame frame = null;
            MemoryStream body = null;
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                List<string> tokens = Tokens(lines[n], n + 1);
                if (tokens.Count == 0)
                {
                    continue;
                }
                int next = 1;
                if (tokens[0] == "connect")
                {
                    section = script.OnConnect;
                    frame = null;
                    continue;
                }
                if (tokens[0] == "on")
                {
                    ushort id = ushort.Parse(tokens[1], CultureInfo.InvariantCulture);
                    string start = string.Concat(tokens.GetRange(2, tokens.Count - 2)).ToUpperInvariant();
                    if (start.Length % 2 != 0 || !start.All(Uri.IsHexDigit))
                    {
                        throw new FormatException("line " + (n + 1) + ": the body's first bytes are written in hex");
                    }
                    Dictionary<string, List<GameFrame>> sections;
                    if (!script.Replies.TryGetValue(id, out sections))
                    {
                        sections = new Dictionary<string, List<GameFrame>>();
                        script.Replies.Add(id, sections);
                    }
                    if (!sections.TryGetValue(start, out section))
                    {
                        section = new List<GameFrame>();
                        sections.Add(start, section);
                    }
                    frame = null;
                    continue;
                }
                if (tokens[0] == "close")
                {
                    if (section == null || section == script.OnConnect)
                    {
                        throw new FormatException("line " + (n + 1) + ": close outside an on");
                    }
                    frame = null;
                    GameFrame close = new GameFrame();
                    close.Close = true;
                    close.Body = new byte[0];
                    section.Add(close);
                    continue;
                }
                if (tokens[0] == "next")
                {
                    if (section == null || section == script.OnConnect)
                    {
                        throw new FormatException("line " + (n + 1) + ": next outside an on");
                    }
                    frame = null;
                    GameFrame turn = new GameFrame();
                    turn.Next = true;
                    turn.Body = new byte[0];
                    section.Add(turn);
                    continue;
                }
                if (tokens[0] == "send")
                {
                    if (section == null)
                    {
                        throw new FormatException("line " + (n + 1) + ": send before connect or on");
                    }
                    frame = new GameFrame();
                    frame.Id = ushort.Parse(tokens[1], CultureInfo.InvariantCulture);
                    if (frame.Id == ChargeResult)
                    {
                        throw new FormatException("line " + (n + 1) + ": the stand-in never sends a charge result (2743)");
                    }
                    frame.Body = new byte[0];
                    section.Add(frame);
                    body = new MemoryStream();
                    next = 2;
                }
                else if (frame == null)
                {
                    throw new FormatException("line " + (n + 1) + ": values outside a send");
                }
                else
                {
                    next = 0;
                }
                for (int i = next; i < tokens.Count; i += 2)
                {
                    if (i + 1 >= tokens.Count)
                    {
                        throw new FormatException("line " + (n + 1) + ": " + tokens[i] + " has no value");
                    }
                    WriteValue(body, frame, tokens[i], tokens[i + 1], n + 1);
                }
                frame.Body = body.ToArray();
            }
            return script;
        }

        // The frames that answer a message id with an empty body; empty when the script names none.
        public List<GameFrame> RepliesTo(ushort id)
        {
            return RepliesTo(id, new byte[0]);
        }

        // How many times each `on` has answered, for its `next` parts.
        private Dictionary<List<GameFrame>, int> m_Answered = new Dictionary<List<GameFrame>, int>();

        // The frames of the longest `on <id> <hex>` that the body starts with, else of the plain `on <id>`: of its parts
        // split by `next`, the one for this time.
        public List<GameFrame> RepliesTo(ushort id, byte[] body)
        {
            List<GameFrame> frames = Section(id, body);
            if (frames.Count == 0)
            {
                return frames;
            }
            lock (m_Answered)
            {
                int time;
                m_Answered.TryGetValue(frames, out time);
                m_Answered[frames] = time + 1;
                List<GameFrame> part = new List<GameFrame>();
                foreach (GameFrame frame in frames)
                {
                    if (frame.Next)
                    {
                        if (time-- == 0)
                        {
                            return part;
                        }
                        part = new List<GameFrame>();
                    }
                    else
                    {
                        part.Add(frame);
                    }
                }
                return part;
            }
        }

        private List<GameFrame> Section(ushort id, byte[] body)
        {
            List<GameFrame> frames = new List<GameFrame>();
            Dictionary<string, List<GameFrame>> sections;
            if (Replies.TryGetValue(id, out sections))
            {
                string hex = Convert.ToHexString(body);
                int longest = -1;
                foreach (KeyValuePair<string, List<GameFrame>> section in sections)
                {
                    if (section.Key.Length > longest && hex.StartsWith(section.Key, StringComparison.Ordinal))
                    {
                        longest = section.Key.Length;
                        frames = section.Value;
                    }
                }
            }
            return frames;
        }

        private static void WriteValue(MemoryStream body, GameFrame frame, string type, string literal, int line)
        {
            int count = 1;
            int star = type.IndexOf('*');
            if (star > 0)
            {
                count = int.Parse(type.Substring(0, star), CultureInfo.InvariantCulture);
                type = type.Substring(star + 1);
            }
            byte[] bytes;
            try
            {
                bytes = Encode(type, literal);
            }
            catch (Exception e)
            {
                throw new FormatException("line " + line + ": " + type + " " + literal + ": " + e.Message);
            }
            for (int i = 0; i < count; i++)
            {
                if (type[0] == 'x')
                {
                    frame.Masks.Add(new int[] { (int)body.Position, bytes.Length });
                }
                body.Write(bytes, 0, bytes.Length);
            }
        }

        private static byte[] Encode(string type, string literal)
        {
            switch (type)
            {
                case "u8": return new byte[] { (byte)Integer(literal) };
                case "i8": return new byte[] { (byte)(sbyte)Integer(literal) };
                case "u16": return BitConverter.GetBytes((ushort)Integer(literal));
                case "i16": return BitConverter.GetBytes((short)Integer(literal));
                case "u32": return BitConverter.GetBytes((uint)Integer(literal));
                case "i32": return BitConverter.GetBytes((int)Integer(literal));
                case "u64": return BitConverter.GetBytes((ulong)Integer(literal));
                case "i64": return BitConverter.GetBytes((long)Integer(literal));
                case "x8": return new byte[] { (byte)Integer(literal) };
                case "x16": return BitConverter.GetBytes((short)Integer(literal));
                case "x32": return BitConverter.GetBytes((int)Integer(literal));
                case "x64": return BitConverter.GetBytes((long)Integer(literal));
                case "xf32": return BitConverter.GetBytes(float.Parse(literal, CultureInfo.InvariantCulture));
                case "f32": return BitConverter.GetBytes(float.Parse(literal, CultureInfo.InvariantCulture));
                case "f64": return BitConverter.GetBytes(double.Parse(literal, CultureInfo.InvariantCulture));
                case "bool": return new byte[] { (byte)(bool.Parse(literal) ? 1 : 0) };
                case "str": return Text(literal);
                case "str8": return Counted(new byte[] { (byte)Text(literal).Length }, Text(literal));
                case "str16": return Counted(BitConverter.GetBytes((short)Text(literal).Length), Text(literal));
                case "str32": return Counted(BitConverter.GetBytes(Text(literal).Length), Text(literal));
            }
            throw new FormatException("unknown type");
        }

        // Integers go through Int128 so that every type's whole range (u64 and i64) parses; the casts keep the low bytes.
        private static Int128 Integer(string literal)
        {
            if (literal.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return (Int128)ulong.Parse(literal.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return Int128.Parse(literal, CultureInfo.InvariantCulture);
        }

        private static byte[] Text(string literal)
        {
            if (literal.Length < 2 || literal[0] != '"')
            {
                throw new FormatException("a string is written in double quotes");
            }
            return Encoding.UTF8.GetBytes(literal.Substring(1, literal.Length - 2));
        }

        private static byte[] Counted(byte[] count, byte[] text)
        {
            byte[] result = new byte[count.Length + text.Length];
            count.CopyTo(result, 0);
            text.CopyTo(result, count.Length);
            return result;
        }

        // Splits a line at spaces and tabs, up to a '#' outside quotes. A quoted string stays one token, its quotes
        // kept and its escapes resolved.
        private static List<string> Tokens(string line, int number)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                char c = line[i];
                if (c == ' ' || c == '\t')
                {
                    i++;
                }
                else if (c == '#')
                {
                    break;
                }
                else if (c == '"')
                {
                    StringBuilder sb = new StringBuilder("\"");
                    i++;
                    while (i < line.Length && line[i] != '"')
                    {
                        if (line[i] == '\\' && i + 1 < line.Length)
                        {
                            i++;
                        }
                        sb.Append(line[i]);
                        i++;
                    }
                    if (i == line.Length)
                    {
                        throw new FormatException("line " + number + ": a string has no closing quote");
                    }
                    sb.Append('"');
                    tokens.Add(sb.ToString());
                    i++;
                }
                else
                {
                    int start = i;
                    while (i < line.Length && line[i] != ' ' && line[i] != '\t' && line[i] != '#')
                    {
                        i++;
                    }
                    tokens.Add(line.Substring(start, i - start));
                }
            }
            return tokens;
        }
    }
}
