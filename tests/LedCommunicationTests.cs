/*
 * Tests the network side of the LED control program. formMain's find, change-IP and change-MAC
 * menus run against the card answering at 127.0.0.2. The static helpers for MAC text, CRC, frame
 * building and parsing, and the deduplication of found panels are then checked directly. Menu
 * answers the windows those menu handlers open, and the tests that change the card's IP or MAC
 * change it back so the other tests find the card as they expect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using LedCommunication;
using LedControl;
using LedControlSystem;
using Xunit;
using static Tests.Reflect;

namespace Tests
{
    /// <summary>
    /// Finding the card and changing its IP and MAC through formMain's menu, with the card stand-in
    /// (stubs/LedCard --ip 127.0.0.2) that tests/run.sh starts; then the protocol's rules.
    /// </summary>
    public class LedCommunicationTests
    {
        /// <summary>
        /// Returns a snapshot array, so forms can be closed while the result is iterated.
        /// </summary>
        static Form[] Open()
        {
            return Application.OpenForms.Cast<Form>().ToArray();
        }

        // Clicks a menu item of main. Every 200 ms one timer closes the open message boxes (keeping
        // their texts) and another gives an open IP or MAC dialog to act, then closes it on a later
        // tick (Mono does not tick a timer again while its own handler waits).
        static List<string> Menu(formMain main, string item, Action<Form> act = null)
        {
            List<string> shown = new List<string>();
            Form acted = null;
            // Both are Windows Forms timers and tick on the UI thread while the clicked handler
            // sits in a modal loop.
            Timer boxes = new Timer { Interval = 200 }, dialogs = new Timer { Interval = 200 };
            boxes.Tick += (s, e) =>
            {
                // Message boxes are recognised by their type's name, and their text is read from a
                // private field before each box is closed.
                foreach (Form box in Open().Where(f => f.GetType().Name == "MessageBoxForm"))
                {
                    shown.Add(Get<string>(box, "msgbox_text"));
                    box.Close();
                }
            };
            dialogs.Tick += (s, e) =>
            {
                // A dialog's first sighting runs act. The next tick that finds the same dialog
                // closes it, so any message box act produced is collected by the other timer in
                // between.
                Form dialog = Open().FirstOrDefault(f => f is formChangeIPAddress || f is formChangeMac);
                if (dialog != null && dialog == acted)
                    dialog.Close();
                else if (dialog != null)
                {
                    acted = dialog;
                    act(dialog);
                }
            };
            boxes.Start();
            dialogs.Start();
            // Click returns only after the handler's dialogs and boxes are gone, so shown is
            // complete when the timers stop.
            Click(main, item + "ToolStripMenuItem_Click");
            boxes.Stop();
            dialogs.Stop();
            return shown;
        }

        // Types text into the dialog's box for the new value and presses Send.
        static Action<Form> Send(string box, string text)
        {
            // The returned action is what Menu runs on the dialog once it opens.
            return f =>
            {
                TextBox b = Get<TextBox>(f, box);
                b.Focus();
                b.Text = text;
                Click(f, "button_Add_Send_Click");
            };
        }

        static LedPanel Found()
        {
            // Uses a fresh formMain, so the panel's values come from a new search of the card
            // rather than an earlier one.
            formMain main = new formMain();
            Menu(main, "findDevice");
            return Get<LedPanel>(main, "panel");
        }

        [Fact]
        public void FindCopiesTheCardIntoThePanel()
        {
            // Find fills MacOld with bare upper-case hex and IPOld with the card's address, and
            // sets Status to 1.
            LedPanel p = Found();
            Assert.Equal("001122334455", p.MacOld);
            Assert.Equal(IPAddress.Parse("127.0.0.2"), p.IPOld);
            Assert.Equal(1, p.Status);
        }

        [Fact]
        public void ChangeIPReachesTheCardAndASecondFindShowsIt()
        {
            formMain main = new formMain();
            Menu(main, "findDevice");
            // The change shows exactly one box, the success text from the language file, and
            // updates the panel in place. A separate find confirms that the card itself now
            // answers with the new IP.
            Assert.Equal(new[] { formMain.ML.GetStr("Net_IPChangeSuccessful") }, Menu(main, "changeIP", Send("textBox_IP_New", "127.0.0.3")));
            Assert.Equal(IPAddress.Parse("127.0.0.3"), Get<LedPanel>(main, "panel").IPOld);
            Assert.Equal(IPAddress.Parse("127.0.0.3"), Found().IPOld);
            // Back to the stand-in's first IP for the other tests
            Menu(main, "changeIP", Send("textBox_IP_New", "127.0.0.2"));
        }

        [Fact]
        public void ChangeMacReachesTheCardAndASecondFindShowsIt()
        {
            formMain main = new formMain();
            Menu(main, "findDevice");
            // The MAC typed with dashes is stored bare, as 001122334466, both in the panel and on
            // the card.
            Assert.Equal(new[] { formMain.ML.GetStr("Net_MacChangeSuccessfuly") }, Menu(main, "changeMac", Send("textBox_MAC_New", "00-11-22-33-44-66")));
            Assert.Equal("001122334466", Get<LedPanel>(main, "panel").MacOld);
            Assert.Equal("001122334466", Found().MacOld);
            // Restores the card's MAC, 001122334455, which FindCopiesTheCardIntoThePanel expects.
            Menu(main, "changeMac", Send("textBox_MAC_New", "00-11-22-33-44-55"));
        }

        [Fact]
        public void IPDialogRefusesTheAddressItHasAndTextThatIsNoAddress()
        {
            formMain main = new formMain();
            Assert.Equal(new[] { formMain.ML.GetStr("Net_NewIPisOldIP") }, Menu(main, "changeIP", Send("textBox_IP_New", "127.0.0.2")));
            Color color = Color.Empty;
            // Text that is not an IP address turns the box red. act never presses Send, and Menu
            // closes the dialog on a later tick, leaving IPNew unchanged.
            Menu(main, "changeIP", f => { TextBox b = Get<TextBox>(f, "textBox_IP_New"); b.Text = "127.0.0.x"; color = b.ForeColor; });
            Assert.Equal(Color.Red, color);
            Assert.Equal(IPAddress.Parse("127.0.0.2"), Get<LedPanel>(main, "panel").IPNew);
        }

        [Fact]
        public void MacDialogRefusesTheMacItHasAndTextThatIsNoMacAndReportsNoReply()
        {
            formMain main = new formMain();
            LedPanel p = Get<LedPanel>(main, "panel");
            // A MAC that the card does not answer to
            p.MacOld = p.MacNew = "00AABBCCDDEE";
            // Sending the MAC the panel already has is refused with one box.
            Assert.Equal(new[] { formMain.ML.GetStr("Net_NewMacisNewMac") }, Menu(main, "changeMac", Send("textBox_MAC_New", "00-AA-BB-CC-DD-EE")));
            Color color = Color.Empty;
            // An incomplete MAC turns the box red in the same way.
            Menu(main, "changeMac", f => { TextBox b = Get<TextBox>(f, "textBox_MAC_New"); b.Focus(); b.Text = "00-AA-BB"; color = b.ForeColor; });
            Assert.Equal(Color.Red, color);
            // A new MAC sent to a card that does not answer ends in the failure box and leaves
            // MacOld as it was.
            Assert.Equal(new[] { formMain.ML.GetStr("Net_MacChangeFailed") }, Menu(main, "changeMac", Send("textBox_MAC_New", "00-AA-BB-CC-DD-FF")));
            Assert.Equal("00AABBCCDDEE", p.MacOld);
        }

        [Fact]
        public void DialogsTakeTheirTextsFromTheLanguageFileUnderTheirFormID()
        {
            // Dialog texts come from the language file, so a dialog that is constructed but never
            // shown already carries them.
            formChangeMac mac = new formChangeMac(new LedPanel());
            Assert.Equal("修改MAC地址", mac.Text);
            Assert.Equal("新MAC地址", Get<Control>(mac, "label7").Text);
            // formFindDeviceUDP's form ID, formFindDevice, is not its name.
            formFindDeviceUDP find = new formFindDeviceUDP();
            Assert.StartsWith("正在寻找", Get<Control>(find, "label1").Text);
            Assert.Equal("选择", Get<DataGridView>(find, "dataGridView1").Columns[0].HeaderText);
            // An unknown key returns the key itself.
            Assert.Equal("NoSuchKey", formMain.ML.GetStr("NoSuchKey"));
        }

        [Fact]
        public void FromStringToMacTakesThreeFormsAndRefusesTheRest()
        {
            // Dashes, colons or no separators are accepted, and the digits are upper-cased. Mixed
            // separators or eleven digits give the empty string.
            Assert.Equal("0011AABBCCDD", formPanelEdit.FromStringToMac("00-11-AA-bb-cc-dd"));
            Assert.Equal("0011AABBCCDD", formPanelEdit.FromStringToMac("00:11:AA:BB:CC:DD"));
            Assert.Equal("0011AABBCCDD", formPanelEdit.FromStringToMac("0011aabbccdd"));
            Assert.Equal("", formPanelEdit.FromStringToMac("00-11:AA-BB-CC-DD"));
            Assert.Equal("", formPanelEdit.FromStringToMac("0011AABBCCD"));
        }

        [Fact]
        public void MacAddSpliterPutsDashesBetweenBytePairs()
        {
            Assert.Equal("00-11-AA-BB-CC-DD", formFindDeviceUDP.MacAddSpliter("0011AABBCCDD"));
        }

        [Fact]
        public void CrcIsTheCrc32OfTheMacLittleEndianAndItsCheckSeesAChange()
        {
            // zlib.crc32(b"\xff" * 6) == 0x41D9ED00
            byte[] prefix = LedCommUDP.CRC(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0, 0, 0, 0 });
            // The four zero bytes after the six MAC bytes are replaced by the CRC; 0x41D9ED00
            // written low byte first is 00 ED D9 41. Changing a MAC byte makes CheckCRC's
            // recomputed CRC differ from the stored one.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x00, 0xED, 0xD9, 0x41 }, prefix);
            Assert.True(LedCommUDP.CheckCRC(prefix));
            prefix[5] = 0xFE;
            Assert.False(LedCommUDP.CheckCRC(prefix));
        }

        [Fact]
        public void FramesAreBuiltWithLengthIndexAndChecksumAndCheckedWhole()
        {
            // The expected frame starts with 0x75, carries the four IP bytes at indices 6 to 9,
            // and ends with the byte sum 0xFF followed by 0x00. CheckFrame notices a change to the
            // checksum byte.
            byte[] f = LedProtocol.GetDataByCmdAndData(1, LedCmdType.SET_IP, 0, new byte[] { 127, 0, 0, 3 });
            // 0x75 + 1 + 2 + 5 + 0 + 127 + 3 = 0xFF
            Assert.Equal(new byte[] { 0x75, 1, 2, 5, 0, 0, 127, 0, 0, 3, 0xFF, 0x00 }, f);
            Assert.True(LedProtocol.CheckFrame(f, 0));
            f[10] = 0xFE;
            Assert.False(LedProtocol.CheckFrame(f, 0));
        }

        [Fact]
        public void GetPanelFromFindDeviceDataReadsTheFrameAndTheIPBehindIt()
        {
            // Address 0x0105, 128 x 32, colour index 2, MAC 00-11-22-33-44-55 (checksum not read), IP 127.0.0.2
            byte[] main = { 0x75, 0, 0, 13, 0, 0x05, 0x01, 0x80, 0, 0x20, 0, 2, 0x00, 0x11, 0x22, 0x33, 0x44, 0x55, 0, 0, 127, 0, 0, 2 };
            // Multi-byte values are little-endian: address 05 01 gives 0x0105 = 261, width 80 00
            // gives 128 and height 20 00 gives 32. The MAC and IP fill both the Old and New
            // fields, and Status and PortType are copied from the FindDeviceData.
            LedPanel p = LedProtocol.GetPanelFromFindDeviceData(new FindDeviceData { PortType = LedPortType.Ethernet, MainData = main, Status = 3 });
            Assert.Equal(new object[] { 261, 128, 32, 2, "001122334455", "001122334455", IPAddress.Parse("127.0.0.2"), IPAddress.Parse("127.0.0.2"), 3, LedPortType.Ethernet },
                new object[] { p.Address, p.Width, p.Height, p.ColorListIndex, p.MacOld, p.MacNew, p.IPOld, p.IPNew, p.Status, p.PortType });
        }

        [Fact]
        public void AddToLPListKeepsOnePanelPerMacOnEthernetAndPerPortOnSerial()
        {
            // Ethernet panels are kept one per MacNew, so the second is dropped despite its port
            // name. Serial panels are kept one per PortName, so the fourth is dropped although its
            // MAC differs. The third survives the first one's matching MAC because its type
            // differs.
            formFindDeviceUDP form = new formFindDeviceUDP();
            LedPanel[] panels =
            {
                new LedPanel { PortType = LedPortType.Ethernet, MacNew = "001122334455" },
                new LedPanel { PortType = LedPortType.Ethernet, MacNew = "001122334455", PortName = "COM1" },
                new LedPanel { PortType = LedPortType.Serial, MacNew = "001122334455", PortName = "COM1" },
                new LedPanel { PortType = LedPortType.Serial, PortName = "COM1" },
            };
            foreach (LedPanel p in panels)
                Call(form, "AddToLPList", p);
            Assert.Equal(new[] { panels[0], panels[2] }, Get<IList<LedPanel>>(form, "lpList"));
        }
    }
}
