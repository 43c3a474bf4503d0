/*
 * Exercises three LedGraphics features and reports on each. It renders a 64 × 64 clock dial and
 * saves it as a PNG. It then draws a small two-colour picture and saves that picture's ripple
 * animation as an animated GIF. Finally it prints the same picture packed into one LED bit plane
 * per listed colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using LedGraphics;

namespace LedGraphicsExample
{
    /// <summary>
    /// Draws a clock dial to dial.png, saves a ripple GIF to ripple.gif and prints the packed LED
    /// bytes of a small picture.
    /// </summary>
    class Program
    {
        static void Main()
        {
            Bitmap dial = DrawDial.DrawNowDial(ScaleType.Default, HandType.Default, new Size(64, 64),
                Color.Red, Color.Green, Color.Yellow, Color.Red, 2, 4, 1, 0);
            dial.Save("dial.png", ImageFormat.Png);
            Console.WriteLine("dial.png: " + dial.Width + "x" + dial.Height);

            // A 10 × 4 picture: red fills the top-left 5 × 2 block and lime the bottom-right one,
            // so the two colour planes below light disjoint pixels.
            Bitmap picture = new Bitmap(10, 4);
            Graphics g = Graphics.FromImage(picture);
            g.Clear(Color.Black);
            g.FillRectangle(Brushes.Red, 0, 0, 5, 2);
            g.FillRectangle(Brushes.Lime, 5, 2, 5, 2);
            g.Dispose();

            LedDraw.Ripple(picture).SaveFile("ripple.gif");
            Console.WriteLine("ripple.gif: " + new FileInfo("ripple.gif").Length + " bytes");

            // There is one plane per list entry, in list order, with eight pixels per byte and the
            // leftmost pixel in the high bit. Each 10-pixel row takes two bytes, so red prints
            // F8-00-F8-00-00-00-00-00 and green prints 00-00-00-00-07-C0-07-C0.
            IList<byte[]> planes = LedDraw.GetImageBytes(picture, new List<Color> { Color.Red, Color.Green });
            Console.WriteLine("red:   " + BitConverter.ToString(planes[0]));
            Console.WriteLine("green: " + BitConverter.ToString(planes[1]));
        }
    }
}
