/*
 * Tests the LedGraphics drawing helpers on real bitmaps: clock dials, per-colour LED bit planes,
 * thresholding, colour reduction, alignment, grids, borders, GIF effects and the glyph table.
 * Results are checked pixel by pixel through Lit, Hash and GetPixel. Saved GIFs are parsed byte by
 * byte by ReadGif, which also reads back each frame's delay, disposal and user input flag. xUnit
 * creates a new instance per test and disposes it afterwards, so Dispose runs between tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using LedGraphics;
using Xunit;

namespace Tests
{
    public class LedGraphicsTests : IDisposable
    {
        // Each test's bitmaps are finalized before the next test draws (libgdiplus is not safe
        // against finalizers running while it draws).
        public void Dispose() { GC.Collect(); GC.WaitForPendingFinalizers(); }

        static Bitmap Filled(int w, int h, Color c)
        {
            Bitmap b = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
            return b;
        }

        /// <summary>
        /// Counts pixels that are neither opaque black nor fully transparent. A new Bitmap starts
        /// at ARGB 0, which differs from Color.Black's ARGB, so the alpha test is what keeps such
        /// pixels unlit.
        /// </summary>
        static int Lit(Bitmap b)
        {
            int n = 0;
            for (int y = 0; y < b.Height; y++)
                for (int x = 0; x < b.Width; x++)
                    if (b.GetPixel(x, y).ToArgb() != Color.Black.ToArgb() && b.GetPixel(x, y).A > 0) n++;
            return n;
        }

        [Fact]
        public void ClockDialGivesScaleAnd180HandFramesAndTheDialNow()
        {
            List<Bitmap> all = DrawDial.GetDialAllBmp(ScaleType.Spot, HandType.Hand, new Size(48, 48),
                Color.Red, Color.Green, Color.Yellow, Color.Red, 0, 0, 0, 0);
            // Frame 0 is the scale and frames 1 to 180 are the hands, so hour frame n sits at
            // index n + 1.
            Assert.Equal(181, all.Count);
            Assert.True(Lit(all[0]) > 0);
            // Hour frame 0 points up, hour frame 15 points right: different pixels.
            Assert.True(Lit(all[1]) > 0);
            Assert.NotEqual(Hash(all[1]), Hash(all[16]));
            Bitmap now = DrawDial.DrawNowDial(ScaleType.Line, HandType.Line, new Size(64, 64),
                Color.Red, Color.Green, Color.Yellow, Color.Red, 2, 4, 1, 1);
            Assert.Equal(new Size(64, 64), now.Size);
            // The current-time dial must have at least half as many lit pixels as the bare scale.
            Assert.True(Lit(now) > Lit(all[0]) / 2);
        }

        [Fact]
        public void DialScaleLeavesTheTransformAsItFoundIt()
        {
            using (Bitmap b = new Bitmap(64, 64))
            using (Graphics g = Graphics.FromImage(b))
            {
                // Each call, with or without the extra arguments and for both scale types, must
                // restore the identity transform; otherwise later drawing on g would be rotated.
                DrawDial.DrawScale(ScaleType.Line, new SizeF(64, 64), Color.Red, g);
                Assert.True(g.Transform.IsIdentity);
                DrawDial.DrawScale(ScaleType.Line, new SizeF(64, 64), Color.Red, g, 2, 4, 0, 0);
                Assert.True(g.Transform.IsIdentity);
                DrawDial.DrawScale(ScaleType.Spot, new SizeF(64, 64), Color.Red, g, 2, 4, 0, 0);
                Assert.True(g.Transform.IsIdentity);
            }
        }

        static long Hash(Bitmap b)
        {
            // The hash is order-sensitive: each pixel's ARGB is folded in with h * 31, wrapping on
            // overflow as unchecked arithmetic does, and equal hashes are taken as equal pictures.
            long h = 0;
            for (int y = 0; y < b.Height; y++)
                for (int x = 0; x < b.Width; x++)
                    h = h * 31 + b.GetPixel(x, y).ToArgb();
            return h;
        }

        [Fact]
        public void ImageBytesPackEightPixelsPerByteRowByRow()
        {
            // 10 pixels wide: two bytes per row, leftmost pixel in the high bit.
            Bitmap b = Filled(10, 2, Color.Black);
            b.SetPixel(0, 0, Color.Red);
            b.SetPixel(9, 0, Color.Red);
            b.SetPixel(8, 1, Color.Lime);
            // With only red listed, (0,0) sets the high bit of row 0's first byte (0x80). (9,0),
            // the second pixel of the second byte, sets 0x40, and row 1 stays 0.
            IList<byte[]> one = LedDraw.GetImageBytes(b, new List<Color> { Color.Red });
            Assert.Equal(1, one.Count);
            Assert.Equal(new byte[] { 0x80, 0x40, 0x00, 0x00 }, one[0]);

            IList<byte[]> two = LedDraw.GetImageBytes(b, new List<Color> { Color.Red, Color.Green });
            Assert.Equal(new byte[] { 0x80, 0x40, 0x00, 0x00 }, two[0]);
            // The lime pixel (8,1) is the first pixel of row 1's second byte, so it lands as 0x80
            // in the last byte of the green plane.
            Assert.Equal(new byte[] { 0x00, 0x00, 0x00, 0x80 }, two[1]);
            // Green listed first puts the green plane first.
            IList<byte[]> swapped = LedDraw.GetImageBytes(b, new List<Color> { Color.Green, Color.Red });
            Assert.Equal(two[1], swapped[0]);
            Assert.Equal(two[0], swapped[1]);
            // The sized overload pads with unlit pixels.
            Assert.Equal(new byte[] { 0x80, 0x40, 0, 0, 0, 0 }, LedDraw.GetImageBytes(b, new List<Color> { Color.Red }, new Size(16, 3))[0]);
        }

        [Fact]
        public void RedThresholdFollowsTheColourList()
        {
            // Red 120 is above the default cut-off 100 but below Color.Red's 255 / 2.
            Bitmap b = Filled(8, 1, Color.FromArgb(120, 0, 0));
            // The lone list colour has red 0, so the default cut-off applies and all eight pixels
            // light, giving 0xFF in the row's only byte.
            Assert.Equal(0xFF, LedDraw.GetImageBytes(b, new List<Color> { Color.FromArgb(0, 0, 0) })[0][0]);
            Assert.Equal(0x00, LedDraw.GetImageBytes(b, new List<Color> { Color.Red })[0][0]);
        }

        [Fact]
        public void ThresholdsBinariseByLuminance()
        {
            Bitmap b = Filled(2, 1, Color.FromArgb(100, 100, 100));
            b.SetPixel(1, 0, Color.FromArgb(200, 200, 200));
            // Grey 100 is below 150 and turns black; grey 200 turns white.
            LedDraw.Threshoding(b, 150);
            Assert.Equal(Color.Black.ToArgb(), b.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), b.GetPixel(1, 0).ToArgb());

            Bitmap o = Filled(4, 1, Color.FromArgb(10, 10, 10));
            o.SetPixel(2, 0, Color.FromArgb(240, 240, 240));
            o.SetPixel(3, 0, Color.FromArgb(230, 230, 230));
            // Otsu picks its own cut-off between the two dark pixels (10) and the bright ones
            // (230, 240), so the two ends land on opposite sides.
            LedDraw.OtsuThreshold(o);
            Assert.Equal(Color.Black.ToArgb(), o.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), o.GetPixel(3, 0).ToArgb());
        }

        [Fact]
        public void BmpToLedAndDeleteRgbKeepTheLedChannels()
        {
            Bitmap one = Filled(4, 1, Color.FromArgb(20, 20, 20));
            one.SetPixel(0, 0, Color.White);
            // With one colour, white passes the cut-off and becomes pure red, while grey 20 goes
            // black.
            LedDraw.BmpToLed(one, new List<Color> { Color.Red });
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), one.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), one.GetPixel(1, 0).ToArgb());

            Bitmap two = Filled(1, 1, Color.FromArgb(10, 20, 30));
            LedDraw.BmpToLed(two, new List<Color> { Color.Red, Color.Green });
            // With red and green listed, those channels are kept as they are and blue is cleared.
            // DeleteRGB then clears the channels set in its colour, here green.
            Assert.Equal(Color.FromArgb(10, 20, 0).ToArgb(), two.GetPixel(0, 0).ToArgb());
            LedDraw.DeleteRGB(two, Color.FromArgb(0, 255, 0));
            Assert.Equal(Color.FromArgb(10, 0, 0).ToArgb(), two.GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void AlignToMaxCentresOnTheLargestSize()
        {
            // Both bitmaps come back at the largest size. The 2 × 2 one is centred at offset ((6 −
            // 2) / 2, (4 − 2) / 2) = (2, 1), so (2, 1) is red and (0, 0) is not.
            IList<Bitmap> list = LedDraw.AlignToMax(new List<Bitmap> { Filled(2, 2, Color.Red), Filled(6, 4, Color.Red) });
            Assert.Equal(new Size(6, 4), list[0].Size);
            Assert.Equal(new Size(6, 4), list[1].Size);
            Assert.Equal(Color.Red.ToArgb(), list[0].GetPixel(2, 1).ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), list[0].GetPixel(0, 0).ToArgb());
        }

        [Fact]
        public void GriddingDrawsEveryUnitAndNothingBelowThree()
        {
            Bitmap b = Filled(10, 10, Color.Black);
            // With a unit of 4, (4, 1) lies on a grey 100 vertical line and (1, 8) on a horizontal
            // one, while (5, 5) inside a cell stays black.
            LedDraw.Gridding(b, 4);
            Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), b.GetPixel(4, 1).ToArgb());
            Assert.Equal(Color.FromArgb(100, 100, 100).ToArgb(), b.GetPixel(1, 8).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), b.GetPixel(5, 5).ToArgb());
            Bitmap small = Filled(10, 10, Color.Black);
            // A unit of 2 draws nothing at all.
            LedDraw.Gridding(small, 2);
            Assert.Equal(0, Lit(small));
        }

        [Fact]
        public void BordersFrameTheEdgesAndLeaveTheMiddle()
        {
            Bitmap tile = Filled(4, 2, Color.Red);
            // This overload returns a new bitmap of the requested size, with the tile repeated
            // round all four edges and the middle left unfilled.
            Bitmap framed = LedDraw.DrawBorder(tile, new Size(20, 12));
            Assert.Equal(new Size(20, 12), framed.Size);
            Assert.Equal(Color.Red.ToArgb(), framed.GetPixel(10, 0).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), framed.GetPixel(0, 6).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), framed.GetPixel(10, 11).ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), framed.GetPixel(10, 6).ToArgb());

            Bitmap page = Filled(20, 12, Color.Black);
            // This overload draws into the page in place, keeping its size and the contents inside
            // the frame.
            LedDraw.DrawBorder(page, tile, 3);
            Assert.Equal(new Size(20, 12), page.Size);
            Assert.Equal(Color.Red.ToArgb(), page.GetPixel(19, 6).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), page.GetPixel(10, 6).ToArgb());
        }

        [Fact]
        public void BorderEdgesContinueThePatternRoundTheFrame()
        {
            Color[] c = { Color.Red, Color.Lime, Color.Blue };
            Bitmap tile = new Bitmap(3, 2);
            // Both rows of the tile hold red, lime and blue in columns 0, 1 and 2.
            for (int x = 0; x < 6; x++) tile.SetPixel(x % 3, x / 3, c[x % 3]);
            Bitmap framed = LedDraw.DrawBorder(tile, new Size(20, 12));
            Bitmap page = Filled(20, 12, Color.Black);
            LedDraw.DrawBorder(page, tile, 1);
            // The k-th pixel clockwise round the outer ring from the top-left corner shows tile
            // column k % 3 (k - 1 for step 1): top, right, bottom and left edge.
            for (int i = 5; i < 8; i++)
                foreach (int[] p in new[] { new[] { i, 0, i }, new[] { 19, i, 20 + i }, new[] { i, 11, 51 - i }, new[] { 0, i, 63 - i } })
                {
                    // For i = 5 on the top edge, k = 5, so the returned frame shows c[2], blue.
                    // The page drawn with 1 shows c[(5 + 2) % 3] = c[1], lime.
                    Assert.Equal(c[p[2] % 3].ToArgb(), framed.GetPixel(p[0], p[1]).ToArgb());
                    Assert.Equal(c[(p[2] + 2) % 3].ToArgb(), page.GetPixel(p[0], p[1]).ToArgb());
                }
        }

        [Fact]
        public void GifEffectsSaveAnimationsOfTheirFrames()
        {
            Bitmap src = Filled(24, 8, Color.Black);
            using (Graphics g = Graphics.FromImage(src)) g.FillRectangle(Brushes.Red, 0, 0, 24, 4);
            // Changing Spiral's second argument from 0 to π/2 must change the picture.
            Assert.NotEqual(Hash(LedDraw.Spiral(src, 0, 12)), Hash(LedDraw.Spiral(src, Math.PI / 2, 12)));
            // Each entry holds the GIF, its expected frame count and the delay every frame must
            // carry.
            var effects = new[] {
                Tuple.Create(GifEdit.DNA(src), 7, 1),
                Tuple.Create(GifEdit.Ripple(src), 7, 10),
                Tuple.Create(LedDraw.Ripple(src), 13, 1) };
            foreach (var effect in effects)
            {
                string file = Path.GetTempFileName();
                effect.Item1.SaveFile(file);
                // Every frame must also have disposal 1 and the user input flag clear.
                List<int[]> frames = ReadGif(File.ReadAllBytes(file), 24, 8);
                Assert.Equal(effect.Item2, frames.Count);
                Assert.All(frames, f => Assert.Equal(new[] { effect.Item3, 1, 0 }, f));
                // System.Drawing must read the same file back with the same size and number of
                // frames.
                using (Image img = Image.FromFile(file))
                {
                    Assert.Equal(new Size(24, 8), img.Size);
                    Assert.Equal(effect.Item2, img.GetFrameCount(System.Drawing.Imaging.FrameDimension.Time));
                }
                File.Delete(file);
            }
        }

        [Fact]
        public void GifFramesCarryDelayDisposalAndUserInput()
        {
            ImageGif gif = new ImageGif(5, 3);
            // The arguments after the bitmap are the delay, the user input flag and the disposal.
            // NoDisposalImage is written as disposal code 1, and the delay is written as given, in
            // the hundredths of a second GIF counts.
            gif.AddImage(Filled(5, 3, Color.Red), 250, false, ImageGif.DisposalMethod.NoDisposalImage);
            gif.AddImage(Filled(5, 3, Color.Lime), 7, true, ImageGif.DisposalMethod.NoDisposalImage);
            string file = Path.GetTempFileName();
            gif.SaveFile(file);
            List<int[]> frames = ReadGif(File.ReadAllBytes(file), 5, 3);
            File.Delete(file);
            Assert.Equal(new[] { 250, 1, 0 }, frames[0]);
            Assert.Equal(new[] { 7, 1, 1 }, frames[1]);
        }

        /// <summary>
        /// Checks the header, the logical screen and the loop, then returns each frame's delay,
        /// disposal and user input flag; every frame must cover the screen with its own palette.
        /// </summary>
        static List<int[]> ReadGif(byte[] d, int w, int h)
        {
            // The logical screen size follows the signature as two little-endian 16-bit values.
            Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(d, 0, 6));
            Assert.Equal(w, d[6] | d[7] << 8);
            Assert.Equal(h, d[8] | d[9] << 8);
            // The loop extension's identifier sits at offset 16, so it follows the 13 header bytes
            // directly as 21 FF 0B with no global colour table in between.
            Assert.Equal("NETSCAPE2.0", System.Text.Encoding.ASCII.GetString(d, 16, 11));
            List<int[]> frames = new List<int[]>();
            // If the packed byte's top bit is set, a global colour table of 3 × 2^(n + 1) bytes
            // follows; n = 7 gives 3 << 8 = 768.
            int pos = 13 + ((d[10] & 0x80) != 0 ? 3 << ((d[10] & 7) + 1) : 0);
            int[] gce = null;
            // 0x3B is the trailer; each pass handles one extension or one image.
            while (d[pos] != 0x3B)
            {
                if (d[pos] == 0x21)
                {
                    // A graphic control extension holds its packed byte at +3, with disposal in
                    // bits 2 to 4 and user input in bit 1, and the little-endian delay at +4.
                    if (d[pos + 1] == 0xF9) gce = new[] { d[pos + 4] | d[pos + 5] << 8, (d[pos + 3] >> 2) & 7, (d[pos + 3] >> 1) & 1 };
                    // After the 21 and the label, each sub-block is skipped by its length byte up
                    // to the zero terminator. The control extension's 4-byte body is one such
                    // block.
                    pos += 2;
                    while (d[pos] != 0) pos += d[pos] + 1;
                    pos++;
                    continue;
                }
                // An image descriptor's width at +5 and height at +7 must cover the whole screen,
                // and the top bit of +9 requires a local colour table.
                Assert.Equal(0x2C, d[pos]);
                Assert.Equal(w, d[pos + 5] | d[pos + 6] << 8);
                Assert.Equal(h, d[pos + 7] | d[pos + 8] << 8);
                Assert.True((d[pos + 9] & 0x80) != 0);
                // Each image needs its own control extension before it, which is then used up.
                Assert.NotNull(gce);
                frames.Add(gce);
                gce = null;
                // Skips the 10-byte descriptor, the local table and the LZW minimum code size
                // byte, then the image data's sub-blocks.
                pos += 10 + (3 << ((d[pos + 9] & 7) + 1)) + 1;
                while (d[pos] != 0) pos += d[pos] + 1;
                pos++;
            }
            // The trailer must be the last byte of the file.
            Assert.Equal(d.Length - 1, pos);
            return frames;
        }

        [Fact]
        public void WordStockHoldsAsciiThenGb2312()
        {
            WordStockClass ws = new WordStockClass();
            byte[] stock = ws.GetWordStock();
            // 95 printable ASCII glyphs of 16 bytes; 87 GB2312 rows in batches of 16 rows, each
            // batch sized for 1504 glyphs of 32 bytes.
            Assert.Equal(95 * 16, ws.CharStockLength);
            // 6 × 1504 × 32 = 288,768 bytes, since 87 rows need six batches of 16.
            Assert.Equal(6 * 1504 * 32, ws.WordStockLength);
            Assert.Equal(ws.CharStockLength + ws.WordStockLength, stock.Length);
            Assert.True(Blank(stock, 0, 16));                  // ' '
            Assert.False(Blank(stock, ('A' - ' ') * 16, 16));  // 'A'
            int gb = ws.CharStockLength;
            // The GB2312 part starts right after the ASCII glyphs, at 94 glyphs of 32 bytes per
            // row.
            Assert.False(Blank(stock, gb, 94 * 9 * 32));        // rows 1-9: symbols
            Assert.True(Blank(stock, gb + 94 * 9 * 32, 94 * 6 * 32)); // rows 10-15: unassigned
        }

        [Fact]
        public void WordStockAgainGivesTheSameTableAndAsciiUsesCharFont()
        {
            WordStockClass ws = new WordStockClass();
            byte[] first = ws.GetWordStock();
            // A second call rebuilds the same bytes; after CharFont changes to size 14, the ASCII
            // part differs.
            Assert.Equal(first, ws.GetWordStock());
            ws.CharFont = new Font(ws.CharFont.FontFamily, 14);
            byte[] big = ws.GetWordStock();
            Assert.NotEqual(new ArraySegment<byte>(first, 0, 95 * 16), new ArraySegment<byte>(big, 0, 95 * 16));
        }

        static bool Blank(byte[] b, int start, int len)
        {
            // True when every byte in [start, start + len) is zero.
            for (int i = start; i < start + len; i++) if (b[i] != 0) return false;
            return true;
        }
    }
}
