/*
 * Lists nearby wireless networks whose SSID begins with a fixed prefix and connects to the one the
 * user picks. It writes a WLAN profile through the native WLAN API and then requests a connection
 * with it, reporting progress as text appended to richTextBox1. getWIfiList must run first, which
 * it does on Load. It opens the client handle and records the interface GUID in static fields that
 * Wifi_SetProfile later reads. The list box and zhWIFIList are filled together in the same order,
 * so a list-box index also indexes zhWIFIList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NativeWifi;

namespace LedControlSystem
{
    public class formConnectToWIFIV3 : System.Windows.Forms.Form
    {
        //Wlan Descriptors
        private const Int32 ERROR_SUCCESS = 0;
        /// <summary>
        /// Static, so these handle and GUID values are shared by every instance of the form and
        /// overwritten by each scan.
        /// </summary>
        static IntPtr clientHandle;
        static UInt32 negotiatedVersion;
        static WlanV3.WlanReasonCode reasonCode;
        static Guid InterfaceGuid;
        /// <summary>
        /// Like InterfaceGuid, this ends up holding the last interface enumerated, so with several
        /// adapters the profile goes to the last one.
        /// </summary>
        NativeWifi.WlanClient.WlanInterface wlanIfacecc;
        //CLass Constructor
        public formConnectToWIFIV3()
        {
            InitializeComponent();
        }

        private void formConnectToWIFIV3_Load(object sender, EventArgs e)
        {
            this.getWIfiList();
        }

        private static string GetStringForSSID(NativeWifi.Wlan.Dot11Ssid ssid)
        {
            // Decodes only the first SSIDLength bytes as ASCII. Bytes above 127 come out as '?'.
            return Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }

        /// <summary>
        /// Kept parallel to listBox_WifiList.Items, index for index.
        /// </summary>
        List<string> zhWIFIList = new List<string>();
        private void getWIfiList()
        {
            zhWIFIList.Clear();
            listBox_WifiList.Items.Clear();

            NativeWifi.WlanClient wlan = new NativeWifi.WlanClient();
            // A new client handle is opened on every scan and overwrites the static clientHandle
            // used later by WlanSetProfile and WlanConnect.
            WlanV3.WlanOpenHandle(2, IntPtr.Zero, out negotiatedVersion, out clientHandle); // 2: the Vista-and-later WLAN API
            NativeWifi.Wlan.WlanAvailableNetwork[] networks;
            string ssidName;
            foreach (NativeWifi.WlanClient.WlanInterface wlanIface in wlan.Interfaces)
            {
                //Keep the wlan client interface
                wlanIfacecc = wlanIface;
                InterfaceGuid = wlanIface.InterfaceGuid;
                networks = wlanIface.GetAvailableNetworkList(0);
                foreach (NativeWifi.Wlan.WlanAvailableNetwork network in networks)
                {
                    ssidName = GetStringForSSID(network.dot11Ssid);
                    // Only SSIDs with this prefix are shown, and they are added to both lists at
                    // once to keep the indices aligned.
                    if (ssidName.StartsWith("ZH-W"))
                    {
                        listBox_WifiList.Items.Add(ssidName);
                        zhWIFIList.Add(ssidName);
                    }
                }
            }
        }

        //Wi-Fi profile definition and connection
        private void Wifi_SetProfile(WlanV3.DOT11_AUTH_ALGORITHM connType, String sNetSSId, String pKey)
        {

            string sTempSSID = sNetSSId;
            string sTempPass = pKey;
            string strProfileConfig = "";

            try
            {
                //Wi-Fi connection struct
                WlanV3.WlanConnectionParameters wlanConn = new WlanV3.WlanConnectionParameters();
                // Profile mode tells WlanConnect to use the stored profile named below. The
                // profile XML uses the SSID as its name, so the two match.
                wlanConn.wlanConnectionMode = WlanV3.WlanConnectionMode.Profile;
                wlanConn.profile = sTempSSID; //Profile Name refers to profile name in Wi-Fi Zero Configuration
                wlanConn.dot11SsidPtr = IntPtr.Zero;
                wlanConn.desiredBssidListPtr = IntPtr.Zero;
                wlanConn.dot11BssType = WlanV3.Dot11BssType.Infrastructure;
                wlanConn.flags = 0;

                IntPtr ConnPtr;
                IntPtr GUIDPtr;
                int nRet;

                //-------------------------------------------------------------------
                // PROFILE DEFINITION : Setup XML info for Wi-Fi connection 
                // on Wireless LAN configuration.
                //-------------------------------------------------------------------

                switch (connType)
                {
                    // Open authentication with WEP, a network key and key index 0.
                    case WlanV3.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_80211_OPEN:
                        strProfileConfig = String.Format(
                            @"<?xml version=""1.0""?>"
                            + @"<WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">"
                            + @"<name>{0}</name>"
                            + @"<SSIDConfig>"
                            + @"<SSID>"
                            + @"<name>{0}</name>"
                            + @"</SSID>"
                            + @"</SSIDConfig>"
                            + @"<connectionType>ESS</connectionType>"
                            + @"<MSM>"
                            + @"<security>"
                            + @"<authEncryption>"
                            + @"<authentication>open</authentication>"
                            + @"<encryption>WEP</encryption>"
                            + @"<useOneX>false</useOneX>"
                            + @"</authEncryption>"
                            + @"<sharedKey>"
                            + @"<keyType>networkKey</keyType>"
                            + @"<protected>false</protected>"
                            + @"<keyMaterial>{1}</keyMaterial>"
                            + @"</sharedKey>"
                            + @"<keyIndex>0</keyIndex>"
                            + @"</security>"
                            + @"</MSM>"
                            + @"</WLANProfile>"
                            , sTempSSID, sTempPass);

                        //Set Wi-Fi profile
                        nRet = (int)WlanV3.WlanSetProfile(clientHandle, InterfaceGuid, WlanV3.WlanProfileFlags.AllUser,
                                                     strProfileConfig, null, true, IntPtr.Zero, out reasonCode);

                        // WlanSetProfile's return and its reason code decide whether a connection
                        // is attempted.
                        if (nRet == ERROR_SUCCESS && reasonCode == WlanV3.WlanReasonCode.Success)
                        {
                            // A missing traceenable key makes this throw. Inside the try, that is
                            // caught and logged, and no connection is attempted.
                            if (ConfigurationSettings.AppSettings["traceenable"].ToString() == "true")
                                LogWrite("Wifi network <" + sTempSSID + "> enabled to connection.");

                            //Apply Wi-Fi settings
                            ConnPtr = Marshal.AllocHGlobal(Marshal.SizeOf(wlanConn));
                            // The struct is copied into unmanaged memory because WlanConnect takes
                            // pointers. The profile string is marshalled into that memory as well.
                            Marshal.StructureToPtr(wlanConn, ConnPtr, false);

                            GUIDPtr = Marshal.AllocHGlobal(Marshal.SizeOf(InterfaceGuid));
                            Marshal.StructureToPtr(InterfaceGuid, GUIDPtr, false);

                            // WlanConnect only queues the request, so a zero return means the
                            // request was accepted, not that the link is up.
                            nRet = (int)WlanV3.WlanConnect((uint)clientHandle, GUIDPtr, ConnPtr, IntPtr.Zero);
                            // DestroyStructure frees the unmanaged copy of the profile string
                            // before the block itself is freed. The GUID block holds no such
                            // fields, so FreeHGlobal alone is enough for it.
                            Marshal.DestroyStructure(ConnPtr, typeof(WlanV3.WlanConnectionParameters));
                            Marshal.FreeHGlobal(ConnPtr);
                            Marshal.FreeHGlobal(GUIDPtr);
                            if (nRet == ERROR_SUCCESS)
                                LogWrite("Connected to <" + sTempSSID + ">.");
                            else
                                LogWrite("Error connection to <" + sTempSSID + ">. Return Code: " + nRet.ToString());
                        }
                        break;


                    // WPA-PSK with TKIP, a plain-text passphrase, automatic connection and no
                    // automatic switching. These are the settings button_StartConnect_Click always
                    // uses.
                    case WlanV3.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA:
                        strProfileConfig = String.Format(
                            @"<?xml version=""1.0""?>"
                            + @"<WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1"">"
                            + @"<name>{0}</name>"
                            + @"<SSIDConfig>"
                            + @"<SSID>"
                            + @"<name>{0}</name>"
                            + @"</SSID>"
                            + @"</SSIDConfig>"
                            + @"<connectionType>ESS</connectionType>"
                            + @"<connectionMode>auto</connectionMode>"
                            + @"<autoSwitch>false</autoSwitch>"
                            + @"<MSM>"
                            + @"<security>"
                            + @"<authEncryption>"
                            + @"<authentication>WPAPSK</authentication>"
                            + @"<encryption>TKIP</encryption>"
                            + @"<useOneX>false</useOneX>"
                            + @"</authEncryption>"
                            + @"<sharedKey>"
                            + @"<keyType>passPhrase</keyType>"
                            + @"<protected>false</protected>"
                            + @"<keyMaterial>{1}</keyMaterial>"
                            + @"</sharedKey>"
                            + @"</security>"
                            + @"</MSM>"
                            + @"</WLANProfile>"

                            , sTempSSID, sTempPass);

                        //Set Wi-Fi profile
                        nRet = (int)WlanV3.WlanSetProfile(clientHandle, InterfaceGuid, WlanV3.WlanProfileFlags.AllUser,
                                                     strProfileConfig, null, true, System.IntPtr.Zero, out reasonCode);

                        // Same gate and connect sequence as the open case, so a failed profile
                        // write skips the connection silently apart from the end trace.
                        if (nRet == ERROR_SUCCESS && reasonCode == WlanV3.WlanReasonCode.Success)
                        {
                            if (System.Configuration.ConfigurationSettings.AppSettings["traceenable"].ToString() == "true")
                                LogWrite("Wifi network <" + sTempSSID + "> enabled to connection.");

                            //Apply Wi-Fi settings
                            ConnPtr = Marshal.AllocHGlobal(Marshal.SizeOf(wlanConn));
                            Marshal.StructureToPtr(wlanConn, ConnPtr, false);

                            GUIDPtr = Marshal.AllocHGlobal(Marshal.SizeOf(InterfaceGuid));
                            Marshal.StructureToPtr(InterfaceGuid, GUIDPtr, false);

                            nRet = (int)WlanV3.WlanConnect((uint)clientHandle, GUIDPtr, ConnPtr, System.IntPtr.Zero);
                            Marshal.DestroyStructure(ConnPtr, typeof(WlanV3.WlanConnectionParameters));
                            Marshal.FreeHGlobal(ConnPtr);
                            Marshal.FreeHGlobal(GUIDPtr);
                            if (nRet == ERROR_SUCCESS)
                                LogWrite("Connected to <" + sTempSSID + ">.");
                            else
                                LogWrite("Error connection to <" + sTempSSID + ">. Return Code: " + nRet.ToString());
                        }
                        // Any other algorithm matches no case, and only the end trace runs.
                        break;
                }
                
            }
            catch (Exception ex)
            {

                // Exceptions are reported with this method's name through the two-argument
                // LogWrite.
                LogWrite(ex.Message, MethodBase.GetCurrentMethod().Name);

            }

            // This check is outside the try, so a failure here reaches the caller.
            if (ConfigurationSettings.AppSettings["traceenable"].ToString() == "true")
                LogWrite("End [" + MethodBase.GetCurrentMethod().Name + "] ");


        }


        public static StreamWriter log;
        /// <summary>
        /// To log Error level Messages with the method name. 
        /// </summary>
        /// <param name="Message"></param>
        /// <param name="methodName"></param>
        public void LogWrite(string Message, String methodName)
        {
            String sLogFormat;
            String sLogText;
            CultureInfo oCI = CultureInfo.CurrentCulture;

            // A '/' in a custom date format becomes the date separator of oCI, the current
            // culture, so the separator shown can differ from '/'.
            sLogFormat = "{0:yyyy/MM/dd HH:mm:ss}  ---> Error Method: [{1}] " + "\n" + "Error Description: {2}";
            sLogText = string.Format(oCI, sLogFormat, DateTime.Now, methodName, Message);
            
            // Text is appended after whatever the box already holds, including its initial
            // resource text.
            this.richTextBox1.AppendText(sLogText);
        }

        /// <summary>
        /// To log Info level Messages with Info. 
        /// </summary>
        /// <param name="Info"></param>
        public void LogWrite(string Info)
        {
            String sLogFormat;
            String sLogText;
            CultureInfo oCI = CultureInfo.CurrentCulture;

            // No line break is added, so consecutive info entries run together on one line.
            sLogFormat = "{0:yyyy/MM/dd HH:mm:ss}  ---> Info: {1} ";
            sLogText = string.Format(oCI, sLogFormat, DateTime.Now, Info);
            this.richTextBox1.AppendText(sLogText);
        }

        private void button_StartConnect_Click(object sender, EventArgs e)
        {
            // With no matching networks there is nothing to connect to.
            if (listBox_WifiList.Items.Count == 0)
            {
                return;
            }

            if (listBox_WifiList.SelectedIndex < 0)
            {
                // Defaults to the first network, and also moves the visible selection there.
                listBox_WifiList.SelectedIndex = 0;
            }

            // Read from zhWIFIList rather than the list box, relying on the two being filled in
            // the same order.
            string SSId = zhWIFIList[listBox_WifiList.SelectedIndex];
            string password = "12345678";
            // Always builds a WPA profile with the fixed passphrase above.
            Wifi_SetProfile(WlanV3.DOT11_AUTH_ALGORITHM.DOT11_AUTH_ALGO_WPA, SSId, password);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// richTextBox1 starts with the ProjectDir resource string, and log lines are appended
        /// after it.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox_WifiList = new ListBox();
            this.label2 = new Label();
            this.textBox1 = new TextBox();
            this.button_StartConnect = new Button();
            this.checkBox1 = new CheckBox();
            this.richTextBox1 = new RichTextBox();
            this.SuspendLayout();
            this.listBox_WifiList.FormattingEnabled = true;
            this.listBox_WifiList.ItemHeight = 12;
            this.listBox_WifiList.Location = new Point(12, 12);
            this.listBox_WifiList.Name = "listBox_WifiList";
            this.listBox_WifiList.Size = new Size(120, 88);
            this.listBox_WifiList.TabIndex = 9;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(15, 142);
            this.label2.Name = "label2";
            this.label2.Size = new Size(35, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "密码:";
            this.textBox1.Location = new Point(56, 139);
            this.textBox1.Name = "textBox1";
            this.textBox1.PasswordChar = '*';
            this.textBox1.Size = new Size(181, 21);
            this.textBox1.TabIndex = 11;
            this.button_StartConnect.Location = new Point(56, 193);
            this.button_StartConnect.Name = "button_StartConnect";
            this.button_StartConnect.Size = new Size(75, 23);
            this.button_StartConnect.TabIndex = 10;
            this.button_StartConnect.Text = "连接";
            this.button_StartConnect.UseVisualStyleBackColor = true;
            this.button_StartConnect.Click += new EventHandler(this.button_StartConnect_Click);
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(190, 171);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(78, 16);
            this.checkBox1.TabIndex = 13;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.richTextBox1.Location = new Point(-1, 222);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new Size(352, 162);
            this.richTextBox1.TabIndex = 14;
            this.richTextBox1.Text = LedControlSystem.Properties.Resources.ProjectDir;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(348, 384);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button_StartConnect);
            this.Controls.Add(this.listBox_WifiList);
            this.Name = "formConnectToWIFIV3";
            this.Text = "formConnectToWIFIV3";
            this.Load += new EventHandler(this.formConnectToWIFIV3_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components = null;
        /// <summary>
        /// Displays the filtered SSIDs, and its SelectedIndex picks the entry in zhWIFIList.
        /// </summary>
        private ListBox listBox_WifiList;
        private Label label2;
        private TextBox textBox1;
        private Button button_StartConnect;
        private CheckBox checkBox1;
        /// <summary>
        /// Serves as the log output for both LogWrite overloads.
        /// </summary>
        private RichTextBox richTextBox1;
    }
}
