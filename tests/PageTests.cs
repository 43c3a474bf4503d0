/*
 * Drives formMain's page editors and formAnimationListMaker by invoking their private handlers
 * through the Reflect helpers (Click, Call, Get, Set), then checks the models those handlers
 * change. Editor builds each ContentElementEditor and records every UpdateParam event type in
 * raised, so a test can compare Raised with the exact events its own actions caused.
 * MovieBackgroundParam rows are checked through their own UpdateParam callback. The effect-list
 * test writes effect files into a fresh working folder, runs the form's scan and save, then
 * compares the deserialized file with the form's in-memory list. Dispose forces finalization
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using LedControl;
using LedControlSystem;
using Xunit;
using static Tests.Reflect;

namespace Tests
{
    /// <summary>
    /// formMain's page controls (ContentElementEditor, MovieBackgroundParam) and formAnimationListMaker,
    /// through their private handlers.
    /// </summary>
    public class PageTests : IDisposable
    {
        // Each test's GDI+ objects are finalized before the next test draws (libgdiplus is not safe
        // against finalizers running while it draws).
        public void Dispose() { GC.Collect(); GC.WaitForPendingFinalizers(); }

        /// <summary>
        /// xUnit builds a new instance for each test, so this list starts empty in every test and
        /// holds the event types in the order they were raised.
        /// </summary>
        readonly List<LedContentEventType> raised = new List<LedContentEventType>();
        /// <summary>
        /// The comma-joined event types, e.g. two font changes give "UpdateFontSet,UpdateFontSet"
        /// and no events give an empty string.
        /// </summary>
        string Raised { get { return string.Join(",", raised); } }

        /// <summary>
        /// The list holds the elements the editor may move together; when none are given, the
        /// element alone forms the list.
        /// </summary>
        ContentElementEditor Editor(LedContentElement element, params LedContentElement[] list)
        {
            ContentElementEditor editor = new ContentElementEditor();
            // The handler also asserts that every event comes from this editor and not from
            // another sender.
            editor.UpdateParam += (t, s) => { Assert.Same(editor, s); raised.Add(t); };
            editor.Refresh(element, list.Length > 0 ? list : new[] { element });
            // Events raised by Refresh are dropped, so the later Raised checks count only events
            // from the test's own clicks and settings.
            raised.Clear();
            return editor;
        }

        [Fact]
        public void StyleButtonsToggleTheElementsFontStyle()
        {
            LedContentElement el = new LedContentElement();
            ContentElementEditor editor = Editor(el);
            // Each handler toggles one style, so one pass over the four buttons turns every style
            // on.
            foreach (string b in new[] { "boldElementEditorbutton1", "italicElementEditorbutton2", "underlineElementEditorbutton3", "strickeoutElementEditorbutton4" })
                Click(editor, b + "_Click");
            Assert.True(el.Font_Bold && el.Font_Italic && el.Font_Underline && el.Font_Strikeout);
            // An active style button is shown LightBlue; after it is toggled off it takes the
            // editor's BackColor again.
            Assert.Equal(Color.LightBlue, Get<Button>(editor, "italicElementEditorbutton2").BackColor);
            Click(editor, "italicElementEditorbutton2_Click");
            Assert.False(el.Font_Italic);
            Assert.Equal(editor.BackColor, Get<Button>(editor, "italicElementEditorbutton2").BackColor);
            // Four clicks on and one click off give exactly five UpdateFontSet events.
            Assert.Equal(string.Join(",", Enumerable.Repeat("UpdateFontSet", 5)), Raised);
        }

        [Fact]
        public void ColourIndexPicksRedGreenOrYellow()
        {
            LedContentElement el = new LedContentElement();
            ContentElementEditor editor = Editor(el);
            // Index 2 is the third entry and gives Yellow; setting it raises a single
            // UpdateFontSet.
            Get<ComboBox>(editor, "colorElementEditorcomboBox3").SelectedIndex = 2;
            Assert.Equal(Color.Yellow, el.Color);
            Assert.Equal("UpdateFontSet", Raised);
        }

        [Fact]
        public void TypedSizeIsTakenOnlyWhenItParsesAndTheBoxHasFocus()
        {
            // 13 is not a listed size, so these texts change no selection.
            LedContentElement el = new LedContentElement { Font_Size = 13 };
            ContentElementEditor editor = Editor(el);
            ComboBox size = Get<ComboBox>(editor, "sizeElementEditorboBox2");
            // The box has no focus yet, so this parsable text must leave Font_Size at 13.
            size.Text = "15";
            Assert.Equal(13f, el.Font_Size);
            // The editor is placed on a shown form so that the box can really take focus; DoEvents
            // handles pending messages before the focus check.
            using (Form form = new Form())
            {
                form.Controls.Add(editor);
                form.Show();
                size.Focus();
                Application.DoEvents();
                Assert.True(size.Focused);
                // An empty text does not parse, so the size stays 13 even with focus.
                size.Text = "";
                Assert.Equal(13f, el.Font_Size);
                size.Text = "13.5";
                Assert.Equal(13.5f, el.Font_Size);
            }
            // Only the one accepted value raised an event; the ignored texts raised none.
            Assert.Equal("UpdateFontSet", Raised);
        }

        [Fact]
        public void OptionIndexSetsTheElementsChoiceAndText()
        {
            LedContentElement el = new LedContentElement { Options = "A|B|C" };
            ContentElementEditor editor = Editor(el);
            // With Options "A|B|C", index 2 stores the index and copies the third part, "C", into
            // Content.
            Get<ComboBox>(editor, "elementEditorcomboBoxContent").SelectedIndex = 2;
            Assert.Equal(2, el.OptionsIndex);
            Assert.Equal("C", el.Content);
            Assert.Equal("UpdateFontSet", Raised);
        }

        [Fact]
        public void DragMovesHalfTheCursorOffsetPinsAtZeroAndMovesLinkedElements()
        {
            LedContentElement a = new LedContentElement { X = 10, Y = 10 }, b = new LedContentElement { X = 20, Y = 30 };
            ContentElementEditor editor = Editor(a, a, b);
            // MouseDown starts the drag; MoveElement then moves by the cursor's offset from
            // oldPosition.
            Call(editor, "elementEditorpictureBox2_MouseDown", null, null);
            Point c = Cursor.Position;
            // The cursor is 7 right of and 7 above oldPosition, so a moves half of that,
            // truncated: 10+3=13 on X and 10-3=7 on Y, while b, not linked yet, stays.
            Set(editor, "oldPosition", new Point(c.X - 7, c.Y + 7));
            Call(editor, "MoveElement");
            Assert.Equal(new[] { 13, 7, 20, 30 }, new[] { a.X, a.Y, b.X, b.Y });
            Assert.Equal("X:13", Get<Label>(editor, "elementPositionX").Text);
            // Linked (联动): b follows on Y; on X a is pinned at 0 and b stays.
            Get<CheckBox>(editor, "elementCombineMoveCheckBox").Checked = true;
            Set(editor, "oldPosition", new Point(c.X + 30, c.Y - 4));
            Call(editor, "MoveElement");
            Assert.Equal(new[] { 0, 12, 20, 32 }, new[] { a.X, a.Y, b.X, b.Y });
            // Moving raises no event; only releasing the mouse reports the change once.
            Assert.Empty(raised);
            Call(editor, "elementEditorpictureBox2_MouseUp", null, null);
            Assert.Equal("UpdateFontSet", Raised);
            // After MouseUp, MoveElement no longer moves: a 40-pixel offset to the right leaves
            // a.X at 0.
            Set(editor, "oldPosition", new Point(c.X - 40, c.Y));
            Call(editor, "MoveElement");
            Assert.Equal(0, a.X);
        }

        [Fact]
        public void OptionRowReportsTheListWithThePickFirst()
        {
            // The value lists the current pick first and then the choices; the last argument is
            // the selected index.
            MovieBackgroundParam row = new MovieBackgroundParam(MovieBackgroundParamType.Option, "方向", "B^A^B^C", 2);
            string got = null;
            // Joins the type, name, value, index and whether the sender is this row, so one string
            // shows the whole report.
            row.UpdateParam += (t, p, name, value, i) => got = t + " " + name + " " + value + " " + i + " " + (p == row);
            Get<ComboBox>(row, "comboBox1").SelectedIndex = 2;
            // Picking index 2 puts "C" in front of the choices "A^B^C" and reports index 2.
            Assert.Equal("Option 方向 C^A^B^C 2 True", got);
        }

        [Fact]
        public void ColourRowShowsTheSetColourWithoutReporting()
        {
            MovieBackgroundParam row = new MovieBackgroundParam(MovieBackgroundParamType.Color, "背景颜色", "0,0,0", 0);
            // Any report fails the test, since SetColor must change only the display.
            row.UpdateParam += (t, p, name, value, i) => Assert.True(false, "reported " + value);
            row.SetColor(Color.FromArgb(255, 128, 0));
            // The text shows the colour as R,G,B with two leading spaces.
            Assert.Equal("  255,128,0", Get<TextBox>(row, "textBox_Value").Text);
            Assert.Equal(Color.FromArgb(255, 128, 0), Get<PictureBox>(row, "pictureBox_Color").BackColor);
        }

        [Fact]
        public void EffectListIsSavedAndReadBack()
        {
            // Without MONO_IOMAP the effect folder is one folder named with backslashes in the working
            // folder, and the previews, the .xml and the saved list are files named so beside it.
            const string dir = @"F:\SourceCode\LedControlSystemV3\LedControlSystem\bin\Debug\effect";
            // A unique temporary folder becomes the working folder; the finally block restores the
            // old one and deletes the folder.
            string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), old = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(Path.Combine(work, dir));
            Directory.SetCurrentDirectory(work);
            try
            {
                // Only Stars gets an .xml file, so Wave is expected to come back with an empty
                // Xml.
                File.WriteAllBytes(dir + "/TextEffect_Wave.swf", new byte[] { 1, 2 });
                File.WriteAllBytes(dir + "/BackEffect_Stars.swf", new byte[] { 3 });
                File.WriteAllText(dir + @"\BackEffect_Stars.xml", "<P/>");
                // Both previews are 3×2 images, the size later checked on the picture box and in
                // the saved list.
                foreach (string gif in new[] { @"\TextEffect_Wave.gif", @"\BackEffect_Stars.gif" })
                    using (Bitmap bmp = new Bitmap(3, 2)) bmp.Save(dir + gif, ImageFormat.Gif);
                formAnimationListMaker form = new formAnimationListMaker();
                // button1 scans the effect folder and builds the form's list.
                Click(form, "button1_Click");
                // The scan leaves no effect file open: each can now be opened for writing alone.
                foreach (string f in new[] { "/TextEffect_Wave.swf", "/BackEffect_Stars.swf", @"\BackEffect_Stars.xml" })
                    File.Open(dir + f, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
                // Selecting "Wave" shows that effect's preview in pictureBox1.
                Get<ComboBox>(form, "comboBox1").SelectedItem = "Wave";
                Assert.Equal(new Size(3, 2), Get<PictureBox>(form, "pictureBox1").Image.Size);
                // The scan also puts an XML record for each effect on the clipboard.
                Assert.Contains("<Record ID=\"BackEffect_Stars\" Chinese=\"Stars\">Stars</Record>", Clipboard.GetText());
                // button2 saves the list, which is read back here with BinaryFormatter.
                Click(form, "button2_Click");
                EffectDataList saved;
                using (FileStream f = File.OpenRead(@"F:\\eflist.zhf")) saved = (EffectDataList)new BinaryFormatter().Deserialize(f);
                // Summarizes each effect, sorted by name, as name, type, data bytes, Xml and
                // preview size, so two lists compare as plain strings.
                Func<EffectDataList, string> show = l => string.Join(";", l.EffectList.OrderBy(e => e.Name).Select(e =>
                    e.Name + " " + e.EffectType + " " + string.Join(",", e.Data) + " " + e.Xml + " " + e.GifImage.Size));
                // The type letter follows the file prefix (BackEffect_ gives B, TextEffect_ gives
                // T), and Wave's empty Xml leaves two spaces.
                Assert.Equal("Stars B 3 <P/> {Width=3, Height=2};Wave T 1,2  {Width=3, Height=2}", show(saved));
                // The saved file matches the form's own list field el.
                Assert.Equal(show(Get<EffectDataList>(form, "el")), show(saved));
            }
            finally
            {
                // The old folder is restored before the temporary one is deleted, so the process
                // does not stay in a deleted folder.
                Directory.SetCurrentDirectory(old);
                Directory.Delete(work, true);
            }
        }
    }
}
