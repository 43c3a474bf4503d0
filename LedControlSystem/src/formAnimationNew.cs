using System.Drawing;
using System.Windows.Forms;

namespace LedControlSystem
{
    public class formAnimationNew : Form
    {
        /// <summary>
        /// The text that shows a colour: its red, green and blue values, such as "255,128,0".
        /// </summary>
        public static string GetColorRGBOnlyColor(Color pColor)
        {
            return pColor.R + "," + pColor.G + "," + pColor.B;
        }
    }
}
