using System.Collections.Generic;

namespace LedCard
{
    /// <summary>
    /// Stands in for the controller card's frame rules: head 0x75, bytes 1-2 the header, data
    /// length little-endian in bytes 3-4, the data, then a 16-bit little-endian checksum (the sum
    /// of all earlier bytes). A frame is its data length + 7 bytes.
    /// </summary>
    static class Frame
    {
        public const byte Head = 0x75;

        /// <summary>Whole-frame length read from bytes 3-4 (at least 5 bytes are needed).</summary>
        public static int Length(IList<byte> b)
        {
            return (b[3] | b[4] << 8) + 7;
        }

        /// <summary>True when the request is one whole frame with a right checksum.</summary>
        public static bool Check(byte[] f)
        {
            if (f.Length < 7 || f[0] != Head || Length(f) != f.Length) return false;
            int sum = Sum(f, f.Length - 2);
            return f[f.Length - 2] == (byte)sum && f[f.Length - 1] == (byte)(sum >> 8);
        }

        /// <summary>A reply with the request's header bytes and the given data.</summary>
        public static byte[] Reply(byte[] request, byte[] data)
        {
            byte[] f = new byte[data.Length + 7];
            f[0] = Head;
            f[1] = request[1];
            f[2] = request[2];
            f[3] = (byte)data.Length;
            f[4] = (byte)(data.Length >> 8);
            data.CopyTo(f, 5);
            int sum = Sum(f, f.Length - 2);
            f[f.Length - 2] = (byte)sum;
            f[f.Length - 1] = (byte)(sum >> 8);
            return f;
        }

        static int Sum(byte[] b, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++) sum += b[i];
            return sum;
        }
    }
}
