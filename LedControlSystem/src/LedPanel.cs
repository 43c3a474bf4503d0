using System.Net;

namespace LedControl
{
    /// <summary>
    /// One controller card and its display: how it is reached and what it shows.
    /// </summary>
    public class LedPanel
    {
        public int Address;
        public IPAddress IPOld;
        public IPAddress IPNew;
        /// <summary>
        /// 12 hex digits without separators, such as 0011AABBCCDD
        /// </summary>
        public string MacOld;
        public string MacNew;
        /// <summary>
        /// 0 for a card wired straight to the computer (单机直连)
        /// </summary>
        public int LinkModel;
        public int Status;
        public LedModel LedModel;
        public LedPortType PortType;
        public string PortName;
        public int Width;
        public int Height;
        public int ColorListIndex;
    }
}
