using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace LedGraphics
{
    /// <summary>
    /// 动画Gif: each frame is encoded by System.Drawing's GIF encoder, and SaveFile joins the
    /// frames into one looping GIF89a file.
    /// </summary>
    public class ImageGif
    {
        /// <summary>
        /// Disposal methods, by their code in the graphic control extension
        /// </summary>
        public enum DisposalMethod : byte
        {
            NoDisposalImage = 1,
        }

        private UInt16 width;
        private UInt16 height;
        /// <summary>
        /// Each entry is one frame as written: graphic control extension, image descriptor, colour
        /// table and LZW data.
        /// </summary>
        private List<byte[]> frames = new List<byte[]>();

        public ImageGif(UInt16 width, UInt16 height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Adds a frame shown for delay hundredths of a second. userInput sets the frame's user
        /// input flag, so a viewer that honours it waits for a key or click before going on.
        /// </summary>
        public void AddImage(Bitmap bmp, int delay, bool userInput, DisposalMethod disposal)
        {
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Gif);
            byte[] gif = ms.ToArray();
            int pos = 13;
            int tableLength = ((gif[10] & 0x80) != 0) ? 3 << ((gif[10] & 7) + 1) : 0;
            byte[] table = new byte[tableLength];
            Array.Copy(gif, pos, table, 0, tableLength);
            pos += tableLength;
            // The encoder's own graphic control extension gives only the transparent colour.
            byte transparent = 0, transparentIndex = 0;
            while (gif[pos] == 0x21)
            {
                if (gif[pos + 1] == 0xF9)
                {
                    transparent = (byte)(gif[pos + 3] & 1);
                    transparentIndex = gif[pos + 6];
                }
                pos += 2;
                while (gif[pos] != 0) pos += gif[pos] + 1;
                pos++;
            }
            byte packed = (byte)(((byte)disposal << 2) | (userInput ? 2 : 0) | transparent);
            MemoryStream frame = new MemoryStream();
            frame.Write(new byte[] { 0x21, 0xF9, 4, packed, (byte)delay, (byte)(delay >> 8), transparentIndex, 0 }, 0, 8);
            byte[] descriptor = new byte[10];
            Array.Copy(gif, pos, descriptor, 0, 10);
            pos += 10;
            // A global colour table of the encoder becomes this frame's local colour table; a
            // local one is copied with the image data.
            bool local = (descriptor[9] & 0x80) != 0;
            if (!local && tableLength > 0)
                descriptor[9] = (byte)((descriptor[9] & 0x40) | 0x80 | (gif[10] & 7));
            frame.Write(descriptor, 0, 10);
            if (!local) frame.Write(table, 0, tableLength);
            int start = pos;
            if (local) pos += 3 << ((descriptor[9] & 7) + 1);
            pos++;
            while (gif[pos] != 0) pos += gif[pos] + 1;
            frame.Write(gif, start, pos + 1 - start);
            frames.Add(frame.ToArray());
        }

        /// <summary>
        /// Writes the frames as a GIF89a of the given size that loops for ever.
        /// </summary>
        public void SaveFile(string filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(Encoding.ASCII.GetBytes("GIF89a"));
            bw.Write(width);
            bw.Write(height);
            bw.Write(new byte[] { 0, 0, 0 });
            bw.Write(new byte[] { 0x21, 0xFF, 11 });
            bw.Write(Encoding.ASCII.GetBytes("NETSCAPE2.0"));
            bw.Write(new byte[] { 3, 1, 0, 0, 0 });
            foreach (byte[] frame in frames)
                bw.Write(frame);
            bw.Write((byte)0x3B);
            bw.Close();
        }
    }
}
