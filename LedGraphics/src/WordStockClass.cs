/*
 * Builds a dot-matrix font table: each character of an ASCII resource string and of a GB2312
 * resource table is drawn into a bitmap and packed into ceil(width / 8) × height bytes, so an 8 ×
 * 16 glyph takes 16 bytes and a 16 × 16 glyph 32. ASCII glyphs get one thread each, and GB2312
 * lines go to one thread per batch of 96. The calling thread polls counters that the workers raise
 * with Interlocked until all are done. GetWordStock joins the two blocks and records their
 * lengths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

namespace LedGraphics
{
    [Serializable]
    public class WordStockClass
    {
        /// <summary>
        /// 上标位图宽度(如没有则为8点阵)
        /// </summary>
        public int CharWidth;

        /// <summary>
        /// 上标位图高度(如没有则为16点阵)
        /// </summary>
        public int CharHeight;

        /// <summary>
        /// 下标位图宽
        /// </summary>
        public int WordWidth;

        /// <summary>
        /// 下标位图高
        /// </summary>
        public int WordHeight;


        public Font CharFont;
        public Font WordFont;
        public Point Location;

        public Size CharSize
        {
            get { return new Size(CharWidth, CharHeight); }
            set { CharWidth = value.Width; CharHeight = value.Height; }
        }
        /// <summary>
        /// 下标位图大小(如没有则是16点阵)
        /// </summary>
        public Size WordSize
        {
            get { return new Size(WordWidth, WordHeight); }
            set { WordWidth = value.Width; WordHeight = value.Height; }
        }

        /// <summary>
        /// Byte lengths of the two blocks from the last GetWordStock call; the GB2312 block starts
        /// at offset CharStockLength. Both stay 0 until GetWordStock runs.
        /// </summary>
        public int CharStockLength;
        public int WordStockLength;
        /// <summary>
        /// Progress counters raised by workers and polled by the builders, which reset them first,
        /// so two builds of one kind on one instance at once would mix their counts.
        /// </summary>
        int Gb2321Num = 0;//已完成汉字编码计数
        int ASCNum = 0;//已完成ASC II 码计数

        /// <summary>
        /// Defaults: 8 × 16 ASCII cells and 16 × 16 GB2312 cells, with the same 9-point font drawn
        /// at the cell origin.
        /// </summary>
        public WordStockClass()
        {
            CharWidth = 8;
            CharHeight = 16;
            WordWidth = 16;
            WordHeight = 16;
            Location = new Point(0, 0);
            CharFont = new Font("宋体", 9);
            WordFont = new Font("宋体", 9);
        }

        /// <summary>
        /// Both builds run on the calling thread and block until their workers finish; the result
        /// is the ASCII bytes followed by the GB2312 bytes.
        /// </summary>
        public byte[] GetWordStock()
        {
            byte[] ASCIIStock = GetASCIIStock();//读取资源ASCII表，转存单色位图，然后对应转成16进制编码对象集
            byte[] WordStock = GetGB2321Stock();//读取资源转存为单色位图集后对应存存转成16进制编码对象集
            byte[] stock = new byte[ASCIIStock.Length + WordStock.Length];//把资源二集文件合并生成新的字符资源文件
            ASCIIStock.CopyTo(stock, 0);
            WordStock.CopyTo(stock, ASCIIStock.Length);
            CharStockLength = ASCIIStock.Length;
            WordStockLength = WordStock.Length;
            return stock;
        }

        /// <summary>
        /// 获取汉字资源
        /// </summary>
        private byte[] GetGB2321Stock()
        {
            string CharString = LedResource.GB2312;//GB2312是资源库
            // Each resource line is one table row. allchar grows by 16 per line and is the target
            // for Gb2321Num, which workers raise by 16 per finished line.
            string[] strary = CharString.Split('\n');

            int allchar = 0;
            int lenth = (WordWidth + 7) / 8 * WordHeight;
            IList<GetStringBytesPar> pars = new List<GetStringBytesPar>();
            int CharNum = 0;///获得多少行
            Gb2321Num = 0;
            IList<string> strlist = new List<string>();
            int threadNum = 96;//线程数量
            foreach (string str in strary)
            {
                allchar += 16;
                CharNum++;
                if (str.Length == 0) strlist.Add("  "); else strlist.Add(str);
                // A batch goes to a new thread every 96 lines, and the remainder goes out at the
                // last line.
                if (CharNum >= threadNum || allchar == strary.Length * 16)
                {
                    CharNum = 0;
                    Thread Trd = new Thread(new ParameterizedThreadStart(ThreadGetStringBytes));
                    // Each buffer holds 96 / 6 × 94 = 1504 glyphs, so a short final batch leaves
                    // its tail zero-filled.
                    byte[] bytes = new byte[lenth * (threadNum / 6 * 94)];//94*16/2/8*16*3+(62+36)*15/2/8*16＝44736*threadnum
                    GetStringBytesPar par = new GetStringBytesPar(strlist, ref bytes, CharType.GB2321);
                    pars.Add(par);
                    Trd.Start(par);
                    strlist = new List<string>();
                }
            }
            while (Gb2321Num < allchar)
            {
                Thread.Sleep(10);
            }

            // Buffers are joined in batch order, which is line order, whichever thread finished
            // first.
            int len = pars[0].bytes.Length * pars.Count;
            byte[] stockBytes = new byte[len];//申请新的字节数组
            len = 0;
            foreach (GetStringBytesPar par in pars)
            {
                par.bytes.CopyTo(stockBytes, len);//把不同区域的ASC储存完后，拉成一个新的储存资源
                len += par.bytes.Length;
            }
            return stockBytes;
        }

        /// <summary>
        /// 按GB2312系列生成字库(要求字间为8个空格)
        /// </summary>
        private void ThreadGetStringBytes(object obj)
        {
            int lenth = (WordWidth + 7) / 8 * WordHeight;
            GetStringBytesPar par = (GetStringBytesPar)obj;
            int j = 0;
            int i1 = 0;
            int BackLen = 16;

            // Lines come in groups of six: the first and last give 15 glyphs and the middle four
            // give 16, so six lines give 15 + 4 × 16 + 15 = 94 glyphs. Every batch except the last
            // holds 96 lines, so i1 restarting at 0 per batch keeps the pattern aligned.
            foreach (string str in par.strlist)
            {
                if (i1 % 6 == 0 || i1 % 6 == 5)
                    BackLen = 15;//每6个中有一行少一个汉字，可以取15个像素
                else
                    BackLen = 16;

                for (int i2 = 0; i2 < BackLen; i2++)
                {
                    char chr;
                    if (i2 < str.Length)
                    {
                        chr = str[i2];
                    }
                    else
                    {
                        chr = ' ';//为防数据溢出
                    }
                    byte[] bytes1 = new byte[lenth];
                    // Glyphs render synchronously on this worker and are written consecutively at
                    // j × lenth in the batch buffer.
                    ThreadGetCharBytes(new GetCharBytesPar(chr, bytes1, CharType.GB2321));
                    bytes1.CopyTo(par.bytes, j * lenth);
                    j++;
                }
                i1++;
                Interlocked.Add(ref Gb2321Num, 16);
            }

        }

        /// <summary>
        /// 获得单个字母资源
        /// </summary>
        private byte[] GetASCIIStock()
        {
            string asciiStr = LedResource.asc;
            int allchar = 0;
            int lenth = (CharWidth + 7) / 8 * CharHeight;

            IList<byte[]> bytelist = new List<byte[]>();
            ASCNum = 0;
            // One thread per character, each writing only into its own preallocated array;
            // bytelist keeps the characters in order.
            foreach (char chr in asciiStr)
            {
                allchar++;
                Thread Trd = new Thread(new ParameterizedThreadStart(ThreadGetCharBytes));
                byte[] bytes = new byte[lenth];
                bytelist.Add(bytes);
                Trd.Start(new GetCharBytesPar(chr, bytes, CharType.ASC));
            }
            // Waits until every ASCII thread has counted its glyph.
            while (ASCNum < allchar)
            {
                Thread.Sleep(10);
            }
            int len = bytelist[0].Length * bytelist.Count;
            byte[] stockBytes = new byte[len];//申请新的字节数组
            len = 0;
            foreach (byte[] bytes in bytelist)
            {
                bytes.CopyTo(stockBytes, len);//把不同区域的ASC储存完后，拉成一个新的储存资源
                len += bytes.Length;
            }
            return stockBytes;
        }

        private enum CharType : byte
        {
            None, ASC, GB2321
        }

        /// <summary>
        /// 单个线程获取显示控件的编码
        /// </summary>
        /// <param name="obj"></param>
        private void ThreadGetCharBytes(object obj)
        {
            GetCharBytesPar par = (GetCharBytesPar)obj;
            int w = 0, h = 0;
            if (par.type == CharType.ASC)
            {
                w = CharWidth; h = CharHeight;
            }
            else if (par.type == CharType.GB2321)
            {
                w = WordWidth; h = WordHeight;
            }
            else
            {
                w = CharWidth; h = CharHeight;
            }
            // The workers share the fonts, and libgdiplus is not safe to call from several threads at
            // once, so each glyph is drawn and packed under one lock.
            lock (WordFont)
            {
                Bitmap bitmap1 = new Bitmap(w, h);
                Graphics gImg = Graphics.FromImage(bitmap1);
                // GB2312 glyphs are drawn with WordFont, the others with CharFont, in red, and only
                // red pixels are turned into set dots.
                gImg.DrawString(par.chr + "", par.type == CharType.GB2321 ? WordFont : CharFont, Brushes.Red, new PointF(Location.X, Location.Y));
                gImg.Dispose();
                IList<Color> colorList = new List<Color>();
                colorList.Add(Color.Red);
                LedDraw.GetImageBytes(bitmap1, colorList)[0].CopyTo(par.bytes, 0); //转成点阵数据
                bitmap1.Dispose();
            }
            // Only ASCII glyphs are counted here; GB2312 progress is counted per line in
            // ThreadGetStringBytes.
            if (par.type == CharType.ASC)
            {
                Interlocked.Increment(ref ASCNum);
            }
        }

        /// <summary>
        /// 单个字符编码类
        /// </summary>
        private class GetCharBytesPar
        {
            /// <summary>
            /// Work item for one glyph: the character, its type, and the caller's array that
            /// receives the packed bytes.
            /// </summary>
            public CharType type = CharType.None;
            public char chr;
            public byte[] bytes;

            public GetCharBytesPar(char chr_, byte[] bytes_, CharType type_)
            {
                chr = chr_;
                bytes = bytes_;
                type = type_;
            }
        }

        /// <summary>
        /// 成组字符编码类
        /// </summary>
        private class GetStringBytesPar
        {
            /// <summary>
            /// Work item for one batch: its lines and the output buffer, which the builder keeps a
            /// reference to for the join.
            /// </summary>
            public CharType type = CharType.None;
            public IList<string> strlist;
            public byte[] bytes;

            public GetStringBytesPar(IList<string> strlist_, ref byte[] bytes_, CharType type_)
            {
                strlist = strlist_;
                bytes = bytes_;
                type = type_;
            }
        }
    }

    /// <summary>
    /// Settings for a GIF edit. The constructor fills only the file name, size and type; Rtf, Text
    /// and TextFont stay null until set.
    /// </summary>
    public class GifEditParameter
    {
        public string FileName;
        public string Rtf;
        public string Text;
        public Font TextFont;
        public Color TextColor;
        public GifType Typ;
        public Size Siz;
        public GifEditParameter(string _file, Size _siz, GifType _typ)
          { FileName = _file; Siz = _siz; Typ = _typ; }
    }
}
