using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace LedControlSystem
{
    public class formPanelEdit : Form
    {
        /// <summary>
        /// A typed MAC such as 00-11-AA-bb-cc-dd, 00:11:AA:BB:CC:DD or 0011aabbccdd becomes
        /// 0011AABBCCDD; text that is not a MAC gives "".
        /// </summary>
        public static string FromStringToMac(string pMac)
        {
            if (!Regex.IsMatch(pMac, "^[0-9A-F]{2}([-:]?)[0-9A-F]{2}(\\1[0-9A-F]{2}){4}$", RegexOptions.IgnoreCase))
                return "";
            return pMac.Replace("-", "").Replace(":", "").ToUpperInvariant();
        }
    }
}
