using System;
using System.Net;
using LedControl;

namespace LedCommunication
{
    /// <summary>
    /// 通讯协议: a frame is 0x75, the card's address (byte 1), the LedCmdType (byte 2), the data
    /// length little-endian (bytes 3-4), the data, then the 16-bit little-endian sum of all earlier
    /// bytes. A request's data starts with an index byte: the block of the card that the command
    /// concerns (0 where the card has one).
    /// </summary>
    public class LedProtocol
    {
        /// <summary>
        /// The find frame: Welcome to address 0
        /// </summary>
        public static byte[] GetFindDeviceData()
        {
            return GetDataByCmdAndData(0, LedCmdType.Welcome, 0, new byte[0]);
        }

        /// <summary>
        /// Reads the data of a card of type pType (the index) on a serial port
        /// </summary>
        public static byte[] GetParamData(int pType)
        {
            return GetDataByCmdAndData(0, LedCmdType.ReadVersion, pType, new byte[0]);
        }

        /// <summary>
        /// The request frame to the card at pAddress; its data is pIndex (one byte) then pData.
        /// </summary>
        public static byte[] GetDataByCmdAndData(int pAddress, LedCmdType pCmd, int pIndex, byte[] pData)
        {
            byte[] f = new byte[pData.Length + 8];
            f[0] = 0x75;
            f[1] = (byte)pAddress;
            f[2] = (byte)pCmd;
            f[3] = (byte)(pData.Length + 1);
            f[4] = (byte)((pData.Length + 1) >> 8);
            f[5] = (byte)pIndex;
            pData.CopyTo(f, 6);
            int sum = Sum(f, 0, f.Length - 2);
            f[f.Length - 2] = (byte)sum;
            f[f.Length - 1] = (byte)(sum >> 8);
            return f;
        }

        /// <summary>
        /// True when pData holds one frame from pStart to its end and its checksum is right.
        /// </summary>
        public static bool CheckFrame(byte[] pData, int pStart)
        {
            if (pData.Length < pStart + 7 || pData[pStart] != 0x75)
                return false;
            int n = (pData[pStart + 3] | pData[pStart + 4] << 8) + 5;
            if (pData.Length != pStart + n + 2)
                return false;
            int sum = Sum(pData, pStart, n);
            return pData[pStart + n] == (byte)sum && pData[pStart + n + 1] == (byte)(sum >> 8);
        }

        /// <summary>
        /// Reads the card's data frame: address, width and height little-endian (data bytes 0-5), the
        /// colour index (6) and the MAC (7-12); over Ethernet the card's IP follows the frame.
        /// </summary>
        public static LedPanel GetPanelFromFindDeviceData(FindDeviceData pData)
        {
            byte[] d = pData.MainData;
            LedPanel lp = new LedPanel();
            lp.PortType = pData.PortType;
            lp.PortName = pData.COM;
            lp.Status = pData.Status;
            lp.Address = d[5] | d[6] << 8;
            lp.Width = d[7] | d[8] << 8;
            lp.Height = d[9] | d[10] << 8;
            lp.ColorListIndex = d[11];
            lp.MacOld = BitConverter.ToString(d, 12, 6).Replace("-", "");
            lp.MacNew = lp.MacOld;
            if (pData.PortType == LedPortType.Ethernet)
            {
                byte[] ip = new byte[4];
                Array.Copy(d, d.Length - 4, ip, 0, 4);
                lp.IPOld = new IPAddress(ip);
                lp.IPNew = new IPAddress(ip);
            }
            return lp;
        }

        private static int Sum(byte[] pData, int pStart, int pCount)
        {
            int sum = 0;
            for (int i = pStart; i < pStart + pCount; i++)
                sum += pData[i];
            return sum;
        }
    }
}
