using System;
using System.Linq;
using System.Text;

namespace NativeWifi
{
    /// <summary>
    /// Stands in for the Managed Wifi API's WlanClient and Wlan types over Windows' WLAN service:
    /// one wireless card, which sees the SSIDs listed comma-separated in the environment variable
    /// NATIVEWIFI_SSIDS (none when it is unset), read at each call.
    /// </summary>
    public class WlanClient
    {
        public WlanInterface[] Interfaces { get { return new[] { new WlanInterface() }; } }

        public class WlanInterface
        {
            internal static readonly Guid Card = Guid.NewGuid();

            public Guid InterfaceGuid { get { return Card; } }

            /// <summary>One network per listed SSID, in the list's order; the flags are not looked at.</summary>
            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(int flags)
            {
                return Visible().Select(s =>
                {
                    byte[] b = new byte[32];
                    uint n = (uint)Encoding.UTF8.GetBytes(s, 0, s.Length, b, 0);
                    return new Wlan.WlanAvailableNetwork { dot11Ssid = new Wlan.Dot11Ssid { SSIDLength = n, SSID = b } };
                }).ToArray();
            }
        }

        internal static string[] Visible()
        {
            return (Environment.GetEnvironmentVariable("NATIVEWIFI_SSIDS") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

    public static class Wlan
    {
        /// <summary>SSID holds 32 bytes, of which the first SSIDLength are the SSID.</summary>
        public struct Dot11Ssid { public uint SSIDLength; public byte[] SSID; }

        public struct WlanAvailableNetwork { public Dot11Ssid dot11Ssid; }
    }
}
