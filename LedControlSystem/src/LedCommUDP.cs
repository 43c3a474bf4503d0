using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LedControl;

namespace LedCommunication
{
    /// <summary>
    /// 网络通讯: each packet to a card starts with a 10-byte prefix, the card's MAC (all FF for every
    /// card) and the CRC-32 of those 6 bytes, little-endian; a frame follows. The card answers a
    /// command to the sender with its own prefix and the reply frame.
    /// </summary>
    public class LedCommUDP : CommBase
    {
        /// <summary>
        /// The port the cards listen on
        /// </summary>
        public const int CardPort = 58258;
        /// <summary>
        /// The port StartReceive listens on, where the cards send their find answers. Not 28888:
        /// formFindDeviceUDP sends from that port.
        /// </summary>
        public const int ReceivePort = 58259;
        /// <summary>
        /// Stops the receiver of StartReceive
        /// </summary>
        public static volatile bool cancelSend;
        /// <summary>
        /// Set while formFindDeviceUDP looks for cards
        /// </summary>
        public static bool isFindDevice;
        private LedPanel panel;
        private UdpClient client;

        public LedCommUDP()
        {
        }

        public LedCommUDP(LedPanel pPanel)
        {
            panel = pPanel;
        }

        /// <summary>
        /// Fills bytes 6-9 of pMac with the CRC-32 of its bytes 0-5 and returns it.
        /// </summary>
        public static byte[] CRC(byte[] pMac)
        {
            uint c = 0xFFFFFFFF;
            for (int i = 0; i < 6; i++)
            {
                c ^= pMac[i];
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? (c >> 1) ^ 0xEDB88320 : c >> 1;
            }
            c = ~c;
            for (int i = 0; i < 4; i++)
                pMac[6 + i] = (byte)(c >> 8 * i);
            return pMac;
        }

        /// <summary>
        /// True when bytes 6-9 of pData hold the CRC of its bytes 0-5.
        /// </summary>
        public static bool CheckCRC(byte[] pData)
        {
            if (pData.Length < 10)
                return false;
            byte[] crc = CRC((byte[])pData.Clone());
            for (int i = 6; i < 10; i++)
                if (crc[i] != pData[i])
                    return false;
            return true;
        }

        /// <summary>
        /// 12 hex digits, such as 0011AABBCCDD, as 6 bytes
        /// </summary>
        public static byte[] getmacBytes(string pMac)
        {
            byte[] mac = new byte[6];
            for (int i = 0; i < 6; i++)
                mac[i] = Convert.ToByte(pMac.Substring(2 * i, 2), 16);
            return mac;
        }

        /// <summary>
        /// Sends SendData behind the prefix of the panel's MacOld to its IPOld and waits up to 1 s for
        /// a reply with a right CRC and frame that carries ExpectCmd.
        /// </summary>
        public override bool Send()
        {
            UdpClient u = new UdpClient();
            try
            {
                byte[] d = new byte[SendData.Length + 10];
                getmacBytes(panel.MacOld).CopyTo(d, 0);
                CRC(d);
                SendData.CopyTo(d, 10);
                u.Client.ReceiveTimeout = 1000;
                u.Send(d, d.Length, new IPEndPoint(panel.IPOld, CardPort));
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] r = u.Receive(ref from);
                    if (CheckCRC(r) && LedProtocol.CheckFrame(r, 10) && r[12] == (byte)ExpectCmd)
                    {
                        ReciveDataList.Add(r);
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                u.Close();
            }
        }

        /// <summary>
        /// Adds each datagram that reaches ReceivePort to ReciveDataList, in the background, until Close
        /// or cancelSend.
        /// </summary>
        public void StartReceive()
        {
            cancelSend = false;
            client = new UdpClient(ReceivePort);
            new Thread(Receive) { IsBackground = true }.Start();
        }

        private void Receive()
        {
            try
            {
                IPEndPoint from = null;
                while (!cancelSend)
                    if (client.Client.Poll(100000, SelectMode.SelectRead))
                        ReciveDataList.Add(client.Receive(ref from));
            }
            catch
            {
            }
            client.Close();
        }

        public override void Close()
        {
            client.Close();
        }
    }
}
