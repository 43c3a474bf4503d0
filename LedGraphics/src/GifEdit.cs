/*
 * Builds animated GIFs as ImageGif frame lists, either from a bitmap or from text. DNA takes each
 * frame from LedDraw.Spiral, and Ripple shifts each pixel column of the source by a sine offset.
 * ZoonSpin splits text into character bitmaps, then scales and rotates each one per frame. The
 * bitmap generators draw a frame, store a clone and clear the drawing surface, while ZoonSpin
 * makes a fresh bitmap for every frame. Call dispatches on GifType.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace LedGraphics
{
    /// <summary>
    /// GifEdit 的摘要说明。
    /// </summary>
    public class GifEdit
    {
        public static ImageGif Call(string filename, Size siz, GifType typ)
        {
            switch (typ)
            {
                case GifType.ZoonSpin:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Passes the text to ZoonSpin when typ is ZoonSpin and returns null for any other type.
        /// </summary>
        public static ImageGif Call(string rtf, Size siz, GifType typ, bool isRtf)
        {
            switch (typ)
            {
                case GifType.ZoonSpin:
                    return (ZoonSpin(rtf));
            }
            return null;
        }

        public static ImageGif Call(string rtf, Size siz, GifType typ, int s)
        {
            switch (typ)
            {
                case GifType.ZoonSpin:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 生成人字形的Gif
        /// </summary>
        public static ImageGif DNA(Bitmap bmp)
        {
            ImageGif rtn = new ImageGif((UInt16)bmp.Width, (UInt16)bmp.Height);
            Bitmap bmap = new Bitmap(bmp.Width,  bmp.Height);

            Graphics g = Graphics.FromImage(bmap);
            g.Clear(Color.Black);
            // angle steps by a whole radian, so the frames use angles 0 through 6: seven frames in
            // one pass below 2π.
            for (double angle = 0; angle < Math.PI * 2; angle++)
            {
                // Each frame comes from LedDraw.Spiral with a wave period of half the source
                // width; g takes no part in the frames.
                bmap = LedDraw.Spiral(bmp, angle, bmp.Width/2);
                rtn.AddImage((Bitmap)bmap.Clone(), 1, false, ImageGif.DisposalMethod.NoDisposalImage);
                bmap.Dispose();
                g.Clear(Color.Black);
            }
            g.Dispose();
            return (rtn);
        }



        /// <summary>
        /// 生成水波形的Gif
        /// </summary>
        public static ImageGif Ripple(Bitmap bmp)
        {
            ImageGif rtn = new ImageGif((UInt16)bmp.Width, (UInt16)bmp.Height);
            Bitmap bmap = new Bitmap(bmp.Width, bmp.Height);
            Graphics g = Graphics.FromImage(bmap);
            g.Clear(Color.Black);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

            // This is the same seven-step loop as in DNA, and each frame redraws every column from
            // the unchanged source.
            for (double angle = 0; angle < Math.PI * 2; angle++)
            {
                for (int i = 0; i < bmp.Width; i++)
                {
                    try
                    {
                        // Column i moves down by 5·sin(i/20 + angle), and the cast truncates
                        // toward zero, so offsets run from -5 to 5. For example, i=0 and angle=1
                        // give 5·0.84 ≈ 4.2, so the column is drawn 4 pixels lower.
                        double o = Math.Sin(i / 20.0 + angle);
                        double yy = 5.0 * o;
                        g.DrawImage(bmp,
                            new System.Drawing.Rectangle(i,  (int)yy, 1, bmp.Height),
                            new System.Drawing.Rectangle(i, 0, 1, bmp.Height),
                             GraphicsUnit.Pixel);
                    }
                    catch { }
                }
                // A clone is stored because bmap is cleared and redrawn for the next frame and is
                // disposed at the end.
                rtn.AddImage((Bitmap)bmap.Clone(), 10, false, ImageGif.DisposalMethod.NoDisposalImage);
                g.Clear(Color.Black);
            }
            g.Dispose(); bmap.Dispose();
            return (rtn);
        }

        /// <summary>
        /// 生成文字缩放与旋转合成的gif
        /// </summary>
        public static ImageGif ZoonSpin(string rtf)
        {
            // Each character becomes its own bitmap, and the frame is as wide as their widths
            // summed and as tall as the tallest one.
            IList<Bitmap> bl = LedDraw.GetStringToCharsBmp(rtf);
            int w = 0;
            int h = 0;
            for (int i = 0; i < bl.Count; i++)
            {
                if (h < bl[i].Height) h = bl[i].Height;
                w = w + bl[i].Width;
            }
            double pi = Math.PI;

            // The two arrays pair up by index into nine frames. The angle turns from π back to 0
            // while the scale grows from 0.1 to 1.5 and settles at 1.
            double[] ang = { pi, pi / 4 * 3, pi / 2, pi / 4, 0, -pi / 4, -pi / 2, -pi / 4, 0 };
            double[] zoom = { .1, .25, .5, .75, 1.0, 1.25, 1.5, 1.25, 1 };

            ImageGif rtn = new ImageGif((UInt16)w, (UInt16)h);
            //先确定gif的尺寸=w,h
            for (int i = 0; i < ang.Length; i++)
            {
                Bitmap bitmap = new Bitmap(w,  h);
                Graphics g = Graphics.FromImage(bitmap);

                double angle = ang[i];
                double scale = zoom[i];

                int left = 0;
                for (int j = 0; j < bl.Count; j++)
                {
                    // A scale of 0.1 would round a small character down to zero width or height,
                    // so each side keeps at least one pixel.
                    Bitmap img = new Bitmap(bl[j], 
                        new Size(Math.Max(1, (int)(bl[j].Width * scale)),  Math.Max(1, (int)(bl[j].Height * scale))));
                    TextureBrush brush = new TextureBrush(img);
                    // In the default prepend order, the texture is rotated about its own origin
                    // first and then moved to left. FillRectangle shows only the unrotated box of
                    // the scaled character.
                    brush.TranslateTransform(left, 0);
                    brush.RotateTransform((float)(angle * 180 / Math.PI));
                    g.FillRectangle(brush, new Rectangle(left, 0, img.Width, img.Height));
                    brush.Dispose(); img.Dispose();

                    // left grows by the unscaled width, so each character keeps its slot at every
                    // zoom.
                    left += bl[j].Width;
                }

                g.Dispose();
                // The frame bitmap goes to the GIF without a clone, unlike in the other
                // generators, so it must not be disposed here.
                rtn.AddImage(bitmap, 10, false, ImageGif.DisposalMethod.NoDisposalImage);
            }

            rtn.SaveFile(@"F:\456.gif");
            return (rtn);
        }
    }
}
