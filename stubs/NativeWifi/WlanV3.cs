using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace NativeWifi
{
    /// <summary>
    /// Stands in for WlanV3, the bindings of Windows' WLAN service (wlanapi.dll) that the form
    /// calls, acting on WlanClient's one card; profiles live in memory for the process. The
    /// functions return Windows error codes: 0 success, 6 ERROR_INVALID_HANDLE (a client handle
    /// WlanOpenHandle did not hand out), 87 ERROR_INVALID_PARAMETER (not the card's interface),
    /// 1206 ERROR_BAD_PROFILE (profile XML without a readable name and SSID name), 1168
    /// ERROR_NOT_FOUND (no profile of that name), 1231 ERROR_NETWORK_UNREACHABLE (its SSID is not
    /// visible).
    /// </summary>
    public static class WlanV3
    {
        public enum WlanReasonCode { Success = 0, InvalidProfileSchema = 0x80001 }
        public enum DOT11_AUTH_ALGORITHM { DOT11_AUTH_ALGO_80211_OPEN, DOT11_AUTH_ALGO_WPA }
        public enum WlanConnectionMode { Profile }
        public enum Dot11BssType { Infrastructure }
        public enum WlanProfileFlags { AllUser }

        /// <summary>
        /// The profile name is held inline, not as a string pointer, so the memory the form writes
        /// this struct into holds no pointer of its own.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanConnectionParameters
        {
            public WlanConnectionMode wlanConnectionMode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string profile;
            public IntPtr dot11SsidPtr;
            public IntPtr desiredBssidListPtr;
            public Dot11BssType dot11BssType;
            public uint flags;
        }

        static uint handles; // handed out: 1 to handles
        static readonly Dictionary<string, string> profiles = new Dictionary<string, string>();

        public static uint WlanOpenHandle(uint clientVersion, IntPtr reserved, out uint negotiatedVersion, out IntPtr clientHandle)
        {
            negotiatedVersion = clientVersion;
            clientHandle = new IntPtr(++handles);
            return 0;
        }

        /// <summary>Stores the profile under its name; the reason code tells only about the XML.</summary>
        public static uint WlanSetProfile(IntPtr clientHandle, Guid interfaceGuid, WlanProfileFlags flags, string profileXml,
            string allUserProfileSecurity, bool overwrite, IntPtr reserved, out WlanReasonCode reasonCode)
        {
            reasonCode = WlanReasonCode.Success;
            uint r = Check((long)clientHandle, interfaceGuid);
            if (r != 0) return r;
            try
            {
                Ssid(profileXml);
                profiles[At(profileXml, "name")] = profileXml;
                return 0;
            }
            catch (Exception)
            {
                reasonCode = WlanReasonCode.InvalidProfileSchema;
                return 1206;
            }
        }

        /// <summary>Connects with the stored profile named in the (profile mode) parameters.</summary>
        public static uint WlanConnect(uint clientHandle, IntPtr interfaceGuid, IntPtr connectionParameters, IntPtr reserved)
        {
            uint r = Check(clientHandle, Marshal.PtrToStructure<Guid>(interfaceGuid));
            string xml;
            if (r != 0) return r;
            if (!profiles.TryGetValue(Marshal.PtrToStructure<WlanConnectionParameters>(connectionParameters).profile, out xml)) return 1168;
            return WlanClient.Visible().Contains(Ssid(xml)) ? 0u : 1231u;
        }

        static uint Check(long handle, Guid iface)
        {
            return handle < 1 || handle > handles ? 6u : iface != WlanClient.WlanInterface.Card ? 87u : 0u;
        }

        static string Ssid(string xml)
        {
            return At(xml, "SSIDConfig", "SSID", "name");
        }

        // The text of the element at the path of local names below the profile's root.
        static string At(string xml, params string[] path)
        {
            XElement e = XElement.Parse(xml);
            foreach (string n in path) e = e.Elements().First(c => c.Name.LocalName == n);
            return e.Value;
        }
    }
}
