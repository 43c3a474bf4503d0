using System.Drawing;

namespace LedControl
{
    /// <summary>
    /// One text element of a page: its place, its text or option list, font and frame.
    /// </summary>
    public class LedContentElement
    {
        public int X;
        public int Y;
        public Point Location
        {
            get { return new Point(X, Y); }
        }
        public string Content = "";
        /// <summary>
        /// '|'-separated choices; empty when the element holds free text
        /// </summary>
        public string Options = "";
        public int OptionsIndex;
        public bool NoText;
        public bool AllowAbb;
        public bool IsAbb;
        public Color Color = Color.Red;
        public string Font_Name = "宋体";
        public float Font_Size = 12;
        public bool Font_Bold;
        public bool Font_Italic;
        public bool Font_Underline;
        public bool Font_Strikeout;
        public bool HasRectang;
        public int RecWidth;
        public int RecHeigth;
    }
}
