namespace com.net
{
    /// <summary>
    /// Big-endian number packing for packet headers.
    /// </summary>
    public class ByteUtil
    {
        /// <summary>The low len bytes of value, most significant first.</summary>
        public static byte[] Number2Bytes(uint value, int len)
        {
            byte[] bytes = new byte[len];
            for (int i = len - 1; i >= 0; i--)
            {
                bytes[i] = (byte)value;
                value >>= 8;
            }
            return bytes;
        }

        /// <summary>Reads len bytes at offset, most significant first.</summary>
        public static uint Bytes2Number(byte[] bytes, int offset, int len)
        {
            uint value = 0;
            for (int i = 0; i < len; i++)
            {
                value = (value << 8) | bytes[offset + i];
            }
            return value;
        }
    }
}
