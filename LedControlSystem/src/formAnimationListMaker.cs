/*
 * Scans a fixed effect folder for .swf animation files and loads each one into an EffectDataList,
 * together with its GIF preview and, for background effects, a companion XML text. While scanning
 * it also builds one record per effect and copies all the records to the clipboard at the end.
 * button1 fills the combo box and the list in step, so the scan must run first. Selecting an entry
 * then shows its preview, and button2 writes the whole list to a fixed file with binary
 * serialization.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LedControl;
using LedControlSystem.Properties;

namespace LedControlSystem
{
public class formAnimationListMaker : Form
    {
        /// <summary>
        /// Created once and reused by every save in button2_Click.
        /// </summary>
        private System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFor = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(); 

        /// <summary>
        /// Holds one EffectData per scanned .swf file, in scan order; each scan clears it, so a
        /// save writes only the latest scan.
        /// </summary>
        EffectDataList el = new EffectDataList();
        StreamWriter strWriter;
        StreamReader strReader;
        /// <summary>
        /// The records of the last scan, which go to the clipboard.
        /// </summary>
        string xml = "";
        /// <summary>
        /// The placeholders "name" and "value" are plain text that string Replace swaps, and the
        /// trailing CRLF puts each record on its own line.
        /// </summary>
        string sourceXml = "<Record ID=\"name\" Chinese=\"value\">value</Record>" + "\r\n";       

        private IContainer components;
        private ComboBox comboBox1;
        private OpenFileDialog openFileDialog1;
        private Button button1;
        private PictureBox pictureBox1;
        private Button button2;
        
        public formAnimationListMaker()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Both are cleared together to keep their indexes aligned.
            comboBox1.Items.Clear();
            el.EffectList.Clear();
            xml = "";
            
            DirectoryInfo di = new DirectoryInfo(@"F:\SourceCode\LedControlSystemV3\LedControlSystem\bin\Debug\effect");
            // GetFiles lists only the top level of the folder. A missing folder throws here,
            // before any entry is added or the clipboard is set.
            FileInfo[] fi = di.GetFiles();

            for (int i = 0; i < fi.Length; i++)
            {
                // EndsWith is case-sensitive here, so ".SWF" files are skipped.
                if (fi[i].Name.EndsWith(".swf"))
                {
                    EffectData ed = new EffectData();
                    
                    //open file
                    FileStream fs = new FileStream(fi[i].FullName, FileMode.Open, FileAccess.Read);                   
                    // The whole file is read into memory and later stored in ed.Data. Closing the
                    // BinaryReader also closes fs.
                    byte[] bdata = new byte[fs.Length];
                    BinaryReader br = new BinaryReader(fs);
                    bdata = br.ReadBytes((int)fs.Length);
                    br.Close();

                    // Every ".swf" in the name becomes ".gif", so "Wave.swf" looks for "Wave.gif"
                    // in the same folder.
                    string imgfile = @"F:\SourceCode\LedControlSystemV3\LedControlSystem\bin\Debug\effect\" + fi[i].Name.Replace(".swf", ".gif");
                    try
                    {
                        ed.GifImage = new Bitmap(imgfile);

                    }
                    catch
                    {
                        // A missing or unreadable preview falls back to the TextEffect_3D image.
                        ed.GifImage = new Bitmap(@"F:\SourceCode\LedControlSystemV3\LedControlSystem\bin\Debug\effect\TextEffect_3D.gif");
                    }

                    ed.Data = bdata;

                    if (fi[i].Name.StartsWith("Text"))
                    {
                        ed.Name = fi[i].Name.Replace("TextEffect_", "").Replace(".swf", "");
                        ed.EffectType = "T";
                        // Example: "TextEffect_Wave.swf" gives Name "Wave" and the record <Record
                        // ID="TextEffect_Wave" Chinese="Wave">Wave</Record>; "name" is replaced
                        // before "value".
                        xml += sourceXml.Replace("name", "TextEffect_" + ed.Name).Replace("value", ed.Name);
                    }
                    else
                    {
                        // Any file not starting with "Text" is treated as a background effect and
                        // needs a matching .xml file, or StreamReader throws.
                        ed.Name = fi[i].Name.Replace("BackEffect_", "").Replace(".swf", "");
                        ed.EffectType = "B";
                        xml += sourceXml.Replace("name", "BackEffect_" + ed.Name).Replace("value", ed.Name);

                        // Only background effects get ed.Xml; text effects leave it unset.
                        string filename = @"F:\SourceCode\LedControlSystemV3\LedControlSystem\bin\Debug\effect\" + fi[i].Name.Replace(".swf", ".xml");
                        StreamReader sr = new StreamReader(filename);
                        ed.Xml = sr.ReadToEnd();
                        sr.Close();
                    }
                   
                    // Items and EffectList are appended together, so a combo index equals the list
                    // index used on selection.
                    comboBox1.Items.Add(ed.Name);
                    el.Add(ed);
                }            
            }
            // Places all records built by this scan on the clipboard, ready to paste as one block.
            Clipboard.SetDataObject(xml);
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Relies on the combo items and EffectList being filled in the same order.
            pictureBox1.Image = el.EffectList[comboBox1.SelectedIndex].GifImage;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Each save overwrites the file. Only BaseStream is used, so the file holds the
            // formatter's binary output rather than text.
            strWriter = new StreamWriter(@"F:\\eflist.zhf");
            binFor.Serialize(strWriter.BaseStream, el);
            strWriter.Close();
        }

        private void formAnimationListMaker_Load(object sender, EventArgs e)
        {
            // The window icon comes from the project's resources and is set when the form loads.
            this.Icon = Resources.Icon1;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their handlers: button1 runs the scan, button2 ("Save")
        /// writes the list, and a combo box change shows the preview.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox1 = new ComboBox();
            this.openFileDialog1 = new OpenFileDialog();
            this.button1 = new Button();
            this.pictureBox1 = new PictureBox();
            this.button2 = new Button();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(12, 30);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(121, 20);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // button1
            // 
            this.button1.Location = new Point(296, 28);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new Point(109, 493);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(284, 237);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // button2
            // 
            this.button2.Location = new Point(296, 99);
            this.button2.Name = "button2";
            this.button2.Size = new Size(75, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "Save";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // formAnimationListMaker
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(425, 808);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.comboBox1);
            this.Name = "formAnimationListMaker";
            this.Text = "formAnimationListMaker";
            this.Load += new EventHandler(this.formAnimationListMaker_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
