/*
 * Sends frames over one serial port from the command line. Each hex argument after the port name
 * becomes a byte frame, and the frames are queued with a wait value in one SerialPortData and sent
 * through SerialportFun. The program then prints the resulting send state and every reply
 * collected into the same object. The exit code is 2 for bad usage, 0 when the Succeed flag is set
 * and 1 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using SerialportFunction;

namespace SerialportExample
{
    /// <summary>
    /// Sends the hex frames given after the port name (38400 8N1, Mode1_01 checksum, up to 500 ms
    /// per reply) and prints the send state and the replies.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SerialportExample.exe <port> <hex frame>...");
                return 2;
            }
            SerialPortData data = new SerialPortData();
            data.SendList = new List<byte[]>();
            data.WaitList = new List<int>();
            data.ReceiveList = new List<byte[]>();
            for (int i = 1; i < args.Length; i++)
            {
                // Two hex digits make one byte, so "A5010203" becomes A5 01 02 03. An odd-length
                // argument drops its last digit, and a non-hex pair makes Convert.ToByte throw.
                byte[] frame = new byte[args[i].Length / 2];
                for (int j = 0; j < frame.Length; j++)
                    frame[j] = Convert.ToByte(args[i].Substring(2 * j, 2), 16);
                data.SendList.Add(frame);
                // WaitList runs parallel to SendList: entry i belongs to frame i.
                data.WaitList.Add(50);
            }
            SerialportFun fun = new SerialportFun(args[0], 38400, Parity.None, PortVerifyType.Mode1_01);
            fun.SendDataThread(data);
            Console.WriteLine("state: " + fun.SendState.State + " (" + fun.SendState.Message + "), frames "
                + fun.SendState.FrameCnt + "/" + fun.SendState.FrameSum);
            foreach (byte[] reply in data.ReceiveList)
                Console.WriteLine("reply: " + BitConverter.ToString(reply).Replace("-", " "));
            // PortStateType is tested as a flag set, so any state that includes Succeed counts as
            // success.
            return (fun.SendState.State & PortStateType.Succeed) != 0 ? 0 : 1;
        }
    }
}
