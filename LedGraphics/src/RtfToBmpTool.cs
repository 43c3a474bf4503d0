/*
 * Renders rich text into a list of fixed-size page bitmaps for an LED screen, and renders a single
 * string into a tightly cropped bitmap. RtfToBmps loads the RTF into a RichEdit subclass whose
 * Print draws a character range into any Graphics through EM_FORMATRANGE and returns where the
 * next range starts, and each layout mode loops on that value. Scratch bitmaps are cleared to an
 * opaque blue key colour before printing, so scanning for the first non-key pixel gives the real
 * text extent. That extent is then centred, stretched by StretchY and shifted by OffsetY onto one
 * reused page canvas, which is cloned once per page.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;
using System.ComponentModel;

namespace LedGraphics
{
    /// <summary>
    /// Page geometry and layout options for RtfToBmps. The text window taken for each page is
    /// Height - 2 × StretchY rows tall and is drawn over the full Height, so StretchY 2 on a 16-row
    /// page takes 12 rows and stretches them to 16. OffsetY moves the drawn window down the page;
    /// in VerticalContinuous it is the first source row instead. BackColor fills the page in
    /// MultiLine and SingleLine.
    /// </summary>
    public struct ToBmpSeting
    {
        public int Height;
        public int Width;
        public int StretchY;
        public int OffsetY;
        public Color BackColor;
        public RtfLineMode LineMode;

        /// <summary>
        /// 屏幕大小，PageSize.Width=Width ，PageSize.Height=Height
        /// </summary>
        public Size PageSize
        {
            get { return new Size(Width, Height); }
            set { Width = value.Width; Height= value.Height; }
        }

        /// <summary>
        /// Every constructor sets BackColor to black. The first two default LineMode to MultiLine,
        /// and the first leaves StretchY and OffsetY at zero.
        /// </summary>
        public ToBmpSeting(Size pagesize)
        {
            Width = pagesize.Width; Height = pagesize.Height; StretchY = 0; OffsetY = 0;
            BackColor = Color.Black;
            LineMode = RtfLineMode.MultiLine;
        }

        public ToBmpSeting(Size pagesize, int sy, int oy)
        {
            Width = pagesize.Width; Height = pagesize.Height; 
            StretchY = sy;
            OffsetY = oy;
            BackColor = Color.Black;
            LineMode = RtfLineMode.MultiLine;
        }

        public ToBmpSeting(Size pagesize, int sy, int oy, RtfLineMode multi)
        {
            Width = pagesize.Width; Height = pagesize.Height; StretchY = sy; OffsetY = oy;
            BackColor = Color.Black;
            LineMode = multi;
        }
    }

    public class RtfToBmpTool
    {
        /// <summary>
        /// Total content width from the latest RtfToBmps call in AllSingle mode (the summed strip
        /// widths) or VerticalContinuous mode (page count × page width); other modes leave it
        /// unchanged. Being static, it is shared by every caller.
        /// </summary>
        public static int BmpAllLength = 0;

        /// <summary>
        /// LoadFile reads the file as RTF, and its Rtf string goes to RtfToBmps. Any exception,
        /// including a file that is not RTF, is shown in a message box and yields null, so callers
        /// must check for null.
        /// </summary>
        public static IList<Bitmap> FileToBmp(string filename, ToBmpSeting PageSet)
        {
            using (RichTextBox rtbox = new RichTextBox())
            try
            {
                rtbox.LoadFile(filename);
                return RtfToBmps(rtbox.Rtf, PageSet);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK);
                return null;
            }
        }

        /// <summary>
        /// 把文本格式串转为图片集合
        /// </summary>
        /// <param name="RTF">文本格式串</param>
        /// <param name="PageSet">屏幕参数设定</param>
        public static IList<Bitmap> RtfToBmps(string RTF, ToBmpSeting PageSet)
        {
            // MaxWidth is the off-screen line width AllSingle lays text out in, and MaxHeight is
            // the canvas height VerticalContinuous prints into in one pass.
            int MaxWidth = 30000, MaxHeight = 30000;
            IList<Bitmap> imageList = new List<Bitmap>();

            // rtbox is the printing control every mode renders from; rtbox2 is a plain RichTextBox
            // that only AllSingle uses, to flatten the text and find its visual line breaks.
            RichTextBoxPrintCtrl rtbox = new RichTextBoxPrintCtrl();
            rtbox.DetectUrls = false;//不量测连接如(EMAIL,URL);
            rtbox.Rtf = RTF;
            rtbox.BackColor = PageSet.BackColor;
            rtbox.BorderStyle = BorderStyle.None;
            RichTextBox rtbox2 = new RichTextBox();
            rtbox2.Rtf = RTF;
            rtbox2.BackColor = PageSet.BackColor;
            rtbox2.BorderStyle = BorderStyle.None;

            Bitmap PageImage = new Bitmap(PageSet.Width, PageSet.Height);
            Graphics pageG = Graphics.FromImage(PageImage);
            pageG.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            pageG.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
            Bitmap imageRtf;
            Graphics gImg;
            // Opaque pure blue key colour, distinct from PageSet.BackColor. The extent scans treat
            // every other pixel as text, so text drawn in exactly this colour counts as
            // background.
            Color BackColor = Color.FromArgb(255, 0, 0, 255);

            int SelStart = 0;
            int top = 0;
            Rectangle src = new Rectangle(), des = new Rectangle();//Source ,Destination

            // Default is handled as MultiLine; a LineMode matching no case leaves the list empty.
            switch (PageSet.LineMode)
            {
                case RtfLineMode.Default:
                case RtfLineMode.MultiLine:
                    // Each pass prints as many lines as fit in one page-sized area starting at
                    // SelStart and emits one page. Because this is a do-while, empty text still
                    // yields one blank page.
                    do
                    {
                        Size ASize = new Size(PageSet.Width, PageSet.Height - PageSet.StretchY * 2);
                        Size SlowSize = ASize;
                        rtbox.SelectionStart = SelStart;
                        // fh is the height of "00" in the font at SelStart. If it exceeds the
                        // area, the area grows to 1.5 × fh so at least one line fits and Print
                        // advances: a 12-row area with a 20-pixel font prints into 30 rows. The
                        // source window still uses the unenlarged SlowSize.
                        int fh = (int)pageG.MeasureString("00", rtbox.SelectionFont).Height;
                        if (fh > ASize.Height) ASize.Height = fh + fh / 2;
                        imageRtf = new Bitmap(ASize.Width, ASize.Height);
                        gImg = Graphics.FromImage(imageRtf);
                        gImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                        gImg.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                        gImg.Clear(BackColor);
                        // Print returns the index of the first character that did not fit, which
                        // starts the next page.
                        SelStart = rtbox.Print(SelStart, rtbox.TextLength, ASize, gImg);
                        gImg.Dispose();
                        // Scans column 0 upward from the bottom for the first non-key pixel. After
                        // the subtraction, top is the row count from the top through the lowest
                        // text row, or 0 if column 0 has no text.
                        for (top = 0; top < imageRtf.Height; top++)
                        {
                            Color c = imageRtf.GetPixel(0, imageRtf.Height - top - 1);
                            if (c != BackColor) break;
                        }
                        top = imageRtf.Height - top;//以实际文字高度为准
                        // Centres the window on the text. With 12 text rows and a 16-row window,
                        // the source starts at (12 - 16) / 2 = -2, leaving two empty rows above
                        // and below. When top is 0, it starts half the window above the image.
                        src = new Rectangle(0, 
                           (top - SlowSize.Height) / 2, 
                            SlowSize.Width, 
                            SlowSize.Height);
                        // The destination spans the full page height, so the window, which is 2 ×
                        // StretchY rows shorter, is stretched vertically.
                        des = new Rectangle(0, PageSet.OffsetY, SlowSize.Width, PageSet.Height);
                        pageG.Clear(PageSet.BackColor);
                        imageRtf.MakeTransparent(BackColor);
                        pageG.DrawImage(imageRtf, des, src, GraphicsUnit.Pixel);
                        imageRtf.Dispose();
                        imageList.Add((Bitmap)PageImage.Clone());
                    }
                    while (SelStart < rtbox.TextLength);
                    PageImage.Dispose();pageG.Dispose();
                    break;

                case RtfLineMode.SingleLine:
                    Size SSize = PageSet.PageSize;
                    // The single-line height comes from the tallest font in the text (the font at
                    // the middle when it is empty), so every line fits and Print moves forward.
                    rtbox.SelectionStart = rtbox.TextLength / 2;
                    SSize.Height = (int)pageG.MeasureString("00", rtbox.SelectionFont).Height;
                    // Measures every character's font so SSize.Height is the tallest line height,
                    // at one MeasureString per character.
                    for (int i = 0; i < rtbox.TextLength; i++)
                    {
                        rtbox.Select(i, 1);
                        SSize.Height = Math.Max(SSize.Height, (int)pageG.MeasureString("00", rtbox.SelectionFont).Height);
                    }
                    // The scratch bitmap is a quarter taller than the print area: a 16-row line
                    // gives 20 rows. Print only gets the SSize area, so each pass lays out no more
                    // than one line's height.
                    imageRtf = new Bitmap(SSize.Width, SSize.Height + SSize.Height / 4);
                    Size SlowSize2 = new Size(SSize.Width, PageSet.PageSize.Height - PageSet.StretchY * 2);
                    do
                    {
                        // The scratch bitmap is reused. Clearing it to the key colour replaces the
                        // previous line and restores the pixels that MakeTransparent changed.
                        gImg = Graphics.FromImage(imageRtf);
                        gImg.Clear(BackColor);
                        gImg.Save();
                        //处理区间文本,处理结果为下一个开始位置，点印区间大小为显示尺寸
                        SelStart = rtbox.Print(SelStart, rtbox.TextLength, SSize, gImg);
                        gImg.Dispose();
                        //求处处理区间中的实际显示范围，上下去掉无文本编辑区
                        for (top = 0; top < imageRtf.Height; top++)
                        {
                            Color c = imageRtf.GetPixel(0, imageRtf.Height - top - 1);
                            if (c != BackColor) break;
                        }
                        top = imageRtf.Height - top;//以实际文字高度为准
                        //从图区先源区，把字符区域图片移到大显示区域中
                        //从上下去掉背景空白
                        src = new Rectangle(//为支持滚动，源区应是图像的实际文本范围
                          0,(top - SlowSize2.Height) / 2, SlowSize2.Width, SlowSize2.Height);
                        des = new Rectangle(0, PageSet.OffsetY, PageSet.Width, PageSet.Height);//目标区
                        pageG.Clear(PageSet.BackColor);
                        imageRtf.MakeTransparent(BackColor);
                        pageG.DrawImage(imageRtf, des, src, GraphicsUnit.Pixel);
                        imageList.Add((Bitmap)PageImage.Clone());
                    }
                    while (SelStart < rtbox.TextLength);
                    PageImage.Dispose();imageRtf.Dispose();pageG.Dispose();
                    break;

                case RtfLineMode.AllSingle:
                    // Deletes every CR and LF from rtbox2 one at a time, up to 100000 deletions,
                    // so the text becomes one paragraph that breaks only by wrapping.
                    for (int i =0; i < 100000; i++)
                    {
                        int m = rtbox2.Text.IndexOfAny("\n\r".ToCharArray(), 0);
                        if (m < 0) break;
                        rtbox2.Select(m, 1);
                        rtbox2.SelectedText = "";
                    }
                    // Left alignment puts every wrapped line at x = 0, which the line-end test
                    // relies on. The 29999-pixel width means lines wrap only at that width.
                    rtbox2.SelectAll();
                    rtbox2.SelectionAlignment = HorizontalAlignment .Left ;
                    rtbox2.SelectionStart = 0; rtbox2.Width = MaxWidth - 1; rtbox2.Height = 1024;
                    rtbox2.SelectionStart = 0;

                    // 100 spaces are appended to each extracted piece and highlighted in the key
                    // colour, so they widen the layout without adding visible pixels. In the final
                    // piece, the X of the last space sets the bitmap width.
                    string temp = "";
                    for (int i = 0; i < 100; i++) temp += ' ';

                    IList<Bitmap> BmpList = new List<Bitmap>();
                    int HMax = 0;
                    Size SSize2 = new Size(MaxWidth, 1024);
                    Point endpoint = new Point(MaxWidth - 1, 0);

                    //查找行，截取行文本集1
                    int istart = 0;
                    int ix = 0;
                    // Each pass finds the character at the right edge of the current line. If it
                    // sits at the left edge of a lower line, the line wrapped just before it, so
                    // istart..ix-1 becomes one strip and the probe moves down a line. Otherwise
                    // istart..ix is the last piece and the loop ends. At most 10000 lines are
                    // taken.
                    for (int i = 0; i < 10000; i++)
                    {
                        ix = rtbox2.GetCharIndexFromPosition(endpoint);
                        Point tempend = rtbox2.GetPositionFromCharIndex(ix);
                        if (tempend.X < 2 && tempend.Y > endpoint.Y)
                        //行末简单判别-超出左边全部
                        {
                            Size SSize3 = new Size(MaxWidth, 1024);
                            // The line's RTF is copied into rtbox with its formatting, padded, and
                            // printed unwrapped into a 30000-wide strip.
                            rtbox2.Select(istart, ix - istart);
                            rtbox.Rtf = rtbox2.SelectedRtf;
                            rtbox.Select(rtbox.TextLength, 0);
                            rtbox.SelectedText = temp;
                            rtbox.Select(rtbox.TextLength - 100, 100);
                            rtbox.SelectionBackColor = BackColor;
                            rtbox.WordWrap = false;

                            Bitmap BmpLine = new Bitmap(MaxWidth, 1024);
                            Graphics gImg2 = Graphics.FromImage(BmpLine);
                            gImg2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                            gImg2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                            gImg2.Clear(BackColor);
                            rtbox.Print(0, rtbox.TextLength, SSize3, gImg2);
                            int w = 0;//实际宽度计算
                            // Width scan on row 2 from the right. w ends as the column count
                            // through the rightmost text pixel, so text ending at column 139 gives
                            // w = 140.
                            for (w = 0; w < MaxWidth; w++)
                            {
                                if (BmpLine.GetPixel(MaxWidth - 1 - w, 2) != BackColor)
                                    break;
                            }
                            w = MaxWidth - w;
                            int h = 0;//实际高度
                            // Height scan up column 2 from the bottom. HMax keeps the tallest
                            // strip so all strips can share one band later.
                            for (h = 0; h < BmpLine.Height; h++)
                            {
                                if (BmpLine.GetPixel(2, BmpLine.Height - h - 1) != BackColor)
                                    break;
                            }
                            h = BmpLine.Height - h;//find max height
                            if (h > HMax) HMax = h;

                            // Crops the top-left w × h region; the clone kept in BmpList outlives
                            // the disposed scratch bitmaps.
                            Bitmap BmpLine2 = new Bitmap(w, h);
                            Graphics gImg3 = Graphics.FromImage(BmpLine2);
                            gImg3.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                            gImg3.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                            GraphicsUnit unit = GraphicsUnit.Pixel;
                            gImg3.DrawImage(BmpLine,
                                BmpLine2.GetBounds(ref unit),
                                BmpLine2.GetBounds(ref unit), unit);
                            gImg3.Save();

                            BmpList.Add((Bitmap)BmpLine2.Clone());

                            BmpLine.Dispose(); BmpLine2.Dispose();
                            gImg2.Dispose(); gImg3.Dispose();

                            rtbox2.SelectionStart = 0; rtbox2.SelectionLength = 0;
                            endpoint.Y = tempend.Y;
                            istart = ix;
                        }
                        else
                        {
                            // The final piece includes the character at ix. Its bitmap is as wide
                            // as the X of the last padding space, measured with rtbox set 30000
                            // pixels wide.
                            SSize2 = new Size(MaxWidth, 1024);
                            rtbox2.Select(istart, ix - istart + 1);
                            rtbox.Rtf = rtbox2.SelectedRtf;
                            rtbox.Select(rtbox.TextLength, 0);
                            rtbox.SelectedText = temp;
                            rtbox.Select(rtbox.TextLength - 100, 100);
                            rtbox.SelectionBackColor = BackColor;
                            rtbox.Width = MaxWidth;
                            Point endpoint2 = rtbox.GetPositionFromCharIndex(rtbox.TextLength - 1);

                            Bitmap BmpLine = new Bitmap(endpoint2.X, 1024);
                            Graphics gImg2 = Graphics.FromImage(BmpLine);
                            gImg2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                            gImg2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                            gImg2.Clear(BackColor);
                            rtbox.Print(0, rtbox.TextLength, SSize2, gImg2);

                            int w = 0;//实际宽度计算
                            for (w = 0; w < BmpLine.Width; w++)
                            {
                                if (BmpLine.GetPixel(BmpLine.Width - w - 1, 2) != BackColor)
                                    break;
                            }
                            w = BmpLine.Width - w;
                            int h = 0;//实际高度
                            for (h = 0; h < BmpLine.Height; h++)
                            {
                                if (BmpLine.GetPixel(0, BmpLine.Height - h - 1) != BackColor)
                                    break;
                            }
                            h = BmpLine.Height - h;
                            if (h > HMax) HMax = h;
                            // h is 0 when column 0 holds only key pixels; that piece then adds no
                            // strip.
                            if (h == 0) break;
                            Bitmap BmpLine2 = new Bitmap(w, h);
                            Graphics gImg3 = Graphics.FromImage(BmpLine2);
                            gImg3.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                            gImg3.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                            GraphicsUnit unit = GraphicsUnit.Pixel;
                            gImg3.DrawImage(BmpLine,
                                BmpLine2.GetBounds(ref unit),
                                BmpLine2.GetBounds(ref unit), unit);
                            gImg3.Save();

                            BmpList.Add((Bitmap)BmpLine2.Clone());

                            BmpLine.Dispose(); BmpLine2.Dispose();
                            gImg2.Dispose(); gImg3.Dispose();

                            break;
                        }
                    }

                    BmpAllLength = 0;
                    for (int i = 0; i < BmpList.Count; i++)
                        BmpAllLength += BmpList[i].Width;

                    // xs indexes the current strip and xstest is the slice's start column in it.
                    // imagew is how many columns a page borrows from the next strip.
                    int xs = 0, xstest = 0, imagew = 0;//大图区坐标，本区域截取字宽度
                    int s;
                    int yy = 0;
                    top = HMax;
                    Size SlowSize3 = new Size(PageSet.Width, PageSet.Height - PageSet.StretchY * 2);
                    //切片出所有的字符（支持卷屏）
                    for (s = 0; s < BmpAllLength; s += PageSet.Width)
                    {
                        // yy (zero or negative) aligns each strip's bottom with the bottom of an
                        // HMax-tall band, and the window is centred in that band. With HMax 20, a
                        // 16-row strip and a 16-row window, the source starts at -4 + 2 = -2.
                        yy = BmpList[xs].Height - top;
                        src = new Rectangle(xstest, yy + (top - SlowSize3.Height) / 2, PageSet.Width, SlowSize3.Height);
                        des = new Rectangle(0, PageSet.OffsetY, PageSet.Width, PageSet.Height);
                        pageG.DrawImage(BmpList[xs], des, src, GraphicsUnit.Pixel);
                        xstest += PageSet.Width;
                        if (xstest > BmpList[xs].Width)
                        {
                            xs++;
                            if (xs < BmpList.Count)
                            {
                                imagew = xstest - BmpList[xs - 1].Width;
                                yy = BmpList[xs].Height - top;
                                src = new Rectangle(0, yy + (top - SlowSize3.Height) / 2, imagew, SlowSize3.Height);
                                des = new Rectangle(PageSet.Width - imagew, PageSet.OffsetY, imagew, PageSet.Height);
                                pageG.DrawImage(BmpList[xs], des, src, GraphicsUnit.Pixel);
                                xstest = imagew;
                            }
                        }
                        else if (xstest == BmpList[xs].Width)
                        {
                            xstest = 0; xs++;
                        }

                        imageList.Add((Bitmap)PageImage.Clone());
                        pageG.Clear(Color.Black);
                        // Stops once every strip is used, even if s has not reached BmpAllLength.
                        // Between pages the canvas is cleared to black, not to PageSet.BackColor.
                        if (xs >= BmpList.Count) break;
                    }

                    for (int i = 0; i < BmpList.Count; i++) BmpList[i].Dispose();
                    PageImage.Dispose(); pageG.Dispose();
                    break;
                case RtfLineMode.VerticalContinuous:
                    // Prints all text in one pass into a page-wide bitmap 30000 rows tall, so the
                    // text wraps at the page width.
                    Size SSize4 = new Size(PageSet.Width, MaxHeight);
                    Bitmap BmpLine3 = new Bitmap(PageSet.Width, MaxHeight);
                    Graphics gImg4 = Graphics.FromImage(BmpLine3);
                    gImg4.Clear(BackColor);
                    rtbox.Print(0, rtbox.TextLength, SSize4, gImg4);
                    int hq = 0;//实际高度约束
                    // hq counts rows from the top of column 2 until the first key pixel, so it
                    // measures only an unbroken run starting at row 0. It is 0 if row 0 is key.
                    for (hq = 0; hq < BmpLine3.Height; hq++)
                    {
                        if (BmpLine3.GetPixel(2, hq) == BackColor)//用底行左1象素来识别文本实际长度
                            break;
                    }
                    // The text rows are stretched to hq + 2 × StretchY rows, the same vertical
                    // scaling the other modes get by shrinking their window.
                    Bitmap BmpLine4 = new Bitmap(PageSet.Width, hq + PageSet.StretchY * 2);
                    Graphics gImg5 = Graphics.FromImage(BmpLine4);
                    gImg5.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    gImg5.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                    gImg5.DrawImage(BmpLine3,
                            new Rectangle(0, 0, PageSet.Width, hq + PageSet.StretchY * 2),
                            new Rectangle(0, 0, PageSet.Width, hq), GraphicsUnit.Pixel);
                    gImg5.Save();
                    gImg4.Dispose(); BmpLine3.Dispose();
                    gImg5.Dispose();

                    // Slices start at OffsetY and step by the page height. Any part of the last
                    // slice below the image stays as the cleared canvas.
                    for (int sy = PageSet.OffsetY; sy < BmpLine4.Height; sy += PageSet.Height)//切成每个屏幕点阵大小的字符图
                    {
                        src = new Rectangle(0, sy, PageSet.Width, PageSet.Height);
                        des = new Rectangle(0, 0, PageSet.Width, PageSet.Height);
                        pageG.DrawImage(BmpLine4, des, src, GraphicsUnit.Pixel);
                        imageList.Add((Bitmap)PageImage.Clone());
                        pageG.Clear(Color.Black);
                    };
                    PageImage.Dispose(); pageG.Dispose(); BmpLine4.Dispose();

                    BmpAllLength = 0;
                    for (int i = 0; i < (imageList).Count; i++)
                        BmpAllLength += (imageList)[i].Width;
                    break;
            }

            rtbox.Dispose(); rtbox2.Dispose();
            return imageList;
        }

        /// <summary>
        /// RichTextBox subclass that creates the RichEdit50W window class from msftedit.dll and can
        /// render a character range into a Graphics.
        /// </summary>
        public class RichTextBoxPrintCtrl : RichTextBox
        {
            [DllImport("USER32.dll")]
            private static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wp, IntPtr lp);

            [DllImport("kernel32.dll", CharSet= CharSet.Auto, SetLastError = true)]
            private static extern IntPtr LoadLibrary(string path);

            private const int WM_USER = 0X400;
            private const int EM_FORMATRANGE = WM_USER + 57;
            private const int WS_HSCROLL = 0x100000;
            private const int WS_VSCROLL = 0x200000;
            private const int ES_DISABLENOSCROLL = 0x2000;
            private const int WS_BORDER = 0x800000;
            private const int WS_EX_CLIENTEDGE = 0x200;
            private const int RTB_FORCE = 0x10;
            /// <summary>
            /// Handle of msftedit.dll, loaded by the first CreateParams call and shared by every
            /// instance.
            /// </summary>
            static IntPtr moduleHandle;

            [StructLayout(LayoutKind.Sequential)]
            private struct CHARRANGE
            {
                public int cpMin;
                public int cpMax;
            }

            [StructLayout(LayoutKind.Sequential)]
            private struct FORMATRANGE
            {
                public IntPtr hdc;
                public IntPtr hdcTarget;
                public RECT rc;
                public RECT rcPage;
                public CHARRANGE chrg;

            }
            [StructLayout(LayoutKind.Sequential)]
            private struct RECT
            {
                public int Left;
                public int Top;
                public int Right;
                public int Bottom;

            }
            /// <summary>
            /// Pixels convert to twips with this fixed factor whatever the device DPI, so a 64 × 16
            /// area becomes 960 × 240 twips.
            /// </summary>
            private double twipsPerPixel = 15;//1440缇 / 96 DPI

            //Print用于完成后台打印
            public int Print(int charFrom, int charTo, Size PageSet, Graphics g)
            {
                // Renders characters charFrom to charTo into g, in a PageSet-sized area at the
                // origin. It returns the index of the first character that did not fit, which
                // callers use as their next start. g's HDC serves as both the render and the
                // layout device, and it stays locked until ReleaseHdc, so g cannot be drawn on
                // during the call.
                RECT rectbody = new RECT();
                rectbody.Top = (int)(0 * twipsPerPixel);
                rectbody.Bottom = (int)(PageSet.Height *  twipsPerPixel);
                rectbody.Left = (int)(0 * twipsPerPixel);
                rectbody.Right = (int)(PageSet.Width * twipsPerPixel);
                //fr.rc是一个用缇衡量的矩形，定义区域的边界
                RECT rectpage = new RECT();
                rectpage.Top = (int)(0 * twipsPerPixel);
                rectpage.Bottom = (int)(PageSet.Height *  twipsPerPixel);
                rectpage.Left = (int)(0 * twipsPerPixel);
                rectpage.Right = (int)(PageSet.Width * twipsPerPixel);
                //fr.rcPage是一个由缇确定大小的矩形，定义页的范围

                //开始处理fr中的各个结构元素
                IntPtr hdc = g.GetHdc();
                FORMATRANGE fr = new FORMATRANGE();
                //fr.chrg是一个CHARRANGE结构，它定义要显示的文字范围
                fr.chrg.cpMax = charTo;//结束点
                fr.chrg.cpMin = charFrom;//开始点
                fr.hdc = hdc;
                fr.hdcTarget = hdc;

                fr.rc = rectbody;
                fr.rcPage = rectpage;

                //完成fr的各个元素的填写，开始进行实际的打印
                IntPtr res = IntPtr.Zero;
                IntPtr wparam = IntPtr.Zero;
                // A non-zero wParam makes EM_FORMATRANGE render, not only measure.
                wparam = new IntPtr(1);
                IntPtr lparam = IntPtr.Zero;
                // The structure is copied to unmanaged memory for the synchronous SendMessage and
                // freed once it returns.
                lparam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fr));
                Marshal.StructureToPtr(fr, lparam, true);
                //SendMessage向RichTextBox的窗口句柄发送一个EM_FORMATRANGE消息，
                //并在lparam参数中送入fr的地址
                res = SendMessage(Handle, EM_FORMATRANGE, wparam, lparam);
                Marshal.FreeCoTaskMem(lparam);
                //在完成了实际的打印后释放进程并开放资源

                g.ReleaseHdc(hdc);
                return res.ToInt32();//返回页导
            }

            /// <summary>
            /// Loads msftedit.dll on first use, switches the class name to RichEdit50W, and then
            /// sets the scroll-bar and border style bits for that window.
            /// </summary>
            protected override CreateParams CreateParams
            {
                get
                {
                    if (moduleHandle == IntPtr.Zero)
                    {
                        moduleHandle = LoadLibrary("msftedit.dll");
                        // Any handle below 32 counts as failure and is raised with the last Win32
                        // error.
                        if ((long)moduleHandle < 32)
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error(), "Could not load Msftedit.dll");
                        }
                    }
                    CreateParams createParams = base.CreateParams;
                    createParams.ClassName = "RichEdit50W";

                    // Horizontal bars are added only when word wrap is off. The 0x10 bit, set in
                    // the Forced members of RichTextBoxScrollBars, adds ES_DISABLENOSCROLL so bars
                    // stay visible but disabled.
                    if (Multiline)
                    {
                        if (((ScrollBars & RichTextBoxScrollBars.Horizontal) != 0) && !WordWrap)
                        {
                            createParams.Style |= WS_HSCROLL;
                            if (((int)base.ScrollBars & RTB_FORCE) != 0)
                            {
                                createParams.Style |= ES_DISABLENOSCROLL;
                            }
                        }
                        if ((ScrollBars & RichTextBoxScrollBars.Vertical) != 0)
                        {
                            createParams.Style |= WS_VSCROLL;
                            if (((int)base.ScrollBars & RTB_FORCE) != 0)
                            {
                                createParams.Style |= ES_DISABLENOSCROLL;
                            }
                        }
                    }
                    // A FixedSingle border becomes a client-edge extended style instead of
                    // WS_BORDER.
                    if ((BorderStyle.FixedSingle == BorderStyle) && ((createParams.Style & WS_BORDER) != 0))
                    {
                        createParams.Style &= ~WS_BORDER;
                        createParams.ExStyle |= WS_EX_CLIENTEDGE;
                    }
                    return createParams;
                }
            }
        }

        /// <summary>
        /// 把文字生成位图
        /// </summary>
        public static Bitmap StringToImage(string str,Font font, Color color)
        {
            // Renders str in the given font and colour and returns a bitmap cropped to the drawn
            // text, or null after a message box if anything throws. The 32760-pixel width keeps
            // the string on one line unless it has breaks. The X of the last of eight appended
            // key-highlighted spaces sets a bitmap width that clears the text.
            try
            {
                RichTextBoxPrintCtrl rtbox = new RichTextBoxPrintCtrl();
                rtbox.Text = str;
                rtbox.SelectAll();
                rtbox.SelectionColor = color;
                rtbox.SelectionFont = font;
                rtbox.BackColor =System.Drawing.Color.Black;
                rtbox.BorderStyle = BorderStyle.None;
                rtbox.Width = 32760;
                string astr = null;
                for (int ss = 0; ss < 8; ss++)
                    astr += " ";
                rtbox.AppendText(astr);

                System.Drawing.Point rtboxPoint = rtbox.GetPositionFromCharIndex(rtbox.TextLength - 1);
                int a = TextRenderer.MeasureText("0", font).Height;
                Bitmap bitmap1 = new Bitmap(rtboxPoint.X, a*2);
                Color BackColor = Color.FromArgb(255, 0, 0, 255);
                Graphics gImg = Graphics.FromImage(bitmap1);
                gImg.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                gImg.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                gImg.Clear(BackColor);
                rtbox.Select(rtbox.TextLength - 8, 8);
                rtbox.SelectionBackColor = BackColor;
                rtbox.Print(0, rtbox.TextLength, bitmap1.Size, gImg);

                int w = 0;
                // Width scan on row 1 from the right, then height scan on column 1 from the
                // bottom. The crop keeps the key-colour background around the glyphs.
                for (w = 0; w < bitmap1.Width; w++)
                {
                    if (bitmap1.GetPixel(bitmap1.Width - w - 1, 1) != BackColor)
                        break;
                }
                w = bitmap1.Width - w;
                int h = 0;
                for (h = 0; h < bitmap1.Height; h++)
                {
                    if (bitmap1.GetPixel(1, bitmap1.Height - 1 - h) != BackColor)
                        break;
                }
                h = bitmap1.Height - h;
                Bitmap bitmap2 = new Bitmap(w, h);
                gImg.Dispose();
                gImg = Graphics.FromImage(bitmap2);
                gImg.DrawImage(bitmap1, new Rectangle(0, 0, w, h), new Rectangle(0, 0, w, h), GraphicsUnit.Pixel);
                gImg.Dispose(); bitmap1.Dispose(); rtbox.Dispose();
                return bitmap2;
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK);
                return null;
            }
        }
    }
}
