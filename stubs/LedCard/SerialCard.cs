using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace LedCard
{
    /// <summary>
    /// Stands in for the controller card's serial side: reads request frames from the serial port
    /// (38400 8N1) and answers each well-formed one with a reply frame carrying "OK" as its data.
    /// Bytes that do not make a well-formed frame are dropped; a pause of 200 ms clears a part frame.
    /// </summary>
    static class SerialCard
    {
        static readonly byte[] Answer = { 0x4F, 0x4B };

        public static void Start(string path)
        {
            SerialPort port = new SerialPort(path, 38400, Parity.None);
            port.ReadTimeout = 200;
            port.Open();
            Console.WriteLine("LedCard: serial side on " + path);
            new Thread(() => Serve(port)).Start();
        }

        static void Serve(SerialPort port)
        {
            List<byte> buf = new List<byte>();
            byte[] chunk = new byte[1024];
            while (true)
            {
                try
                {
                    int n = port.Read(chunk, 0, chunk.Length);
                    for (int i = 0; i < n; i++) buf.Add(chunk[i]);
                }
                catch (TimeoutException)
                {
                    buf.Clear();
                }
                while (true)
                {
                    while (buf.Count > 0 && buf[0] != Frame.Head) buf.RemoveAt(0);
                    if (buf.Count < 5 || buf.Count < Frame.Length(buf)) break;
                    byte[] request = buf.GetRange(0, Frame.Length(buf)).ToArray();
                    if (!Frame.Check(request))
                    {
                        buf.RemoveAt(0);
                        continue;
                    }
                    byte[] reply = Frame.Reply(request, Answer);
                    port.Write(reply, 0, reply.Length);
                    buf.RemoveRange(0, request.Length);
                }
            }
        }
    }
}
