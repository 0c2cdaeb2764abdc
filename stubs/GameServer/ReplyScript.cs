// This is the stand-in game server for running the client locally.
// No replies are built in: it answers only from the reply script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// The reply script: lines of "REQ -> REPLY type:value ...", REQ = "connect" or "frame.msg".
    /// Each reply is kept as its finished wire packet [u16 size = 2 + body][u8 frame][u8 msg][body]; "-" replies are dropped.
    /// </summary>
    public sealed class ReplyScript
    {
        private readonly Dictionary<string, List<byte[]>> _rules = new Dictionary<string, List<byte[]>>();

        /// <summary>The packets to send for "connect" or "frame.msg", in file order (empty if none).</summary>
        public List<byte[]> For(string key) => _rules.TryGetValue(key, out List<byte[]> list) ? list : new List<byte[]>();

        /// <summary>Loads the script; throws FormatException naming the line number on a bad line.</summary>
        public static ReplyScript Load(string path)
        {
            ReplyScript script = new ReplyScript();
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try { script.ParseLine(line); }
                catch (FormatException e) { throw new FormatException($"{path} line {i + 1}: {e.Message}"); }
            }
            return script;
        }

        private void ParseLine(string line)
        {
            int arrow = line.IndexOf("->", StringComparison.Ordinal);
            if (arrow < 0) throw new FormatException("missing '->'");
            string req = line.Substring(0, arrow).Trim();
            string key = req == "connect" ? req : FrameMsgKey(req, out _, out _);

            List<string> tokens = Tokenize(line.Substring(arrow + 2));
            if (tokens.Count == 0) throw new FormatException("missing reply after '->'");
            if (tokens[0] == "-")
            {
                if (tokens.Count > 1) throw new FormatException("'-' reply takes no fields");
                return;
            }
            FrameMsgKey(tokens[0], out byte frame, out byte msg);
            MemoryStream packet = new MemoryStream();
            packet.Write(new byte[] { 0, 0, frame, msg }, 0, 4);
            for (int t = 1; t < tokens.Count; t++) EncodeField(tokens[t], packet);
            byte[] bytes = packet.ToArray();
            int size = bytes.Length - 2;
            if (size > ushort.MaxValue) throw new FormatException("reply body too large");
            bytes[0] = (byte)(size >> 8);
            bytes[1] = (byte)size;
            if (!_rules.TryGetValue(key, out List<byte[]> list)) _rules[key] = list = new List<byte[]>();
            list.Add(bytes);
        }

        private static string FrameMsgKey(string s, out byte frame, out byte msg)
        {
            string[] p = s.Split('.');
            if (p.Length != 2 || !byte.TryParse(p[0], out frame) || !byte.TryParse(p[1], out msg))
                throw new FormatException($"expected frame.msg (0-255 each), got '{s}'");
            return frame + "." + msg;
        }

        /// <summary>Splits on whitespace, keeping double-quoted parts (with \" and \\ escapes) together.</summary>
        private static List<string> Tokenize(string s)
        {
            List<string> tokens = new List<string>();
            StringBuilder cur = new StringBuilder();
            bool inQuote = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (!inQuote && char.IsWhiteSpace(c))
                {
                    if (cur.Length > 0) { tokens.Add(cur.ToString()); cur.Clear(); }
                    continue;
                }
                cur.Append(c);
                if (c == '"') inQuote = !inQuote;
                else if (inQuote && c == '\\')
                {
                    if (i + 1 >= s.Length) throw new FormatException("dangling '\\' in string");
                    cur.Append(s[++i]);
                }
            }
            if (inQuote) throw new FormatException("unterminated string");
            if (cur.Length > 0) tokens.Add(cur.ToString());
            return tokens;
        }

        private static void EncodeField(string token, MemoryStream o)
        {
            int colon = token.IndexOf(':');
            if (colon <= 0) throw new FormatException($"field '{token}' is not type:value");
            string type = token.Substring(0, colon), v = token.Substring(colon + 1);
            bool ok = true;
            switch (type)
            {
                case "u8": ok = byte.TryParse(v, out byte u8); Be(o, u8, 1); break;
                case "i8": ok = sbyte.TryParse(v, out sbyte i8); Be(o, (ulong)i8, 1); break;
                case "u16": ok = ushort.TryParse(v, out ushort u16); Be(o, u16, 2); break;
                case "i16": ok = short.TryParse(v, out short i16); Be(o, (ulong)i16, 2); break;
                case "u32": ok = uint.TryParse(v, out uint u32); Be(o, u32, 4); break;
                case "i32": ok = int.TryParse(v, out int i32); Be(o, (ulong)i32, 4); break;
                case "u64": ok = ulong.TryParse(v, out ulong u64); Be(o, u64, 8); break;
                case "i64": ok = long.TryParse(v, out long i64); Be(o, (ulong)i64, 8); break;
                case "bool":
                    ok = v == "true" || v == "false";
                    Be(o, v == "true" ? 1UL : 0UL, 1);
                    break;
                case "str":
                    byte[] bytes = Encoding.UTF8.GetBytes(Unquote(v));
                    if (bytes.Length > ushort.MaxValue) throw new FormatException("string too long");
                    Be(o, (ulong)bytes.Length, 2);
                    o.Write(bytes, 0, bytes.Length);
                    break;
                default: throw new FormatException($"unknown field type '{type}'");
            }
            if (!ok) throw new FormatException($"bad value for {type}: '{v}'");
        }

        private static string Unquote(string v)
        {
            if (v.Length < 2 || v[0] != '"' || v[v.Length - 1] != '"')
                throw new FormatException($"str value must be one double-quoted string, got '{v}'");
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < v.Length - 1; i++)
            {
                if (v[i] == '"') throw new FormatException($"str value must be one double-quoted string, got '{v}'");
                if (v[i] == '\\' && v[i + 1] != '"' && v[i + 1] != '\\') throw new FormatException($"unsupported escape in '{v}'");
                sb.Append(v[i] == '\\' ? v[++i] : v[i]);
            }
            return sb.ToString();
        }

        private static void Be(MemoryStream o, ulong value, int width)
        {
            for (int i = width - 1; i >= 0; i--) o.WriteByte((byte)(value >> (8 * i)));
        }
    }
}
