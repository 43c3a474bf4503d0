/*
 * Holds a bitmap and an integer border value, both set by the constructor.
 */
using System.Drawing;
namespace LedGraphics
{
    public class LedDialBack
    {
        public Bitmap Bmp;
        public int Border;
        public LedDialBack(Bitmap b, int d)
        {
            Bmp = b;
            Border = d;
        }
    }
}
