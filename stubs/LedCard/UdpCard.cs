using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LedCard
{
    /// <summary>
    /// Stands in for the controller card's network side. It listens on UDP 0.0.0.0:58258 for a
    /// 10-byte prefix (a MAC, its own or all FF, and the CRC-32 of those 6 bytes, little-endian)
    /// followed by a request frame (Frame) whose data starts with an index byte. The find
    /// (command 0) gets two answers at the sender's address, port 58259: a short one (MAC, status
    /// big-endian in bytes 7-8, address little-endian in 12-13, IP) and the device data (MAC,
    /// status big-endian in 6-7, 2 spare bytes, a frame with address, width, height, colour index,
    /// MAC and spare bytes, then the IP). SET_IP (2) and SET_MACADDR (3) change the card's IP or
    /// MAC; the card's prefix and an empty reply frame go back to the sender. It answers only
    /// senders in 127.0.0.0/8.
    /// </summary>
    static class UdpCard
    {
        const int Port = 58258, FinderPort = 58259, Address = 1, Status = 1, Width = 128, Height = 32, Colour = 1;
        static byte[] mac = { 0x00, 0x11, 0x22, 0x33, 0x44, 0x55 };
        static byte[] ip;

        public static void Start(string address)
        {
            ip = IPAddress.Parse(address).GetAddressBytes();
            UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Any, Port));
            Console.WriteLine("LedCard: UDP side on 0.0.0.0:" + Port + " as " + address);
            new Thread(() => Serve(u)).Start();
        }

        static void Serve(UdpClient u)
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] p = u.Receive(ref from);
                if (p.Length < 17 || !IPAddress.IsLoopback(from.Address) || !Mine(p))
                    continue;
                byte[] f = new byte[p.Length - 10];
                Array.Copy(p, 10, f, 0, f.Length);
                if (!Frame.Check(f))
                    continue;
                if (f[2] == 0)
                {
                    IPEndPoint finder = new IPEndPoint(from.Address, FinderPort);
                    byte[] s = new byte[18];
                    mac.CopyTo(s, 0);
                    s[8] = Status;
                    s[12] = Address;
                    ip.CopyTo(s, 14);
                    u.Send(s, s.Length, finder);
                    byte[] data = new byte[32];
                    data[0] = Address;
                    data[2] = Width;
                    data[4] = Height;
                    data[6] = Colour;
                    mac.CopyTo(data, 7);
                    byte[] frame = Frame.Reply(f, data);
                    byte[] d = new byte[frame.Length + 14];
                    mac.CopyTo(d, 0);
                    d[7] = Status;
                    frame.CopyTo(d, 10);
                    ip.CopyTo(d, d.Length - 4);
                    u.Send(d, d.Length, finder);
                    continue;
                }
                if (f[2] == 2 && f.Length == 12)
                    Array.Copy(f, 6, ip, 0, 4);
                else if (f[2] == 3 && f.Length == 14)
                    Array.Copy(f, 6, mac, 0, 6);
                else
                    continue;
                Console.WriteLine("LedCard: IP " + new IPAddress(ip) + ", MAC " + BitConverter.ToString(mac));
                byte[] r = Frame.Reply(f, new byte[0]);
                byte[] a = new byte[r.Length + 10];
                Prefix(mac).CopyTo(a, 0);
                r.CopyTo(a, 10);
                u.Send(a, a.Length, from);
            }
        }

        /// <summary>True when the prefix's CRC is right and its MAC is the card's or all FF.</summary>
        static bool Mine(byte[] p)
        {
            byte[] crc = Prefix(p);
            bool all = true, own = true;
            for (int i = 0; i < 6; i++)
            {
                all &= p[i] == 0xFF;
                own &= p[i] == mac[i];
            }
            for (int i = 6; i < 10; i++)
                if (crc[i] != p[i])
                    return false;
            return all || own;
        }

        /// <summary>The first 6 bytes of m followed by their CRC-32, little-endian.</summary>
        static byte[] Prefix(byte[] m)
        {
            uint c = 0xFFFFFFFF;
            for (int i = 0; i < 6; i++)
            {
                c ^= m[i];
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320 : c >> 1;
            }
            c = ~c;
            byte[] p = new byte[10];
            Array.Copy(m, p, 6);
            for (int i = 0; i < 4; i++)
                p[6 + i] = (byte)(c >> 8 * i);
            return p;
        }
    }
}
