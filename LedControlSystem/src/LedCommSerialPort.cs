using System.Collections.Generic;
using System.IO.Ports;
using SerialportFunction;

namespace LedCommunication
{
    /// <summary>
    /// 串口通讯: each frame goes through SerialportFun, which takes a reply whose checksum is right.
    /// </summary>
    public class LedCommSerialPort : CommBase
    {
        private int baud;
        private string port;

        public LedCommSerialPort(int pBaud, string pPort)
        {
            baud = pBaud;
            port = pPort;
        }

        /// <summary>
        /// Waits up to 1 s for the reply.
        /// </summary>
        public override bool Send()
        {
            List<byte[]> got = new List<byte[]>();
            SerialportFun fun = new SerialportFun(port, baud, Parity.None, PortVerifyType.Mode1_01);
            fun.SendDataThread(new SerialPortData { SendList = new List<byte[]> { SendData }, WaitList = new List<int> { 100 }, ReceiveList = got });
            if (got.Count == 0 || got[0][2] != (byte)ExpectCmd)
                return false;
            ReciveDataList.Add(got[0]);
            return true;
        }
    }
}
