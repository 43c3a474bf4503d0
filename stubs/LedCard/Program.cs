using System;
using System.Collections.Generic;

namespace LedCard
{
    /// <summary>
    /// Stands in for one LED controller card. Options come in pairs: --serial path starts the
    /// card's serial side (SerialCard); --ip, the card's loopback address, starts its UDP side
    /// (UdpCard). Runs until it is killed.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            Dictionary<string, string> opts = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                opts[args[i]] = args[i + 1];
            string serial, ip;
            bool bySerial = opts.TryGetValue("--serial", out serial), byIp = opts.TryGetValue("--ip", out ip);
            if (args.Length % 2 != 0 || !bySerial && !byIp)
            {
                Console.Error.WriteLine("usage: LedCard.exe [--serial <path>] [--ip <address>]");
                return 2;
            }
            if (bySerial)
                SerialCard.Start(serial);
            if (byIp)
                UdpCard.Start(ip);
            return 0;
        }
    }
}
