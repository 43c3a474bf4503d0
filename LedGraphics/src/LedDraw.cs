/*
 * Turns text and images into one-bit-per-pixel red and green planes, with helpers for binarizing,
 * channel masking, borders and wave effects. BmpToLed, Threshoding, OtsuThreshold and DeleteRGB
 * modify the bitmap passed in through LockBits and return that same instance, leaving bytes that
 * GetImageBytes then packs by reading red and green from the 32bpp B, G, R, A layout. The stepped
 * DrawBorder also paints onto its argument. The other DrawBorder, Spiral, Ripple and AlignToMax
 * build new images, and AlignToMax disposes its inputs. Border painting walks a perimeter-long
 * tiled strip around the image with four quarter-turns; Spiral and Ripple squash columns by a sine
 * wave for a still image or a sequence of frames added to an ImageGif.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Collections;

namespace LedGraphics
{
    public class LedDraw
    {
        public static void Gridding(Bitmap bmp, int unit)
        {
            Gridding(bmp, new Point(0, 0), new Size(bmp.Width, bmp.Height), unit);
        }

        /// <summary>
        /// Draws gray 1-pixel lines every unit pixels inside the Start/Siz rectangle, verticals
        /// first and then horizontals, starting at offset 0. With Siz.Width 10 and unit 4,
        /// verticals land at Start.X+0, +4 and +8, and the far edge at +10 gets none.
        /// </summary>
        public static void Gridding(Bitmap bmp, Point Start,Size Siz ,int unit)
        {
            // Spacings of 0, 1 and 2 draw nothing; 0 or a negative spacing would also never
            // advance the loops.
            if (unit < 3) return;

            // Any drawing exception is swallowed, and the bitmap keeps whatever lines were already
            // drawn.
            try
            {
                Graphics g = Graphics.FromImage(bmp);
                Pen myPen = new Pen(Color.FromArgb(255, 100, 100, 100), 1);

                for (int i = 0; i < Siz.Width; i += unit)
                {
                    g.DrawLine(myPen, new Point(i + Start.X, Start.Y), new Point(i + Start.X, Start.Y+ Siz.Height));
                }
                for (int i = 0; i < Siz.Height; i += unit)
                {
                    g.DrawLine(myPen, new Point(Start.X, i + Start.Y), new Point(Start.X + Siz.Width, i + Start.Y));
                }
                g.Dispose(); myPen.Dispose();
            }
            catch
            {

            }
        } 

        /// <summary>
        /// Packs the image into bit planes. Each row takes (Width + 7) / 8 bytes with the leftmost
        /// pixel in bit 0x80, and a bit is set when the channel byte reaches its threshold. One
        /// color yields a single red plane; any other count yields red and green planes, ordered by
        /// colorlist[0].
        /// </summary>
        public static IList<byte[]> GetImageBytes(Bitmap image, IList<Color>  colorlist)
        {
            Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
            // Format32bppArgb rows are exactly Width * 4 bytes, so this count copies every row
            // with no stride padding.
            int byteCount = image.Width * image.Height * 4;
            byte[] body = new byte[byteCount];
            // Locking as 32bppArgb gives each pixel's bytes in B, G, R, A order, which is why
            // offset +2 is red and +1 is green below.
            BitmapData picdata = image.LockBits(rect,ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            Marshal.Copy(picdata.Scan0, body, 0, byteCount);
            image.UnlockBits(picdata);

            // Thresholds default to 100. A listed color whose R (or G) exceeds 80 replaces it with
            // half that component, and the last such color wins. For Color.Red, R = 255 gives
            // ThresholdR 127, while ThresholdG stays 100.
            int ThresholdR = 0x64;
            int ThresholdG = 0x64;


            for (int i=0; i< colorlist.Count; i++)
            {
                if (colorlist[i].R > 80) ThresholdR = colorlist[i].R / 2;
                if (colorlist[i].G > 80) ThresholdG = colorlist[i].G / 2;
            }

            int bytePtr = 0;
            byte bData1;
            byte bData2;

            // Each row is padded up to whole bytes: Width 10 gives 2 bytes per row, the second
            // holding pixels 8 and 9 in bits 0x80 and 0x40, with zeros below.
            byte[] output1 = new byte[(image.Width + 7) / 8 * image.Height];
            byte[] output2 = new byte[output1.Length];
            int bitcnt = 0;
            IList<byte[]> bytelist = new List<byte[]>();

            // A single color packs only the red channel; any other count, including zero, takes
            // the two-plane branch.
            if (colorlist.Count == 1)
            {
                bytePtr = 0;
                bitcnt = 0;
                for(int y=0;y < image.Height; y++)
                for (int x = 0;  x< image.Width;)
                {
                    bData1 = 0;

                    // Fills one byte with up to 8 pixels and advances x itself, stopping at the
                    // row end so that no byte straddles two rows; bytePtr counts pixels, not
                    // bytes.
                    for (int i = 0; i < 8 && x < image.Width; i++)
                    {
                        if (body[bytePtr * 4 + 2] >= ThresholdR)
                            bData1 |= (byte)(0x80 >> i);

                        bytePtr++;
                        x++;
                    }
                   output1[bitcnt] = bData1;
                   bitcnt++;
                }
                bytelist.Add(output1);

            }
                else
            {

                bytePtr = 0;
                for (int y=0; y < image.Height ;y++)
                for (int x = 0; x < image.Width;)
                {
                    bData1 = 0;bData2 = 0;
                    for (int i = 0; i < 8 && x< image.Width; i++)
                    {
                        if (body[bytePtr * 4 + 2] >= ThresholdR)
                            bData1 |= (byte)(0x80 >> i);

                        // Green uses its own threshold and lands in the second plane at the same
                        // byte position as red.
                        if (body[bytePtr * 4 + 1] >= ThresholdG)
                            bData2 |= (byte)(0x80 >> i);

                        bytePtr++;
                        x++;
                    }
                    output1[bitcnt] = bData1;
                    output2[bitcnt] = bData2;
                    bitcnt++;
                }

                // Color equality also compares known-color identity, so only a Color.Red entry
                // puts red first, not an ARGB-equal value; anything else returns green, then red.
                // Indexing an empty list fails here.
                if (colorlist[0] ==  Color.Red)
                {
                    bytelist.Add(output1);
                    bytelist.Add(output2);
                }
                else
                {
                    bytelist.Add(output2);
                    bytelist.Add(output1);
                }
            }
            return bytelist;
        }

        /// <summary>
        /// Draws the image at the top-left of a fresh siz bitmap, which crops any overflow and pads
        /// with transparent pixels, then packs that. Padding bytes are zero, below any possible
        /// threshold (the lowest is 40), so padded bits stay clear.
        /// </summary>
        public static IList<byte[]> GetImageBytes(Bitmap image, IList<Color> colorlist , Size siz)
        {
            using (Bitmap temp = new Bitmap(siz.Width, siz.Height))
            using (Graphics g = Graphics.FromImage (temp))
            {
                g.DrawImage(image, new Point(0, 0));
                return GetImageBytes(temp, colorlist);
            }
        }

        /// <summary>
        /// Returns a new siz bitmap whose four edges are painted with bmp tiled as a border,
        /// bmp.Height thick, with mitered corners; the interior stays transparent. A strip as long
        /// as the perimeter carries the pattern, and each edge is painted as the top edge before
        /// the canvas rotates to bring the next edge to the top.
        /// </summary>
        public static Bitmap DrawBorder(Bitmap bmp, Size siz)
        {
            
            Bitmap back = new Bitmap(siz.Width, siz.Height);
            // Strip length is 2W + 2H: siz 64x32 with a 4-pixel-high bmp gives a 192x4 strip.
            Bitmap borderline = new Bitmap(siz.Width * 2 + siz.Height * 2, bmp.Height);

       
            TextureBrush tbrush = new TextureBrush(bmp, WrapMode.Tile);
            Graphics g = Graphics.FromImage(back);
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            Graphics mixG = Graphics.FromImage(borderline);
            mixG.InterpolationMode = InterpolationMode.NearestNeighbor;


            // 보더 그림
            mixG.FillRectangle(tbrush, new Rectangle(0, 0, borderline.Width, borderline.Height));
            tbrush.Dispose();

            // The brush is rebuilt after each shift so it picks up the moved strip; its tile
            // origin at (0,0) maps strip column x to canvas column x.
            tbrush = new TextureBrush(borderline, WrapMode.Tile);

            // Trapezoid along the top edge with 45-degree corners. For 64 wide and 4 thick it is
            // (0,0), (4,4), (60,4), (64,0), so neighboring edges meet on the diagonal.
            Point[] destinationPoints1 =
            {
                        new Point(0, 0),
                        new Point(borderline.Height,borderline.Height ),
                        new Point(siz.Width - borderline.Height, borderline.Height),
                        new Point(siz.Width, 0),
            };
            g.FillPolygon(tbrush, destinationPoints1);



            // Rotate270FlipNone turns the canvas a quarter counterclockwise, bringing the former
            // right edge to the top and swapping width and height; four turns restore the original
            // orientation.
            back.RotateFlip(RotateFlipType.Rotate270FlipNone);
            // Shifts the strip left by the length just painted (W), so the next edge continues the
            // pattern instead of restarting at strip column 0.
            mixG.DrawImage(borderline, 0, 0,
             new Rectangle(siz.Width, 0, borderline.Width - siz.Width, borderline.Height)
              , GraphicsUnit.Pixel);
            tbrush.Dispose();

            tbrush = new TextureBrush(borderline, WrapMode.Tile);

            Point[] destinationPoints2 =
             {
                        new Point(0, 0),
                        new Point(borderline.Height,borderline.Height ),
                        new Point(siz.Height - borderline.Height, borderline.Height),
                        new Point(siz.Height, 0),
            };

            // Graphics is recreated after each rotation to match the swapped dimensions.
            g.Dispose();
            g = Graphics.FromImage(back);
            g.FillPolygon(tbrush, destinationPoints2);


            back.RotateFlip(RotateFlipType.Rotate270FlipNone);
            // The second shift is by H, so strip column 0 now matches perimeter position W + H.
            mixG.DrawImage(borderline, 0, 0,
            new Rectangle(siz.Height, 0, borderline.Width, borderline.Height),
             GraphicsUnit.Pixel);
            tbrush.Dispose();

            tbrush = new TextureBrush(borderline, WrapMode.Tile);

            Point[] destinationPoints3 =
            {
                        new Point(0, 0),
                        new Point(borderline.Height,borderline.Height ),
                        new Point(siz.Width - borderline.Height, borderline.Height),
                        new Point(siz.Width, 0),
            };

            g.Dispose();
            g = Graphics.FromImage(back);
            g.FillPolygon(tbrush, destinationPoints3);


            back.RotateFlip(RotateFlipType.Rotate270FlipNone);
            // The third shift, by W, moves the start to perimeter position 2W + H for the last
            // edge.
            mixG.DrawImage(borderline, 0, 0,
             new Rectangle(siz.Width, 0, borderline.Width, borderline.Height)
              , GraphicsUnit.Pixel);
            tbrush.Dispose();

            tbrush = new TextureBrush(borderline, WrapMode.Tile);

            Point[] destinationPoints4 =
            {
                        new Point(0, 0),
                        new Point(borderline.Height,borderline.Height ),
                        new Point(siz.Height - borderline.Height, borderline.Height),
                        new Point(siz.Height, 0),
            };

            g.Dispose();
            g = Graphics.FromImage(back);
            g.FillPolygon(tbrush, destinationPoints4);


            back.RotateFlip(RotateFlipType.Rotate270FlipNone);
            g.Dispose(); mixG.Dispose(); tbrush.Dispose(); borderline.Dispose();
            return back;
        }

        /// <summary>
        /// Same perimeter walk as the other DrawBorder, but it paints directly onto Bmp, keeping
        /// its other pixels, and offsets the pattern by step pixels. Calling it with step 0, 1, 2,
        /// ... scrolls the border.
        /// </summary>
        public static void DrawBorder(Bitmap Bmp, Image border, int step)
        {
            Size bordersiz = border.Size;
            Size bpmsiz = Bmp.Size;
            // Step wraps at the tile width: 11 with an 8-wide tile acts as 3. The C# remainder
            // keeps the sign, so -3 stays -3.
            step %= bordersiz.Width;

            Bitmap borderline = new Bitmap(bpmsiz.Width * 2 + bpmsiz.Height * 2, border.Height);

            TextureBrush tbrush = new TextureBrush(border, WrapMode.Tile);
            Graphics g = Graphics.FromImage(Bmp);
            g.InterpolationMode = InterpolationMode.NearestNeighbor;

            // One extra tile width keeps the strip fully covered after it is shifted left by up to
            // a tile width.
            Bitmap  tempborder= new Bitmap(bpmsiz.Width * 2 + bpmsiz.Height * 2 + bordersiz.Width, border.Height);
            Graphics mixG = Graphics.FromImage(tempborder);
            mixG.InterpolationMode = InterpolationMode.NearestNeighbor;


            // 줄 그리기
            mixG.FillRectangle(tbrush, new Rectangle(0, 0, tempborder.Width, tempborder.Height));
            mixG.Dispose();

            mixG = Graphics.FromImage(borderline);
            mixG.InterpolationMode = InterpolationMode.NearestNeighbor;
            // A positive step draws at step - tileWidth, so strip column 0 shows tile column
            // tileWidth - step (8-wide tile, step 3: column 5). A zero or negative step draws at
            // step, showing tile column -step.
            mixG.DrawImage(tempborder, (step > 0) ? step - bordersiz.Width : step, 0);

            tbrush.Dispose();

            tbrush = new TextureBrush(borderline, WrapMode.Tile);

            Point[] destinationPoints1 =
            {
                        new Point(0, 0),
                        new Point(borderline.Height,borderline.Height ),
                        new Point(bpmsiz.Width - borderline.Height, borderline.Height),
                        new Point(bpmsiz.Width, 0),
            };
            g.FillPolygon(tbrush, destinationPoints1);



            Bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
            mixG.DrawImage(borderline, 0, 0,
             new Rectangle(bpmsiz.Width, 0, borderline.Width - bpmsiz.Width, borderline.Height)
              , GraphicsUnit.Pixel);
            tbrush.Dispose();

            tbrush = new TextureBrush(borderline, WrapMode.Tile);

            Point[] destinationPoints2 =
             {
                        new Point(0, 0),
                        new Point(borderline.Height,borderline.Height ),
                        new Point(bpmsiz.Height - borderline.Height, borderline.Height),
                        new Point(bpmsiz.Height, 0),
            };

            g.Dispose();
            g = Graphics.FromImage(Bmp);
            g.FillPolygon(tbrush, destinationPoints2);


            Bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
            mixG.DrawImage(borderline, 0, 0,
            new Rectangle(bpmsiz.Height, 0, borderline.Width, borderline.Height),
             GraphicsUnit.Pixel);
            tbrush.Dispose();

            tbrush = new TextureBrush(borderline, WrapMode.Tile);

            Point[] destinationPoints3 =
            {
                        new Point(0, 0),
                        new Point(borderline.Height,borderline.Height ),
                        new Point(bpmsiz.Width - borderline.Height, borderline.Height),
                        new Point(bpmsiz.Width, 0),
            };

            g.Dispose();
            g = Graphics.FromImage(Bmp);
            g.FillPolygon(tbrush, destinationPoints3);


            Bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
            mixG.DrawImage(borderline, 0, 0,
             new Rectangle(bpmsiz.Width, 0, borderline.Width , borderline.Height)
              , GraphicsUnit.Pixel);
            tbrush.Dispose();

            tbrush = new TextureBrush(borderline, WrapMode.Tile);

            Point[] destinationPoints4 =
            {
                        new Point(0, 0),
                        new Point(borderline.Height,borderline.Height ),
                        new Point(bpmsiz.Height - borderline.Height, borderline.Height),
                        new Point(bpmsiz.Height, 0),
            };

            g.Dispose();
            g = Graphics.FromImage(Bmp);
            g.FillPolygon(tbrush, destinationPoints4);


            Bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
            g.Dispose(); mixG.Dispose(); tbrush.Dispose(); borderline.Dispose(); tempborder.Dispose();
        }

        /// <summary>
        /// Renders str through RtfToBmpTool. When the result is taller than maxheight, it keeps a
        /// vertically centered band and disposes the full render: height 20 with maxheight 16
        /// copies rows 2 to 17.
        /// </summary>
        public static Bitmap GetStringToBitmap(string str,Font font, Color col, int maxheight)
        {
            Bitmap bmp = RtfToBmpTool.StringToImage(str, font, col);

            if (bmp.Height > maxheight)
            {
                Bitmap tempbmp = new Bitmap(bmp.Width, maxheight);
                Graphics g = Graphics.FromImage(tempbmp);
                g.DrawImage(bmp, new Rectangle(new Point(0, 0), tempbmp.Size),  new Rectangle(0, (bmp.Height-maxheight)/2, tempbmp.Width, tempbmp.Height) , GraphicsUnit.Pixel);
                bmp.Dispose();
                g.Dispose();
                return tempbmp;
            }
            else
            {
                return bmp;
            }
        }

        public static Bitmap GetStringToBitmap(string str, Font font, Color col)
        {
            return RtfToBmpTool.StringToImage(str, font, col);
        }

        /// <summary>
        /// The size comes from actually rendering the text; the empty string returns 0x0 without
        /// rendering.
        /// </summary>
        public static Size GetStringSize(string str, Font font)
        {
            if (str == "") return new Size(0, 0) ;
                Bitmap bmp = GetStringToBitmap(str, font, Color.Red);
                Size siz = bmp.Size;
                bmp.Dispose();

            return siz;
        }

        /// <summary>
        /// Centers every bitmap on a canvas as wide as the widest and as tall as the tallest and
        /// returns copies. The input bitmaps are disposed, so callers must not use them afterwards.
        /// An empty list leaves the size at 0x0, which the Bitmap constructor rejects.
        /// </summary>
        public static IList<Bitmap> AlignToMax(IList<Bitmap> list)
        {
            Size maxsiz = new Size(0, 0);
           
            for (int i=0; i< list.Count ;i++ )
            {
                if (list[i].Width > maxsiz.Width) maxsiz.Width = list[i].Width;
                if (list[i].Height > maxsiz.Height) maxsiz.Height = list[i].Height;
            }

            Bitmap bmp = new Bitmap(maxsiz.Width,maxsiz.Height);
            Graphics g = Graphics.FromImage (bmp);

          
            IList<Bitmap> newlist = new List<Bitmap>(); 

            for (int i = 0; i < list.Count; i++)
            {
                // Integer centering: a 7-wide image on a 10-wide canvas starts at x = 1.
                g.DrawImage(list[i],(maxsiz.Width - list[i].Width)/2 , (maxsiz.Height - list[i].Height)/2  );
                newlist.Add((Bitmap)bmp.Clone());
                // Clearing between images keeps one image from showing through in the next copy.
                g.Clear(Color.Black);
                list[i].Dispose();
            }
            bmp.Dispose();
            g.Dispose();

            return newlist;
        }

        /// <summary>
        /// Binarizes b in place and returns the same instance. Each pixel's R, G and B become 255
        /// when its luminance exceeds threshold and 0 otherwise; alpha is left alone.
        /// </summary>
        public static Bitmap Threshoding(Bitmap b, byte threshold)
        {
            unsafe
            {
              
                int width = b.Width;
                int height = b.Height;
                BitmapData data = b.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                byte* ptr = (byte*)(data.Scan0);
                // Row padding to skip after each row; it is zero for 32bpp, but the walk stays
                // correct for any stride.
                int remain = data.Stride - width * 4;
                byte b1, b2, b3, gray1;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; ++j)
                    {
                        b1 = *ptr++;
                        b2 = *ptr++;
                        b3 = *ptr++;
                        // Luminance weights of 0.299, 0.587 and 0.114, scaled by 65536; they sum
                        // to 65536, so white stays 255. R=200, G=100, B=50 gives (3919000 +
                        // 3846900 + 373600) >> 16 = 124.
                        gray1 = (byte)((b3 * 19595 + b2 * 38469 + b1 * 7472) >> 16);
                        // The comparison is strictly greater, so a gray equal to threshold turns
                        // black.
                        if (gray1 > threshold)
                        {
                            *(ptr - 3) = *(ptr - 2) = *(ptr - 1) = 255;
                        }
                        else
                        {
                            *(ptr - 3) = *(ptr - 2) = *(ptr - 1) = 0;
                        }
                        // Skips the alpha byte.
                        ++ptr;
                    }
                    ptr += remain;
                }
                b.UnlockBits(data);
            }
            return b;
        }

        /// <summary>
        /// Picks a threshold by Otsu's method, then binarizes b in place through Threshoding. The
        /// histogram reads only the byte at offset 0 of each pixel (blue), while Threshoding
        /// compares full luminance.
        /// </summary>
        public static Bitmap OtsuThreshold(Bitmap b)
        {
            unsafe
            {
                int height = b.Height;
                int width = b.Width;
                byte threshold = 0;
                int[] histrgb = new int[0x100];
                int n = 0;
                int n1 = 0;
                int n2 = 0;
                int total = 0;
                double Tsum = 0;
                double T;
                double u1, u2;
                double maxg = -1;
                double n3;
                BitmapData data = b.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                byte* ptr = (byte*)(data.Scan0);
                int remain = data.Stride - width * 4;

                for (int p = 0; p < height; p++)
                {
                    for (int q = 0; q < width; q++)
                    {
                        histrgb[*ptr]++;
                        ptr += 4;
                    }
                    ptr += remain;
                }
                b.UnlockBits(data);

                // Tsum is the level-weighted sum of all pixels; total is the pixel count.
                for (int i = 0; i < 256; ++i)
                {
                    Tsum += (i * histrgb[i]);
                    total += histrgb[i];       //픽셀의 합
                }
                // Split i puts levels up to i in the lower class. n1·u1² + n2·u2² differs from the
                // between-class variance only by image-wide constants, so maximizing it picks the
                // Otsu split. Two pixels at 10 and two at 200 give 2·100 + 2·40000 = 80200 at i =
                // 10, which is never beaten.
                for (int i = 0; i < 256; i++)
                {
                    n1 += histrgb[i];

                    n2 = total - n1;
                    // Once every pixel is in the lower class, the scan stops. An image with a
                    // single gray level stops here before any update, leaving threshold 0.
                    if (n2 == 0)
                    {
                        break;
                    }

                    n += (i * histrgb[i]);
                    T = Tsum - n;

                    // Leading empty levels give n1 = 0 and a NaN mean; NaN never compares greater,
                    // so those splits are skipped.
                    u1 = (n / (double)n1);
                    u2 = (T / n2);
                    n3 = n1 * u1 * u1 + n2 * u2 * u2;
                    // The strict comparison keeps the lowest i among equal scores.
                    if (n3 > maxg)
                    {
                        maxg = n3;
                        threshold = (byte)i;
                    }
                }
                return Threshoding(b, threshold);
            }
        }

        /// <summary>
        /// Reduces the picture in place to the channels GetImageBytes reads. With one color, an
        /// Otsu black/white pass runs first and only red is kept, leaving pixels pure red or black.
        /// Otherwise only blue is cleared, keeping red and green for two planes.
        /// </summary>
        static public Bitmap BmpToLed(Bitmap pic ,IList<Color> cl)
        {
            if (cl.Count == 1)
            {
                pic = OtsuThreshold(pic);
                pic = DeleteRGB(pic, Color.FromArgb(255, 0, 255, 255));
            }
            else
            {
                pic = DeleteRGB(pic, Color.FromArgb(255, 0, 0, 255));
            }

            return pic;
        }

        /// <summary>
        /// Zeroes, in place, each channel whose component in delColor is nonzero and keeps the
        /// others; alpha is untouched. delColor (0,255,255) gives masks R 0xff, G 0 and B 0, so
        /// only red survives.
        /// </summary>
        static public Bitmap DeleteRGB(Bitmap b, Color delColor)
        {
            unsafe
            {

                int width = b.Width;
                int height = b.Height;
                byte andr = (byte)((delColor.R > 0) ? 0 :0xff);
                byte andg = (byte)((delColor.G > 0) ? 0 : 0xff);
                byte andb = (byte)((delColor.B > 0) ? 0 : 0xff);

                BitmapData data = b.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                byte* ptr = (byte*)(data.Scan0);
                int remain = data.Stride - width * 4;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; ++j)
                    {
                        *(ptr + 2) = (byte)(*(ptr + 2) & andr);
                        *(ptr + 1) = (byte)(*(ptr + 1) & andg);
                        *(ptr +  0) = (byte)(*(ptr + 0) & andb);

                        ptr+=4;
                    }
                   ptr += remain;
                }
                b.UnlockBits(data);
            }
            return b;
        }

        /// <summary>
        /// Returns one bitmap per UTF-16 char of str, all in the same font and color; an empty
        /// string gives an empty list.
        /// </summary>
        static public IList<Bitmap> GetStringToCharsBmp(string str, Font f, Color clr)
        {
            IList<Bitmap> bmplist = new List<Bitmap>();
            for(int i =0;i<str.Length ;i++)
            {
                bmplist.Add(LedDraw.GetStringToBitmap(str[i] + "", f, clr));
            }
            return bmplist;
        }

        /// <summary>
        /// Loads the RTF into a RichTextBox and renders each character with its own selection font
        /// and color, so mixed formatting carries into each image.
        /// </summary>
        static public IList<Bitmap> GetStringToCharsBmp(string rtf)
        {
            IList<Bitmap> bmplist = new List<Bitmap>();

            RichTextBox richTextBox1 = new RichTextBox();
            richTextBox1.Rtf = rtf;
            for (int i = 0; i < richTextBox1.TextLength; i++)
            {
                richTextBox1.Select(i, 1);
                bmplist.Add(LedDraw.GetStringToBitmap(richTextBox1.SelectedText , richTextBox1.SelectionFont, richTextBox1.SelectionColor));
            }
            richTextBox1.Dispose();
            return bmplist;
        }

        /// <summary>
        /// Returns a new black-backed image. Each column is scaled vertically by |sin(i·2π/length +
        /// arc)| and centered, giving a wave with a period of length columns. Columns with negative
        /// sine come from a vertically flipped copy.
        /// </summary>
        public static Bitmap Spiral(Bitmap bmp, double arc , int length)
        {
            // Brings arc into 0..2π; the C# remainder keeps the dividend's sign, so -π/2 becomes
            // 3π/2.
            if (arc < 0) arc = 2 * Math.PI + arc % (Math.PI * 2);
            if (arc > 2 * Math.PI) arc = arc % (Math.PI * 2);

            Bitmap back = new Bitmap(bmp.Width, bmp.Height);
            Bitmap bmp2 = (Bitmap)bmp.Clone();
            // A 180-degree rotation plus a horizontal flip equals a vertical flip, so each column
            // stays at its x but upside down.
            bmp2.RotateFlip(RotateFlipType.Rotate180FlipX);
            Graphics copyg = Graphics.FromImage(back);
            copyg.InterpolationMode = InterpolationMode.NearestNeighbor;
            copyg.Clear(Color.Black);

            double unit =(Math.PI  * 2) / (length  );

            for (int i = 0; i < bmp.Width; i++)
            {
                // A failure drawing one column is swallowed, and that column stays black.
                try
                {
                   double sc = Math.Sin(i * unit + arc);
                   double p =  Math.Abs(sc);
                    if (sc >= 0)
                    {
                        // Height 16 with |sin| 0.5 places the column at y = 4 with height 8.
                        copyg.DrawImage(bmp, new Rectangle(i, (int)(bmp.Height * (1 - p) / 2), 1, (int)(bmp.Height * p)), new Rectangle(i, 0, 1, bmp.Height), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        copyg.DrawImage(bmp2, new Rectangle(i, (int)(bmp.Height * (1 - p) / 2), 1, (int)(bmp.Height * p)), new Rectangle(i, 0, 1, bmp.Height), GraphicsUnit.Pixel);
                    }
                }
                catch
                {
                }
            }
            bmp2.Dispose(); copyg.Dispose();
            return back;
        }


        /// <summary>
        /// Builds 13 frames (arc 0, 0.5, ..., 6.0) of the same column squash as Spiral, with a
        /// fixed period of 10π, about 31.4 columns.
        /// </summary>
        public static ImageGif Ripple(Bitmap bmp)
        {
            ImageGif gif = new ImageGif((ushort)(bmp.Width), (ushort)bmp.Height);  
            Bitmap back = new Bitmap(bmp.Width, bmp.Height);
            Bitmap bmp2 = (Bitmap)bmp.Clone();
            bmp2.RotateFlip(RotateFlipType.Rotate180FlipX);
            Graphics copyg = Graphics.FromImage(back);
            copyg.Clear(Color.Black);

            for (var arc = 0.0; arc < 2 * Math.PI; arc += 0.5)
            {
                 for (int i = 0; i < bmp.Width; i++)
                {
                  
                        try
                        {
                            double sc = Math.Sin(i / 5.0 + arc);
                            double p = Math.Abs(sc); 
                            if (sc >= 0)
                            {
                                copyg.DrawImage(bmp, new Rectangle(i, (int)(bmp.Height * (1 - p) / 2), 1, (int)(bmp.Height * p)), new Rectangle(i, 0, 1, bmp.Height), GraphicsUnit.Pixel);
                            }
                            else
                            {
                                copyg.DrawImage(bmp2, new Rectangle(i, (int)(bmp.Height * (1 - p) / 2), 1, (int)(bmp.Height * p)), new Rectangle(i, 0, 1, bmp.Height), GraphicsUnit.Pixel);
                            }
                        }
                        catch
                        {
                        }
                }

                // A clone is added because the canvas is cleared and redrawn for the next phase
                // and disposed at the end.
                gif.AddImage((Bitmap)back.Clone()  , 1, false, ImageGif.DisposalMethod.NoDisposalImage); 
                    copyg.Clear(Color.Black);
            }
            back.Dispose(); bmp2.Dispose(); copyg.Dispose();

            return gif;
        }
    }

}
