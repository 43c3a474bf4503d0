/*
 * Runs a modal dialog that finds LED controller cards by broadcasting a discovery packet over UDP,
 * lists each card that answers, and copies the chosen card's MAC, IP and status into the panel
 * passed to FindDeviceInfo. Loading the form starts a worker thread (FindUDP) that resends the
 * broadcast from every local address, while a LedCommUDP receiver collects replies into its
 * ReciveDataList. On the UI thread, timer1_Tick counts down and drains those replies: long ones
 * become FindDeviceData records in ParamList, and short ones become UDPSourceData entries. Both
 * kinds end up as LedPanel objects in lpList and as grid rows in the same order. When the
 * countdown reaches zero with one card found, that card is chosen automatically. With none found
 * the dialog closes, and with several the user picks a row and presses OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LedControl;
using System.Net;
using LedCommunication;
using System.Net.Sockets;
using System.Threading;
using LedControlSystem.Properties;
using System.IO.Ports;
using System.Collections;

namespace LedControlSystem
{
    public class formFindDeviceUDP : System.Windows.Forms.Form
    {
        /// <summary>
        /// Key handed to formMain.ML as NowFormID before Refresh. It is static, so assigning FormID
        /// changes it for every instance constructed afterwards.
        /// </summary>
        private static string formID = "formFindDevice";
        public static string FormID
        {
            get { return formID; }
            set { formID = value; }
        }  


        /// <summary>
        /// Discovery payload built in FindUDP and read by FindUDPByIP on the same worker thread.
        /// </summary>
        private static byte[] FindDeviceData;
        /// <summary>
        /// Six 0xFF bytes that AddMac places at the front of each outgoing packet. Replies whose
        /// first six bytes match this pattern are ignored by AddDeviceData and AddSource.
        /// </summary>
        private static byte[] FindDeviceMacData = { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };

        public System.Net.IPEndPoint remoteEnd = new System.Net.IPEndPoint(System.Net.IPAddress.Broadcast, LedCommUDP.CardPort);

        /// <summary>
        /// Short UDP replies, at most one per six-byte MAC prefix. Done is set once an entry is
        /// turned into a panel by checkMac, or once SetMacDone finds a long reply from the same
        /// MAC.
        /// </summary>
        private IList<UDPSourceData> UDPSourceDataList = new List<UDPSourceData>(); 

        
        /// <summary>
        /// Records waiting to become panels, filled by AddDeviceData and FindComdByPortName and
        /// emptied in timer1_Tick.
        /// </summary>
        private IList<FindDeviceData> ParamList = new List<FindDeviceData>();


        /// <summary>
        /// Baud rates tried in this order on each serial port.
        /// </summary>
        private int[] baudRateList = { 38400, 115200,9600};
        private Thread udpt;
        /// <summary>
        /// Discovered panels without duplicates. button_Load_Click indexes it by grid row, which
        /// relies on AddToLPList adding to the list and to the grid in the same order.
        /// </summary>
        private IList<LedPanel> lpList = new List<LedPanel>();
        private LedPanel findTargetPanel;

        /// <summary>
        /// Length of the countdown in timer1 ticks, also used as the progress bar maximum.
        /// </summary>
        private int FindDeviceSecond = 25;
        /// <summary>
        /// Result returned by FindDeviceInfo. Only UpdatePanelInfo sets it to true.
        /// </summary>
        private bool isFindUDPDevice = false;
        private LedCommUDP udpFinder;
        public static bool IsFinding = true;

        /// <summary>
        /// Every worker thread started, kept so FormClosing can abort each one.
        /// </summary>
        private IList<Thread> threadList = new List<Thread>();

        /// <summary>
        /// Keeps the FindUDP send loop running and decides whether button_Action starts or stops
        /// the search.
        /// </summary>
        private bool isFinding = false;
        /// <summary>
        /// Ticks left in the countdown. The progress bar shows FindDeviceSecond minus this value.
        /// </summary>
        private int FindDeviceRestSecond;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ProgressBar FindProgressBar;
        private System.Windows.Forms.Button button_Action;
        private System.Windows.Forms.Button button_Load;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectAllLed;
        private System.Windows.Forms.DataGridViewTextBoxColumn Number;
        private System.Windows.Forms.DataGridViewTextBoxColumn LedType;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxArea;
        private System.Windows.Forms.DataGridViewTextBoxColumn OEType;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScanType;
        private System.Windows.Forms.DataGridViewTextBoxColumn PortType;
        private System.Windows.Forms.DataGridViewTextBoxColumn IpAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn MAC;

        /// <summary>
        /// ML.NowFormID is set before Refresh so the refresh targets this form. Grid header texts
        /// are then replaced from ML strings; columns 4, 8 and 9 keep their designer text.
        /// </summary>
        public formFindDeviceUDP()
        {
            InitializeComponent();
            formMain.ML.NowFormID = formID;
            formMain.ML.Refresh(this);

            dataGridView1.Columns[0].HeaderText = formMain.ML.GetStr("FD_SelectAll");
            dataGridView1.Columns[1].HeaderText = formMain.ML.GetStr("FD_Address");
            dataGridView1.Columns[2].HeaderText = formMain.ML.GetStr("FD_Model");
            dataGridView1.Columns[3].HeaderText = formMain.ML.GetStr("FD_ControlSize");
            dataGridView1.Columns[5].HeaderText = formMain.ML.GetStr("FD_Data");
            dataGridView1.Columns[6].HeaderText = formMain.ML.GetStr("FD_Scan");
            dataGridView1.Columns[7].HeaderText = formMain.ML.GetStr("FD_CommType");
        }

        #region 接口方法
        /// <summary>
        /// ShowDialog blocks until the form is closed or disposed. pPanel is changed in place, and
        /// the method returns true only if a card was copied into it.
        /// </summary>
        public bool FindDeviceInfo(LedPanel pPanel)
        {
            findTargetPanel = pPanel;
            this.ShowDialog();
            return isFindUDPDevice;
        }
        #endregion

        #region 扫描各种接口
        /// <summary>
        /// Toggles the search. Load calls it with null arguments, so the search starts as soon as
        /// the dialog opens. Starting resets the countdown and the progress maximum before the
        /// timer runs, so the first tick shows progress 1.
        /// </summary>
        private void button_Action_Click(object sender, EventArgs e)
        {
            if(isFinding)
            {
                IsFinding = false;
                button_Action.Text = formMain.ML.GetStr("Start");
                LedCommUDP.cancelSend = true;
                timer1.Stop();
                isFinding = false;
                FindDeviceRestSecond = 1;
                udpFinder.Close();
                udpt.Abort();
            }
            else
            {
                isFinding = true;
                button_Action.Text = formMain.ML.GetStr("Stop");
                // Also restarts the countdown after an earlier stop.
                FindDeviceRestSecond = FindDeviceSecond;
                FindProgressBar.Maximum = FindDeviceSecond;
                StarFindDevice();
                timer1.Start();
            }
        }

        /// <summary>
        /// Aborts any earlier discovery thread before starting a new one, so only one broadcast
        /// loop runs at a time; errors from Abort are ignored. The new thread is recorded for
        /// FormClosing.
        /// </summary>
        private void StarFindDevice()
        {
            isFinding = true;
            try
            {
                if (udpt != null)
                {
                    udpt.Abort();
                }
            }
            catch
            {
            }

            //udp寻卡
            udpt = new Thread(FindUDP);
            udpt.Start();
            threadList.Add(udpt);
        }

        /// <summary>
        /// Starts one FindComdByPortName thread per serial port name, passing the name as the
        /// thread argument. Errors while listing ports are ignored.
        /// </summary>
        private void FindDeviceCom()
        {
            try
            {
                string[] portList = SerialPort.GetPortNames();

                Thread tn;
                foreach (string s in portList)
                {
                    tn = new Thread(FindComdByPortName);
                    tn.Start(s);
                    threadList.Add(tn);
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sets up the receiver before the send loop, so replies to the first broadcast are already
        /// captured into ReciveDataList for checkUDPData to drain. Any exception ends the thread
        /// quietly.
        /// </summary>
        private void FindUDP()
        {
            try
            {
                FindDeviceData = LedCommunication.LedProtocol.GetFindDeviceData();

                udpFinder = new LedCommUDP();
                udpFinder.SendDataList = new List<byte[]>(); 

                udpFinder.SendDataList.Add(FindDeviceData);
                LedCommUDP.isFindDevice = true;

                udpFinder.StartReceive();

                IPAddress[] list = Dns.GetHostAddresses(Dns.GetHostName());
                // Spreads one pass over about 3000 ms; for example, two local addresses give a
                // 1500 ms pause after each send. With no addresses, the division throws and the
                // catch ends the thread.
                int rest = 3000 / list.Length;

                // isFinding is cleared on the UI thread, so the loop ends only after the current
                // pass finishes sleeping.
                while (isFinding)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        FindUDPByIP(list[i]);
                        Thread.Sleep(rest);
                    }
                    
                }
                 
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Splits the first 12 characters into pairs joined by dashes, so "0011223344AA" becomes
        /// "00-11-22-33-44-AA". Input shorter than 12 characters makes Substring throw.
        /// </summary>
        public static string MacAddSpliter(string pMac)
        {
            string mac = "";
            int start = 0;
            while (start < 12)
            {
                string s = pMac.Substring(start,2);
                start = start + 2;
                if (start == 12)
                {
                    mac = mac + s;
                }
                else
                {
                    mac=mac+s+"-";
                }
                
            }
            return mac;
        }

        /// <summary>
        /// Builds a 10-byte header (six 0xFF bytes and four zero bytes run through LedCommUDP.CRC)
        /// and puts pBytes after it. The result reserves 10 bytes for the header, the same length
        /// AddDeviceData later strips from replies.
        /// </summary>
        private byte[] AddMac(byte[] pBytes)
        {
            byte[] mac = new byte[6 + 4];
            FindDeviceMacData.CopyTo(mac, 0);
            mac = LedCommUDP.CRC(mac);
            byte[] macAddbyte = new byte[pBytes.Length + 10];
            mac.CopyTo(macAddbyte, 0);
            pBytes.CopyTo(macAddbyte, mac.Length);
            
            return macAddbyte;
        }

        /// <summary>
        /// Binding the client to the local address ip, port 28888, makes the broadcast leave from
        /// that address. Any bind or send failure is swallowed, so FindUDP simply moves on to the
        /// next address.
        /// </summary>
        private void FindUDPByIP(IPAddress ip)
        {
            try
            {
               
                using (UdpClient u = new UdpClient(new IPEndPoint(ip, 28888)))
                {
                    u.Connect(remoteEnd);

                    byte[] data = AddMac(FindDeviceData);

                    u.Send(data,data.Length);

                    u.Close();
                }
                
            }
            catch
            { }
        }

        private void FindWifi()
        {
        }

        /// <summary>
        /// For each baud rate, makes up to three attempts: send the discovery frame expecting
        /// Welcome, then request parameters for the reported type expecting ReadVersion. The first
        /// full answer is queued in ParamList and the thread returns; otherwise the port is closed
        /// and the next baud rate is tried.
        /// </summary>
        private void FindComdByPortName(object pPort)
        {
            string port =(string) pPort;
            byte[] data = LedCommunication.LedProtocol.GetFindDeviceData();

            for (int baudTemp = 0; baudTemp < baudRateList.Length; baudTemp++)
            {
                CommBase cb = new LedCommSerialPort(baudRateList[baudTemp], port);
                for (int i = 0; i < 3; i++)
                {
                    cb.SendData = data;
                    cb.ExpectCmd = LedCmdType.Welcome;
                    if (cb.Send())
                    {
                        byte[] retData = cb.reciveDataList[0];
                        cb.reciveDataList.Clear();

                        // The sum of two bytes is at most 510, so shifting by 8 gives 0 or 1. For
                        // example, 0x12 + 0x34 = 0x46 gives 0, and 0x90 + 0x80 = 0x110 gives 1.
                        int type = (retData[2] + retData[3]) >> 8;
                        
                        cb.sendData = LedCommunication.LedProtocol.GetParamData(type);
                        cb.ExpectCmd = LedCmdType.ReadVersion;
                        cb.Send();
                        

                        Thread.Sleep(100);
                        

                        try
                        {
                            // If the parameter request got no reply, indexing throws, and the
                            // catch falls through to the retry pause.
                            byte[] mainData = cb.reciveDataList[0];
                            
                            FindDeviceData fpd = new FindDeviceData();
                            fpd.PortType = LedPortType.Serial;
                            fpd.COM = port;
                            fpd.BuadRate = baudRateList[baudTemp];
                            fpd.MainData = mainData;
                            ParamList.Add(fpd);

                            // Restarts the countdown, so a serial answer extends the search.
                            FindDeviceRestSecond = FindDeviceSecond;

                            cb.Close();

                            return;
                        }
                        catch { }

                    }
                    Thread.Sleep(100);
                   
                }
                cb.Close();
            }


        }
        #endregion


        #region　定时器广播，将PanelList中添加至检测中的panel
        /// <summary>
        /// Runs on the UI thread once per tick. When the countdown hits zero, clearing isFinding
        /// ends the FindUDP loop. No panels closes the dialog so FindDeviceInfo returns false;
        /// exactly one is chosen automatically; more leave the dialog open for the user.
        /// checkUDPData runs before checkMac, so a long reply drained this tick can mark a matching
        /// short entry Done before short entries become panels.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            FindDeviceRestSecond--;
            
            label2.Text = lpList.Count.ToString();
            FindProgressBar.Value = FindDeviceSecond - FindDeviceRestSecond;

            if (FindDeviceRestSecond == 0)
            {
                timer1.Stop();
                isFinding = false;
                button_Action.Text = formMain.ML.GetStr("Start");
                
                LedCommUDP.cancelSend = true;

                if (lpList.Count == 0)
                {
                    this.Dispose();
                }
                else if (lpList.Count == 1)
                {
                    UpdatePanelInfo(lpList[0]);

                    this.Dispose();
                }
            }
                
            if(ParamList.Count>0)
            {
                // Removes from the front one item at a time, so records added by serial threads
                // during the loop are also picked up.
                while (ParamList.Count > 0)
                {
                    LedPanel lp = LedProtocol.GetPanelFromFindDeviceData(ParamList[0]);
                    AddToLPList(lp);
                    ParamList.RemoveAt(0);
                }
            }

           checkUDPData();

           checkMac();
          
        }

        /// <summary>
        /// Copies the MAC, IP and status, sets the result flag and disposes the form, which ends
        /// ShowDialog in FindDeviceInfo.
        /// </summary>
        private void UpdatePanelInfo(LedPanel pPanel)
        {
            
            findTargetPanel.MacOld = pPanel.MacOld;
            // Parsing the text form gives the target panel its own IPAddress instance instead of
            // sharing the found panel's.
            findTargetPanel.IPOld = IPAddress.Parse(pPanel.IPOld.ToString());
            findTargetPanel.Status = pPanel.Status;
            isFindUDPDevice = true;
            
            this.Dispose();
        }
        #endregion

        #region　UDP包处理
        
        /// <summary>
        /// Marks each entry Done before converting it, so no entry is turned into a panel twice.
        /// Every converted entry adds a 100 ms pause to the tick.
        /// </summary>
        private void checkMac()
        {
            for (int i = 0; i < UDPSourceDataList.Count; i++)
            {
                if (!UDPSourceDataList[i].Done)
                {
                    UDPSourceDataList[i].Done = true;
                    
                    AddPanelFromSourceData(UDPSourceDataList[i].Data);
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Byte layout used here: bytes 0–5 are the MAC, stored as 12 uppercase hex digits; the
        /// last four bytes are the IPv4 address. Bytes 12 (low) and 13 (high) give the address, so
        /// 0x05 and 0x01 give 261. Bytes 7 (high) and 8 (low) give the status. A packet too short
        /// for these indexes throws and is dropped by the catch.
        /// </summary>
        private void AddPanelFromSourceData(byte[] pData)
        {
            try 
            {
                byte[] mac = new byte[] { pData[0], pData[1], pData[2], pData[3], pData[4], pData[5] };
                LedPanel lp = new LedPanel();
                lp.LedModel = LedModel.UDP口;
                lp.IPNew = new IPAddress(new byte[] { pData[pData.Length - 4], pData[pData.Length - 3], pData[pData.Length - 2], pData[pData.Length - 1] });
                lp.IPOld= new IPAddress(new byte[] { pData[pData.Length - 4], pData[pData.Length - 3], pData[pData.Length - 2], pData[pData.Length - 1] });
                string macStr = mac[0].ToString("X2") + mac[1].ToString("X2") + mac[2].ToString("X2") + mac[3].ToString("X2") + mac[4].ToString("X2") + mac[5].ToString("X2");
                lp.MacOld = macStr;
                lp.MacNew = macStr;
                lp.PortType = LedPortType.Ethernet;

                int address = 0;
                address=pData[13]<<8;
                address+=pData[12];

                int Status=0;
                Status=pData[7]<<8;
                Status+=pData[8];

                lp.Address = address;
                lp.Status = Status;
                 
                    AddToLPList(lp);
               
            }
            catch
            { 
                
            }
        }        

        /// <summary>
        /// Joins the two arrays in order, so [1,2] and [3] give [1,2,3].
        /// </summary>
        private static byte[] CombinData(byte[] pMain, byte[] pIPData)
        {
            byte[] res = new byte[pMain.Length + pIPData.Length];
            pMain.CopyTo(res, 0);
            pIPData.CopyTo(res, pMain.Length);
            return res;
        }

        /// <summary>
        /// Uses the same type formula as FindComdByPortName on bytes 12 and 13, so the type is 0 or
        /// 1.
        /// </summary>
        private byte[] GetReadVersionDataBySourceData(byte[] pData)
        {
            int type = (pData[12] + pData[13]) >> 8;
            return LedCommunication.LedProtocol.GetParamData(type);
        }

        /// <summary>
        /// Formats bytes 0–5 as 12 uppercase hex digits. Input shorter than six bytes yields all
        /// F's.
        /// </summary>
        private string GetMacBySourceData(byte[] pData)
        {
            if (pData.Length < 6)
                return "FFFFFFFFFFFF";
            string res = "";
            for (int i = 0; i < 6; i++)
            {
                res += pData[i].ToString("X2");
            }
            return res;
        }

        /// <summary>
        /// Does nothing until FindUDP has created udpFinder. Replies longer than 50 bytes go to
        /// AddDeviceData, others to AddSource; null entries are discarded.
        /// </summary>
        private void checkUDPData()
        { 
            if (udpFinder == null)
                return;
            while(udpFinder.ReciveDataList.Count>0)
            {
                byte[] data = udpFinder.ReciveDataList[0];
                udpFinder.ReciveDataList.RemoveAt(0);
                if (data != null)
                {
                    if (data.Length > 50)
                    {
                        AddDeviceData(data);
                    }
                    else
                    {
                        AddSource(data);
                    }
                }
            }
        }

        /// <summary>
        /// Skips replies whose MAC is all 0xFF or all zero. A reported IP equal to one of this
        /// host's addresses is rewritten in pData itself as 255.255.255.255. The MAC is passed to
        /// SetMacDone so checkMac does not add a second panel for the same card.
        /// </summary>
        private void AddDeviceData(byte[] pData)
        { 

            if ((pData[0] == 255 && pData[1] == 255 && pData[2] == 255 && pData[3] == 255 && pData[4] == 255 && pData[5] == 255))
            {
                return;
            }
            if ((pData[0] == 0 && pData[1] == 0 && pData[2] == 0 && pData[3] == 0 && pData[4] == 0 && pData[5] == 0))
            {
                return; 
            }
            byte[] ipOld = new byte[] { pData[pData.Length - 4], pData[pData.Length - 3], pData[pData.Length - 2], pData[pData.Length - 1] };
            ipOld = BroadcastIfLocalIP(ipOld);
            
            pData[pData.Length - 4] = ipOld[0]; 
            pData[pData.Length - 3] = ipOld[1];
            pData[pData.Length - 2] = ipOld[2]; 
            pData[pData.Length - 1] = ipOld[3];
            
            // Drops the 10-byte header, so a 60-byte reply leaves 50 bytes taken from index 10 on.
            byte[] noMacData = new byte[pData.Length - 10];
            for (int i = 0; i < noMacData.Length; i++)
            {
                noMacData[i] = pData[i + 10];
            }
            byte[] mac = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                mac[i] = pData[i];
            }
            SetMacDone(mac);
            FindDeviceData fpdd = new FindDeviceData();
            fpdd.PortType = LedPortType.Ethernet;
            fpdd.COM = "COM1";
            fpdd.BuadRate = 38400;
            fpdd.MainData = noMacData;
            // Status here is the sum of bytes 6 and 7, not a shifted value: 0x01 and 0x02 give 3.
            int status=pData[6];
            status+=pData[7];
            fpdd.Status =status;
            ParamList.Add(fpdd);
  

        }

        private byte[] BroadcastIfLocalIP(byte[] pData)
        {
            IPAddress[] list = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress ip in list)
            {
                byte[] ipData = ip.GetAddressBytes();
                if (ipData[0] == pData[0] && ipData[1] == pData[1] && ipData[2] == pData[2] && ipData[3] == pData[3])
                {
                    return new byte[] { 0xff, 0xff, 0xff, 0xff };
                }
                
                
            }
            return pData;
        }        

        /// <summary>
        /// Marks only the first entry with matching first six bytes, which is enough because
        /// AddSource keeps those prefixes unique.
        /// </summary>
        private void SetMacDone(byte[] pByte)
        {
            for (int i = 0; i < UDPSourceDataList.Count; i++)
            {
                if (UDPSourceDataList[i].Data[0] == pByte[0] && UDPSourceDataList[i].Data[1] == pByte[1] && UDPSourceDataList[i].Data[2] == pByte[2] && UDPSourceDataList[i].Data[3] == pByte[3] && UDPSourceDataList[i].Data[4] == pByte[4] && UDPSourceDataList[i].Data[5] == pByte[5])
                {
                    UDPSourceDataList[i].Done = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Skips all-0xFF and all-zero MACs and any MAC already stored, so later packets from a
        /// known card are dropped even if their other bytes differ.
        /// </summary>
        private void AddSource(byte[] pData)
        {
            if ((pData[0] == 255 && pData[1] == 255 && pData[2] == 255 && pData[3] == 255 && pData[4] == 255 && pData[5] == 255))
            {
                return;
            }
            if ((pData[0] == 0 && pData[1] == 0 && pData[2] == 0 && pData[3] == 0 && pData[4] == 0 && pData[5] == 0))
            {
                return;
            }
            for (int i = 0; i < UDPSourceDataList.Count; i++)
            {
                if (UDPSourceDataList[i].Data[0] == pData[0] && UDPSourceDataList[i].Data[1] == pData[1] && UDPSourceDataList[i].Data[2] == pData[2])
                    if (UDPSourceDataList[i].Data[3] == pData[3] && UDPSourceDataList[i].Data[4] == pData[4] && UDPSourceDataList[i].Data[5] == pData[5])
                    {

                        return;
                    }
            }

            UDPSourceDataList.Add(new UDPSourceData(pData));
        }
        #endregion

        #region　LedData
        /// <summary>
        /// Treats a panel as a duplicate when the port type matches and either the serial PortName
        /// or the Ethernet MacNew matches. Other port types are never treated as duplicates.
        /// </summary>
        private void AddToLPList(LedPanel pPanel)
        {
            for (int i = 0; i < lpList.Count; i++)
            {
                if (pPanel.PortType == lpList[i].PortType)
                {
                    if (pPanel.PortType == LedPortType.Serial)
                    {
                        if (pPanel.PortName == lpList[i].PortName)
                        {
                            return;
                        }
                    }
                    else if (pPanel.PortType == LedPortType.Ethernet)
                    {
                        if (pPanel.MacNew == lpList[i].MacNew)
                        {
                            return;
                        }
                    }
                }
            }

            lpList.Add(pPanel);
            AddPanelToGrid(pPanel);
           
        }
        #endregion

        #region 窗体方法
        /// <summary>
        /// Starting the search before clearing rows is harmless, because timer ticks are handled on
        /// this UI thread only after Load returns. Only the checkbox column 0 stays editable.
        /// </summary>
        private void formFindDevice_Load(object sender, EventArgs e)
        {
            this.Icon = Resources.Icon1;
            button_Action_Click(null, null);



            dataGridView1.Rows.Clear();
            dataGridView1.Columns[1].ReadOnly = true;
            dataGridView1.Columns[2].ReadOnly = true;
            dataGridView1.Columns[3].ReadOnly = true;
            dataGridView1.Columns[4].ReadOnly = true;
            dataGridView1.Columns[5].ReadOnly = true;
            dataGridView1.Columns[6].ReadOnly = true;
            dataGridView1.Columns[7].ReadOnly = true;
            dataGridView1.Columns[8].ReadOnly = true;
            dataGridView1.Columns[9].ReadOnly = true;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.AllowUserToResizeColumns = false;
            this.button_Load.Text = "OK";
        }

        /// <summary>
        /// Fills only the checkbox, address, IP and formatted MAC cells. If MacAddSpliter throws,
        /// the row is not added.
        /// </summary>
        public void AddPanelToGrid(LedPanel lp)
        {
            try
            {
                DataGridViewRow sdg = new DataGridViewRow();
                sdg.CreateCells(dataGridView1);
                sdg.Cells[0].Value = false;
                sdg.Cells[1].Value = lp.Address;
                sdg.Cells[8].Value = lp.IPNew;
                
                    sdg.Cells[9].Value = MacAddSpliter(lp.MacNew);                    
                
                dataGridView1.Rows.Add(sdg);

            
            }
            catch {

            }
        }

        /// <summary>
        /// This button becomes visible only after dataGridView1_MouseUp has seen a current row, and
        /// it reads lpList at that row's index.
        /// </summary>
        private void button_Load_Click(object sender, EventArgs e)
        {
            int CurIndex = dataGridView1.CurrentRow.Index;

            UpdatePanelInfo(lpList[CurIndex]);
            this.Dispose();
        }

        /// <summary>
        /// Panels count as equal when Width, Height and ColorListIndex all match; every other field
        /// is ignored.
        /// </summary>
        private static bool ComparePanel(LedPanel pOldPanel, LedPanel pNewPanel)
        { 
            if (pOldPanel.Width != pNewPanel.Width)
            {
                return false;
            }
            if (pOldPanel.Height != pNewPanel.Height)
            {
                return false;
            }
            if (pOldPanel.ColorListIndex != pNewPanel.ColorListIndex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Aborts each recorded thread in its own try. Closing udpFinder is guarded as well,
        /// including the case where it was never created.
        /// </summary>
        private void formFindDevice_FormClosing(object sender, FormClosingEventArgs e)
        {

            IsFinding = false;
            LedCommUDP.cancelSend = true;

            foreach (Thread t in threadList)
            {
                try
                {
                    t.Abort();
                }
                catch { }
            }

            try
            {
                udpFinder.Close();
            }catch{}
        }

        /// <summary>
        /// Makes the checkbox column act as a single choice: only the current row is checked, and
        /// the OK button is revealed.
        /// </summary>
        private void dataGridView1_MouseUp(object sender, MouseEventArgs e)
        {
            if (dataGridView1.CurrentRow == null)
                return;
            int CurIndex = dataGridView1.CurrentRow.Index;
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                if (i != CurIndex)
                {
                    dataGridView1.Rows[i].Cells[0].Value = false;
                }
                else
                {
                    this.button_Load.Visible = true;
                    dataGridView1.Rows[i].Cells[0].Value = true;
                }
            }

        }
        #endregion

        /// <summary>
        /// timer1 was created with this container, so disposing components also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. timer1 gets no Interval here. Both buttons start hidden, and grid
        /// columns 2 to 7 are hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.FindProgressBar = new System.Windows.Forms.ProgressBar();
            this.button_Action = new System.Windows.Forms.Button();
            this.button_Load = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.SelectAllLed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LedType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxArea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OEType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScanType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PortType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IpAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MAC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(5, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(667, 14);
            this.label1.TabIndex = 9;
            this.label1.Text = "整个寻机过程将持续一分钟的时间，如果下列表中已经出现要找的设备，请单击“停止”结束寻机。";
            // 
            // FindProgressBar
            // 
            this.FindProgressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.FindProgressBar.Location = new System.Drawing.Point(8, 2);
            this.FindProgressBar.Maximum = 600;
            this.FindProgressBar.Name = "FindProgressBar";
            this.FindProgressBar.Size = new System.Drawing.Size(685, 23);
            this.FindProgressBar.TabIndex = 8;
            // 
            // button_Action
            // 
            this.button_Action.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Action.Location = new System.Drawing.Point(609, 325);
            this.button_Action.Name = "button_Action";
            this.button_Action.Size = new System.Drawing.Size(75, 23);
            this.button_Action.TabIndex = 11;
            this.button_Action.Text = "开始";
            this.button_Action.UseVisualStyleBackColor = true;
            this.button_Action.Visible = false;
            this.button_Action.Click += new System.EventHandler(this.button_Action_Click);
            // 
            // button_Load
            // 
            this.button_Load.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Load.Location = new System.Drawing.Point(468, 325);
            this.button_Load.Name = "button_Load";
            this.button_Load.Size = new System.Drawing.Size(75, 23);
            this.button_Load.TabIndex = 12;
            this.button_Load.Text = "OK";
            this.button_Load.UseVisualStyleBackColor = true;
            this.button_Load.Visible = false;
            this.button_Load.Click += new System.EventHandler(this.button_Load_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(31, 321);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "0";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SelectAllLed,
            this.Number,
            this.LedType,
            this.MaxArea,
            this.OEType,
            this.DataType,
            this.ScanType,
            this.PortType,
            this.IpAddress,
            this.MAC});
            this.dataGridView1.Location = new System.Drawing.Point(8, 45);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(693, 257);
            this.dataGridView1.TabIndex = 14;
            this.dataGridView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseUp);
            // 
            // SelectAllLed
            // 
            this.SelectAllLed.HeaderText = "全选";
            this.SelectAllLed.Name = "SelectAllLed";
            this.SelectAllLed.Width = 40;
            // 
            // Number
            // 
            this.Number.HeaderText = "编号";
            this.Number.Name = "Number";
            this.Number.Width = 60;
            // 
            // LedType
            // 
            this.LedType.HeaderText = "型号";
            this.LedType.Name = "LedType";
            this.LedType.Visible = false;
            this.LedType.Width = 60;
            // 
            // MaxArea
            // 
            this.MaxArea.HeaderText = "面积";
            this.MaxArea.Name = "MaxArea";
            this.MaxArea.Visible = false;
            this.MaxArea.Width = 80;
            // 
            // OEType
            // 
            this.OEType.HeaderText = "OE";
            this.OEType.Name = "OEType";
            this.OEType.Visible = false;
            this.OEType.Width = 30;
            // 
            // DataType
            // 
            this.DataType.HeaderText = "数据";
            this.DataType.Name = "DataType";
            this.DataType.Visible = false;
            this.DataType.Width = 40;
            // 
            // ScanType
            // 
            this.ScanType.HeaderText = "扫描";
            this.ScanType.Name = "ScanType";
            this.ScanType.Visible = false;
            this.ScanType.Width = 60;
            // 
            // PortType
            // 
            this.PortType.HeaderText = "接口";
            this.PortType.Name = "PortType";
            this.PortType.Visible = false;
            this.PortType.Width = 80;
            // 
            // IpAddress
            // 
            this.IpAddress.HeaderText = "IP";
            this.IpAddress.Name = "IpAddress";
            this.IpAddress.Width = 200;
            // 
            // MAC
            // 
            this.MAC.HeaderText = "Mac";
            this.MAC.Name = "MAC";
            this.MAC.Width = 300;
            // 
            // formFindDeviceUDP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.ClientSize = new System.Drawing.Size(713, 360);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button_Load);
            this.Controls.Add(this.button_Action);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.FindProgressBar);
            this.Name = "formFindDeviceUDP";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "寻找网络卡";
            this.Load += new System.EventHandler(this.formFindDevice_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formFindDevice_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
