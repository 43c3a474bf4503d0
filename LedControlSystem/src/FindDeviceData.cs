using LedControl;

namespace LedCommunication
{
    /// <summary>
    /// A card's data as the find got it, and where it came from
    /// </summary>
    public class FindDeviceData
    {
        public LedPortType PortType;
        public string COM;
        public int BuadRate;
        /// <summary>
        /// The card's data frame; over Ethernet its IP (4 bytes) follows
        /// </summary>
        public byte[] MainData;
        public int Status;
    }
}
