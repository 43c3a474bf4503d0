using System.Windows.Forms;
using LedCommunication;
using LedControl;

namespace LedControlSystem
{
    public class formSendData : Form
    {
        /// <summary>
        /// The sender that talks to the panel's card: over the network (UDP to its IPOld) when pByNet,
        /// else on its serial port PortName at 38400.
        /// </summary>
        public static CommBase GetSenderByPanel(LedPanel pPanel, bool pByNet)
        {
            if (pByNet)
            {
                return new LedCommUDP(pPanel);
            }
            return new LedCommSerialPort(38400, pPanel.PortName);
        }
    }
}
