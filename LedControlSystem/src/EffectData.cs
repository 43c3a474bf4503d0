using System;
using System.Drawing;

namespace LedControl
{
    /// <summary>
    /// One effect of the effect list: its Flash movie, its preview and, for a background, its
    /// parameter XML.
    /// </summary>
    [Serializable]
    public class EffectData
    {
        public string Name;
        /// <summary>
        /// "T" for a text effect, "B" for a background effect
        /// </summary>
        public string EffectType;
        public byte[] Data;
        public string Xml;
        public Bitmap GifImage;
    }
}
