/*
 * Runs formConnectToWIFIV3 against the NativeWifi library, which takes the networks it sees from
 * NATIVEWIFI_SSIDS. Loaded sets that variable before building the form and calling its load
 * handler. The tests then check which names are listed, what the log shows after a connect and the
 * profile stored for the chosen network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using LedControlSystem;
using NativeWifi;
using Xunit;
using static Tests.Reflect;

namespace Tests
{
    /// <summary>formConnectToWIFIV3 through its own handlers on stubs/NativeWifi (NATIVEWIFI_SSIDS).</summary>
    public class WifiTests
    {
        // A form loaded with the stand-in seeing ssids.
        static formConnectToWIFIV3 Loaded(string ssids)
        {
            // Must be set before the load handler runs, since that handler reads the networks.
            Environment.SetEnvironmentVariable("NATIVEWIFI_SSIDS", ssids);
            formConnectToWIFIV3 f = new formConnectToWIFIV3();
            Click(f, "formConnectToWIFIV3_Load");
            return f;
        }

        [Fact]
        public void ListsTheZhWNetworksAndConnectsToTheChosenOrTheFirstWithAWpaProfile()
        {
            using (formConnectToWIFIV3 f = Loaded("Office,ZH-W01,zh-w09,ZH-W02,Lab ZH-W"))
            {
                ListBox list = Get<ListBox>(f, "listBox_WifiList");
                RichTextBox log = Get<RichTextBox>(f, "richTextBox1");
                // Only names beginning with upper-case "ZH-W" are listed, so "zh-w09" and "Lab
                // ZH-W" are left out.
                Assert.Equal(new[] { "ZH-W01", "ZH-W02" }, list.Items.Cast<string>());
                list.SelectedIndex = 1;
                Click(f, "button_StartConnect_Click");
                Assert.Contains("Connected to <ZH-W02>.", log.Text);
                // With nothing selected, connect takes the first listed network and selects it.
                list.SelectedIndex = -1;
                Click(f, "button_StartConnect_Click");
                Assert.Contains("Connected to <ZH-W01>.", log.Text);
                Assert.Equal(0, list.SelectedIndex);
            }
            // The profile the form wrote, read from the stand-in's private store (the form has no call that reads it).
            XElement p = XElement.Parse(Get<Dictionary<string, string>>(null, "profiles", typeof(WlanV3))["ZH-W02"]);
            // Matches on local names alone, so the profile's XML namespace does not matter.
            Func<string, IEnumerable<string>> text = n => p.Descendants().Where(e => e.Name.LocalName == n).Select(e => e.Value);
            // The network's name appears twice in the profile.
            Assert.Equal(new[] { "ZH-W02", "ZH-W02" }, text("name"));
            Assert.Equal(new[] { "WPAPSK" }, text("authentication"));
            Assert.Equal(new[] { "passPhrase" }, text("keyType"));
            Assert.Equal(new[] { "12345678" }, text("keyMaterial"));
        }

        [Fact]
        public void WithNoZhWNetworkTheListIsEmptyAndConnectDoesNothing()
        {
            using (formConnectToWIFIV3 f = Loaded("Office,Lab"))
            {
                RichTextBox log = Get<RichTextBox>(f, "richTextBox1");
                string before = log.Text;
                Assert.Empty(Get<ListBox>(f, "listBox_WifiList").Items);
                Click(f, "button_StartConnect_Click");
                // With an empty list, connect writes nothing to the log.
                Assert.Equal(before, log.Text);
            }
        }
    }
}
