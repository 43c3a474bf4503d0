/*
 * Runs request/response exchanges over serial ports: each frame is written, then the reply is
 * polled for and checked before the next frame goes out. SerialportFun takes a SerialPortData with
 * parallel SendList and WaitList and starts a SendBytesList worker thread that reopens the port
 * for every frame. The calling thread waits while the worker ORs PortStateType flags into the
 * shared SendStateInfo, whose event reports progress. CommFun does the same for a CommDataInfo,
 * using a caller-supplied reply check, a retry count and a timeout, and reports through
 * CommDataState flags. In both enums a composite member (Interrupt, End) marks a finished run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.IO.Ports;

namespace SerialportFunction
{
    #region 串口功能类
    /// <summary>
    /// Holds one batch. SendList[k] is the frame sent and WaitList[k] is how many 10 ms polls to
    /// wait for its reply. Both lists are consumed from index 0 together, and checked replies are
    /// appended to ReceiveList.
    /// </summary>
    public class SerialPortData
    {
        public IList<byte[]> SendList;
        public IList<byte[]> ReceiveList;
        public IList<int> WaitList;
        public int WaitTime;
        public SerialPortData()
        {
            WaitTime = 21;
        }
    }
    /// <summary>
    /// Progress record shared between the sending worker, which writes it, and the waiting thread,
    /// which reads it. State holds PortStateType flags that are ORed in as the send advances.
    /// </summary>
    public class SendStateInfo
    {
        public PortStateType State;
        public string Message;

        public event SendStateChangeDelegate SendStarChange;
        /// <summary>
        /// Raises SendStarChange with empty EventArgs. The FrameCnt and FramePercent setters call
        /// it, so handlers run on the thread that sets them; for FrameCnt that is the SendBytesList
        /// worker.
        /// </summary>
        public void SendStarChangeEvent()
        {
             if (SendStarChange != null) 
                 SendStarChange(this, new EventArgs());
        }
        public bool End
        {
            get
            {
                return (State & PortStateType.End) == PortStateType.End;
            }
        }
        private volatile int frameSum;
        public int FrameSum
        {
            get { return frameSum; }
            set { frameSum = value; }
        }
        public volatile int frameCnt;
        public int FrameCnt
        {
            get { return frameCnt; }
            set { frameCnt = value; 
                // Adds one to the count before dividing: with FrameSum 4, setting FrameCnt to 1
                // gives (1+1)*100/4 = 50. While FrameSum is 0 the old percent is kept.
                if(frameSum>0) framePercent = (frameCnt+1)*100/frameSum;
                SendStarChangeEvent();
            }
        }
        public volatile int framePercent;
        public int FramePercent
        {
            // Capped because the setter formula can pass 100: FrameCnt 4 of FrameSum 4 gives 125,
            // which is reported as 100.
            get {return (framePercent > 100 ? 100 : framePercent);}
            set { framePercent = value; SendStarChangeEvent(); }
        }
        /// <summary>
        /// Counts consecutive bad or missing replies and is reset after each good reply. Once it
        /// exceeds FrameErrorMax the send stops, so with the default of 0 the first failure stops
        /// it.
        /// </summary>
        public int FrameErrorCnt;
        public int FrameErrorMax;
        public SendStateInfo(PortStateType x, string y)
        {
            State = x;
            Message = y;
            frameSum = 0;
            frameCnt = 0;
            framePercent = 0;
            FrameErrorMax = 0;
            FrameErrorCnt = 0;
        }
        public SendStateInfo()
        {
            State = PortStateType.None;
            Message = "";
            frameSum = 0;
            frameCnt = 0;
            framePercent = 0;
            FrameErrorMax = 0;
            FrameErrorCnt = 0;
        }
    }
    /// <summary>
    /// Sends a SerialPortData batch on one configured port. ComParam holds the settings used for
    /// sending; the port* fields hold those of the last CheckPort call.
    /// </summary>
    public class SerialportFun
    {
        public struct SerialportParam
        {
            public string name;
            public int baud;
            public Parity parity;
            public PortVerifyType verify;
        }
        public int checkportcnt;
        public int portbaudrate;
        public string portname;
        public Parity portparity;
        
        public PortVerifyType portverify = PortVerifyType.None;
        public SendStateInfo SendState = new SendStateInfo(PortStateType.Nonentity, "");
        public SerialportParam ComParam = new SerialportParam();
        private bool SendDataThreadFlag = false;
        private bool sendsSingleEnd;
        /// <summary>
        /// Only stores the settings and creates an empty SerialData; no port is opened here.
        /// </summary>
        public SerialportFun(string name, int baudrate, Parity parity, PortVerifyType ver)
        {
            ComParam.baud = baudrate;
            ComParam.name = name;
            ComParam.parity = parity;
            ComParam.verify = ver;
            SendState.frameCnt = 0;
            SerialData = new SerialPortData();
        }
        /// <summary>
        /// 检查串口的可用性
        /// </summary>
        /// <param name="name"></param>
        /// <param name="baudrate"></param>
        /// <param name="parity"></param>
        public void CheckPort(string name, int baudrate, Parity parity, PortVerifyType ver)
        {
            // Probes the port by opening and closing a throwaway instance. On success, State is
            // assigned Usable, which replaces any flags from an earlier run such as End or Error.
            portbaudrate = baudrate;
            portname = name;
            portparity = parity;
            portverify = ver;
            SerialPort testport = new SerialPort(portname, portbaudrate, portparity);
            try
            {
                testport.Open();
                testport.Close();
                SendState.State = PortStateType.Usable;
                SendState.Message = "OK";
            }
            catch (Exception e)
            {
                // A failed open is classed by whether the name is listed at all: a missing name
                // gives Nonentity, a listed one gives Error. The exception text is kept in
                // Message.
                if (Array.IndexOf<string>(SerialPort.GetPortNames(), portname) == -1) SendState.State = PortStateType.Nonentity;
                else SendState.State = PortStateType.Error;
                SendState.Message = e.Message;
            }
            testport.Dispose();
        }
        public SerialPortData SerialData;
        private int SendProgress;

        /// <summary>
        /// Blocks until the batch ends. sd is cast to SerialPortData, so it must be that type. The
        /// port is re-probed first, and if it is not Usable only End is added.
        /// </summary>
        public void SendData(object sd)
        {
            CheckPort(ComParam.name, ComParam.baud, ComParam.parity, ComParam.verify);
            int cnt;

            if ((SendState.State & PortStateType.Usable) != PortStateType.Usable) 
                SendState.State |= PortStateType.End;
            else
            {
                SendState.FrameSum = ((SerialPortData)sd).SendList.Count;
                // The lists are shared by reference, so the worker's RemoveAt calls shrink the
                // caller's SendList and WaitList, and replies land in the caller's ReceiveList.
                SerialData.SendList = ((SerialPortData)sd).SendList;
                SerialData.WaitList = ((SerialPortData)sd).WaitList;
                SerialData.ReceiveList = ((SerialPortData)sd).ReceiveList;
                new Thread(new ThreadStart(SendBytesList)).Start();
                // Polls every 10 ms. While Going is set the counter restarts at 0, so the
                // 1100-step limit (about 11 s) applies only to a stretch without Going. An
                // Interrupt flag from the worker ends the wait.
                for (cnt = 1; cnt < 1100; cnt++)    // 等待发送结束
                {
                    Thread.Sleep(10);
                    if ((SendState.State & PortStateType.Interrupt) != 0){
                        break;}
                     else if ((SendState.State & PortStateType.Going) == PortStateType.Going) cnt = 0;
                }
                // Both branches finish by adding End, so SendState.End becomes true whether the
                // batch succeeded, failed or the wait ran out.
                SendState.State |= PortStateType.End;
            }
        }

        /// <summary>
        /// Follows the same sequence as SendData with frames from bytelist. Its object parameter
        /// fits a parameterized thread start routine.
        /// </summary>
        public void SendDataThread(object sd)
        {
            IList<byte[]> bytelist = ((SerialPortData)sd).SendList;
            
            CheckPort(ComParam.name, ComParam.baud, ComParam.parity, ComParam.verify);
            if ((SendState.State & PortStateType.Usable) != PortStateType.Usable) SendState.State |= PortStateType.End;
            else
            {
                SendState.FrameSum = bytelist.Count;
                SerialData.SendList = bytelist;
                SerialData.WaitList = ((SerialPortData)sd).WaitList;
                SerialData.ReceiveList = ((SerialPortData)sd).ReceiveList;
                new Thread(new ThreadStart(SendBytesList)).Start();
                for (int cnt = 1; cnt < 1100; cnt++)    // 等待发送结束
                {
                    Thread.Sleep(10);
                    if ((SendState.State & PortStateType.Interrupt) != 0)
                        break;
                    else if ((SendState.State & PortStateType.Going) == PortStateType.Going) cnt = 0;
                }
                SendState.State |= PortStateType.End;
            }
        }
        /// <summary>
        /// Each pass opens a fresh port, writes SendList[0], polls up to WaitList[0] times at 10 ms
        /// for a reply and closes the port. An acknowledged frame is then dropped; otherwise it
        /// stays in place to be resent.
        /// </summary>
        private void SendBytesList()
        {
            while (SerialData.SendList.Count > 0 && (SendState.State & PortStateType.Interrupt) == 0)
            {
                SerialPort port = new SerialPort(ComParam.name, ComParam.baud, ComParam.parity);
                bool readNext = false;
                try
                {
                    port.WriteBufferSize = 10000;
                    port.ReadBufferSize = 5120;
                    port.Open();
                    byte[] bytesWrite = SerialData.SendList[0];
                    port.Write(bytesWrite, 0, bytesWrite.Length);
                    // Going keeps resetting the waiting thread's timeout counter in SendData.
                    SendState.State |= PortStateType.Going;

                    int WaitTime = SerialData.WaitList[0];
                    // 读数据
                    ArrayList list = new ArrayList();
                    int sumLength = 0;
                    bool isInterrupt = false;
                    // The post-decrement leaves WaitTime at -1 only when every poll ran out. For
                    // example, WaitList[0] = 3 gives three polls (about 30 ms) and then -1, while
                    // a break leaves it at 0 or more.
                    while (WaitTime-- > 0)
                    {
                        Thread.Sleep(10);
                        int count = port.BytesToRead;
                        if (count > 0)
                        {
                            SendState.State |= PortStateType.Going;
                            byte[] bytesRead = new byte[count];
                            port.Read(bytesRead, 0, count);
                            for (int i = 0; i < count; i++)
                                list.Add(bytesRead[i]);
                            // When the first buffered byte is not 0x75, the whole buffer is thrown
                            // away, not just the leading byte.
                            if ((byte)list[0] != 0x75) // 帧头判断
                                list.Clear();
                            if (list.Count > 4)        // 获取帧长度
                            {
                                // Bytes 3 and 4 form a little-endian length to which 7 is added:
                                // list[3] = 0x10 and list[4] = 0x00 give 16 + 7 = 23 bytes.
                                sumLength = (byte)list[4];
                                sumLength = (sumLength << 8) + (byte)list[3] + 7;
                            }
                        }
                        // Once the buffer reaches the expected length, its first sumLength bytes
                        // are checked; extra trailing bytes are left out.
                        if (sumLength > 0 && list.Count >= sumLength)
                        {
                            byte[] bytesRe = new byte[sumLength];
                            list.CopyTo(0, bytesRe, 0, sumLength);
                            if (DataVerify(ComParam.verify, bytesRe) && bytesRe[0] == 0x75) // 校验数据正确
                            {
                                SerialData.ReceiveList.Add(bytesRe);
                                readNext = true;
                                SendState.FrameErrorCnt = 0;
                                break;
                            }
                            else if(++SendState.FrameErrorCnt > SendState.FrameErrorMax)
                            {
                                isInterrupt = true;
                            }
                            break;
                        }
                    }// while (WaitTime-- > 0) // 读取数据的延时处理过程
                    port.Close();
                    port.Dispose();
                    if(isInterrupt) SendState.State |= PortStateType.Error;
                    // A reply timeout counts against the same FrameErrorCnt as a failed check.
                    if (WaitTime < 0) // 出错重发次数处理
                    {
                        if (++SendState.FrameErrorCnt > SendState.FrameErrorMax)
                            SendState.State |= PortStateType.Timeout;
                    }
                    if (readNext ==true)
                    {
                        // The send and wait entries are removed together to keep the lists
                        // aligned. FrameCnt++ goes through the setter, which updates the
                        // percentage and raises the event.
                        SerialData.SendList.RemoveAt(0);
                        SerialData.WaitList.RemoveAt(0);
                        SendState.FrameCnt++;
                    }
                }
                catch (Exception err)
                {
                    // Assignment drops Going and every other flag. Clearing SendList makes the
                    // check below return without adding Succeed.
                    SendState.State = PortStateType.Error;
                    SendState.Message = err.Message;
                    SerialData.SendList.Clear();
                    if (port.IsOpen) port.Close();
                    port.Dispose();
                }
                try
                {
                    // Exits once all frames are acknowledged (Succeed, unless an Error cleared the
                    // list) or any Interrupt flag (Error, Timeout, Succeed, End, Nonentity) is set.
                    // Otherwise the next frame is sent on a freshly opened port.
                    if (SerialData.SendList.Count == 0 || (SendState.State & PortStateType.Interrupt) != 0)
                    {
                        if (SerialData.SendList.Count == 0 && (SendState.State & PortStateType.Error) == 0)
                            SendState.State |= PortStateType.Succeed;
                        return;
                    }
                }
                catch { }
            }
            // Reached when the loop condition fails without the check above returning. For
            // example, with an empty SendList at the start, State is just Usable from CheckPort,
            // so Error is added.
            if ((SendState.State & PortStateType.Interrupt) == 0)
                    SendState.State |= PortStateType.Error;
        }
       
        /// <summary>
        /// Returns true only for non-empty input that passes the selected check; a type not listed
        /// in the switch returns false.
        /// </summary>
        private bool DataVerify(PortVerifyType typ, byte[] bytes)
        {
            bool right = false;
            if (bytes.Length == 0 || bytes == null) return right;
            switch (typ)
            {
                // With None verification any reply is accepted.
                case PortVerifyType.None: right = true;
                    break;
                case PortVerifyType.Mode1_01:
                    // Sums every byte except the last two and compares the low 8 bits with the
                    // second-to-last byte. For example, 75 01 02 00 00 78 00 sums to
                    // 0x75+0x01+0x02 = 0x78, which matches bytes[5]. The last byte is not checked.
                    if (bytes.Length < 7) return right;
                    int vali = 0;
                    for (int i = 0; i < bytes.Length - 2; i++)
                        vali += bytes[i];
                    if ((vali & 0xFF) == bytes[bytes.Length - 2]) right = true;
                    break;
                default: break;
            }
            return right;
        }
        #endregion
    }
    #region 以太网、USB、串口通用功能类

    public enum CommPortType : byte
    {
        None, COM, USB, Ethernet
    }
    /// <summary>
    /// Probe results written by CheckCOM; they are only ever ORed in, and Run resets them to None.
    /// </summary>
    [Flags]
    public enum CommPortState : byte
    {
        None = 0x00,
        Usable = 0x02,
        Exist = 0x08,
        Error = 0x10,
    }
    public delegate void SendStateChangeDelegate(object sender, EventArgs e);
    /// <summary>
    /// Receives the reply bytes accumulated so far and the frame that was written. Returning true
    /// accepts the reply and moves on to the next frame.
    /// </summary>
    public delegate bool ReceiveCheck(byte[] readlist, byte[] writelist);
    /// <summary>
    /// When Type is COM, Port must hold a SerialPort, because COM and CheckCOM cast it.
    /// </summary>
    public class CommPortInfo
    {
        public string Name;
        public CommPortType Type;
        public object Port;
        public CommPortState State;
    }
    /// <summary>
    /// Work order for CommFun. Frames in WriteList are sent in order and accepted replies go to
    /// ReadList. RetrySum limits resends per frame, and OverTime is the reply budget per frame in
    /// milliseconds of sleep.
    /// </summary>
    public class CommDataInfo
    {
        public ReceiveCheck RecCheck;
        public int SentNum
        {
            get { return sentNum; }
            set { sentNum = value; }
        }
        public int AcceptedNum
        {
            get { return ReadList.Count; }
        }
        public int WriteLength
        {
            get
            {
                return WriteList.Count;
            }
        }
        /// <summary>
        /// For example, SentNum 3 of 4 frames gives 75. SentNum is set as soon as a frame is
        /// written, so this reads 100 while the last reply is still pending.
        /// </summary>
        public int FramePercent
        {
            get
            {
                if (WriteLength > 0)
                    return sentNum * 100 / WriteLength;
                else return 0;
            }
        }
        public CommPortInfo PortInfo;
        public CommDataState CommState;
        public int RetrySum;
        public int OverTime;
        private int sentNum;
        public IList<byte[]> WriteList;
        public IList<byte[]> ReadList;
        public CommDataInfo(IList<byte[]> writelist,
            IList<byte[]> readlist,
            CommPortInfo commport,
            ReceiveCheck receiveCheck)
        {
            WriteList = writelist;
            ReadList = readlist;
            sentNum = 0;
            PortInfo = commport;
            RecCheck = receiveCheck;
            RetrySum = 0;
            OverTime = 10000;
        }
    }
    /// <summary>
    /// Runs one CommDataInfo on a new thread. The caller watches CommData.CommState and can OR in
    /// Stop to end the loops.
    /// </summary>
    public class CommFun
    {
        public CommDataInfo CommData;
        public CommFun(CommDataInfo commdata)
        {
            CommData = commdata;
        }
        /// <summary>
        /// Returns as soon as the thread starts. A Type of None starts nothing and leaves both
        /// states at None.
        /// </summary>
        public void Run() // 启动执行线程
        {
            Thread RunThread;
            CommData.CommState = CommDataState.None; // a new run starts without the last run's flags
            CommData.PortInfo.State = CommPortState.None;
            switch (CommData.PortInfo.Type)
            {
                case CommPortType.COM:
                    RunThread = new Thread(new ThreadStart(COM));
                    RunThread.Start();
                    break;
                case CommPortType.Ethernet:
                    RunThread = new Thread(new ThreadStart(Ethernet));
                    RunThread.Start();
                    break;
                case CommPortType.USB:
                    RunThread = new Thread(new ThreadStart(USB));
                    RunThread.Start();
                    break;
                default:
                    break;
            }
        }

        private void COM()
        {

            try
            {
                int overtime = CommData.OverTime;// 参数获取
                // CheckCOM opens and closes the port itself; if it sets Error, the run ends with
                // CommState Error before anything is sent.
                CheckCOM((SerialPort)CommData.PortInfo.Port);
                if ((CommData.PortInfo.State & CommPortState.Error) != 0)
                {
                    CommData.CommState = CommDataState.Error;
                    return;
                }

                SerialPort sp = (SerialPort)CommData.PortInfo.Port; // 执行实体COM口
                sp.Open();
                int retry = 0;
                int i = 0;
                while (i < CommData.WriteLength)// 写入缓冲一帧
                {
                    int sleepCount = 0;
                    // The poll step grows with frame length up to 10 ms: a 25-byte frame gives
                    // (25+10)/10 = 3 ms, and a 200-byte frame gives 21, cut to 10. Because
                    // sleepCount adds each step, overtime is a total of sleep milliseconds.
                    int sleepTime = (CommData.WriteList[i].Length + 10) / 10;
                    if (sleepTime > 10) sleepTime = 10;
                    byte[] buffer = new byte[0];
                    sp.Write(CommData.WriteList[i], 0, CommData.WriteList[i].Length);
                    CommData.SentNum = i + 1;
                    
                    CommData.CommState |= CommDataState.Going;
                    while (sleepCount < overtime)
                    {
                        int n = sp.BytesToRead;
                        if (n > 0)
                        {
                            byte[] readbuffer = new byte[n];
                            sp.Read(readbuffer, 0, n);
                            // Each read is appended to buffer, so RecCheck always sees everything
                            // received for this frame. The whole accumulated buffer is what gets
                            // stored in ReadList.
                            byte[] buffer1 = new byte[n + buffer.Length];
                            buffer.CopyTo(buffer1, 0);
                            readbuffer.CopyTo(buffer1, buffer.Length);
                            buffer = buffer1;
                            bool right = CommData.RecCheck(buffer, CommData.WriteList[i]);
                            if (right == true){
                                CommData.ReadList.Add(buffer); // 校验接收正确则添加到列表
                                retry = 0;
                                // The timeout goes back to OverTime after each good reply.
                                overtime = CommData.OverTime;
                                break;
                            }
                        }
                        // Stop, or any other End flag set from outside, ends the polling here and
                        // then the frame loop below.
                        if ((CommData.CommState & CommDataState.End) != 0) break;
                        sleepCount += sleepTime;
                        Thread.Sleep(sleepTime);
                    }
                    if ((CommData.CommState & CommDataState.End) != 0) break;
                    // On timeout i is not advanced, so the same frame is written again. With
                    // RetrySum 2 a frame is sent up to three times before NoReturn is set.
                    if (sleepCount >= overtime)
                    {
                        if (retry < CommData.RetrySum) retry++;
                        else
                        {
                            CommData.CommState |= CommDataState.NoReturn;
                            break;
                        }
                    }
                    else i++;
                }
                sp.Close();
                // Finish is added after a NoReturn break too, so NoReturn is reported together
                // with Finish.
                CommData.CommState |= CommDataState.Finish;

            }
            catch
            {
                // Error is ORed onto whatever flags the run had already set.
                CommData.CommState |= CommDataState.Error;
                if (((SerialPort)CommData.PortInfo.Port).IsOpen) ((SerialPort)CommData.PortInfo.Port).Close();
                // Called again so that PortInfo.State reflects the port's condition after the
                // failure. State flags are only added during a run; Run clears them.
                CheckCOM((SerialPort)CommData.PortInfo.Port);
            }
        }
        private void Ethernet()
        {
        }
        private void USB()
        {
        }
        /// <summary>
        /// Exist depends only on the name being listed, Usable on a successful open and close, and
        /// Error on any exception.
        /// </summary>
        public void CheckCOM(SerialPort sp)
        {
            try
            {
                if (Array.IndexOf<string>(SerialPort.GetPortNames(), sp.PortName) >= 0) CommData.PortInfo.State |= CommPortState.Exist;
                sp.Open();
                sp.Close();
                CommData.PortInfo.State |= CommPortState.Usable;
            }
            catch (Exception)
            {
                CommData.PortInfo.State |= CommPortState.Error;
            }
        }
    }

    /// <summary>
    /// End groups the flags that make COM leave its polling and frame loops.
    /// </summary>
    [Flags]
    public enum CommDataState : byte
    {
        None = 0x00,
        Error = 0x01,
        NoReturn = 0x02,
        Finish = 0x08,
        Timeout = 0x10,
        Going = 0x20,
        Stop = 0x40,
        End = Error | Finish | Timeout | Stop,
    }
    #endregion

    public enum PortVerifyType : byte
    {
        None, Mode1_01,
    }
    /// <summary>
    /// Interrupt groups every flag that ends the SendBytesList loop and the wait in SendData.
    /// </summary>
    [Flags]
    // 串口发送状态
    public enum PortStateType : byte
    {
        None = 0x00,
        Nonentity = 0x01,  //= 0x01串口是否存在
        Usable = 0x02,    //= 0x02串口是否可用
        Exist = 0x04,
        Error = 0x08,
        Timeout = 0x10,
        Succeed = 0x20,
        Going = 0x40,
        End = 0x80,
        Interrupt = Nonentity | Error | Timeout | Succeed | End,
    }
}
