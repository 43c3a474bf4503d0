using System.Collections.Generic;
using System.Threading;

namespace LedCommunication
{
    /// <summary>
    /// 通讯基类: sends request frames to one card and keeps its replies.
    /// </summary>
    public abstract class CommBase
    {
        public byte[] SendData;
        public IList<byte[]> SendDataList;
        public IList<byte[]> ReciveDataList = new List<byte[]>();
        /// <summary>
        /// The command that Send waits for in the reply
        /// </summary>
        public LedCmdType ExpectCmd;

        public byte[] sendData
        {
            get { return SendData; }
            set { SendData = value; }
        }

        public IList<byte[]> reciveDataList
        {
            get { return ReciveDataList; }
        }

        /// <summary>
        /// Sends SendData and waits for the reply that carries ExpectCmd; true when it came and was
        /// added to ReciveDataList.
        /// </summary>
        public abstract bool Send();

        /// <summary>
        /// Sends SendDataList in the background, each frame waiting for the reply to its own command;
        /// the replies land in ReciveDataList.
        /// </summary>
        public void SendByList()
        {
            new Thread(() =>
            {
                foreach (byte[] d in SendDataList)
                {
                    SendData = d;
                    ExpectCmd = (LedCmdType)d[2];
                    Send();
                }
            }) { IsBackground = true }.Start();
        }

        public virtual void Close()
        {
        }
    }
}
