/*
 * Tests SerialportFun and CommFun over two serial lines: Card reaches a line where a card always
 * replies, Mute one where only the Fake thread replies. Frame builds both requests and replies;
 * Fun makes a sender with a verify mode and a FrameErrorMax; Send runs SendDataThread and returns
 * the replies it collected. Run drives CommFun and polls until its End flag is set. Fake must be
 * running before a send starts, since it discards input that arrived before it was ready. Tests
 * check the final state flags, replies, percentages and error counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using SerialportFunction;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SerialportFunction on the stand-in lines that tests/run.sh starts in $SERIAL_DIR (or /tmp):
    /// ttyLED0-ttyCARD0 with stubs/LedCard on ttyCARD0, ttyLED1-ttyCARD1 where only a test answers.
    /// </summary>
    public class SerialportFunctionTests
    {
        /// <summary>
        /// Without SERIAL_DIR the lines are looked for in /tmp.
        /// </summary>
        static readonly string Dir = Environment.GetEnvironmentVariable("SERIAL_DIR") ?? "/tmp";
        static readonly string Card = Dir + "/ttyLED0", Mute = Dir + "/ttyLED1";
        /// <summary>
        /// Flags every finished send carries; the tests add Succeed, Timeout or Error to them.
        /// </summary>
        const PortStateType Sent = PortStateType.Usable | PortStateType.Going | PortStateType.End;

        // A Mode1_01 frame: 0x75, header (h1, 2), data length, data, 16-bit checksum.
        static byte[] Frame(byte h1, params byte[] data)
        {
            // 5 header bytes, the data and 2 checksum bytes, e.g. Frame(1, 0xAA) is 8 bytes long.
            byte[] f = new byte[data.Length + 7];
            f[0] = 0x75;
            f[1] = h1;
            f[2] = 2;
            // The length is little-endian: 0x102 data bytes give 0x02 here and 0x01 in the next
            // byte.
            f[3] = (byte)data.Length;
            f[4] = (byte)(data.Length >> 8);
            data.CopyTo(f, 5);
            // The sum covers every byte before the checksum, e.g. Frame(2) sums 0x75+2+2 = 0x79,
            // stored as low byte 0x79 and high byte 0.
            int sum = f.Take(f.Length - 2).Sum(b => b);
            f[f.Length - 2] = (byte)sum;
            f[f.Length - 1] = (byte)(sum >> 8);
            return f;
        }

        /// <summary>
        /// The data a reply carries for every accepted request.
        /// </summary>
        static readonly byte[] Ok = { 0x4F, 0x4B };

        static SerialportFun Fun(string port, int errorMax, PortVerifyType verify = PortVerifyType.Mode1_01)
        {
            // 38400 baud with no parity, the same settings Fake and Run use on their ends.
            SerialportFun fun = new SerialportFun(port, 38400, Parity.None, verify);
            fun.SendState.FrameErrorMax = errorMax;
            return fun;
        }

        // SendDataThread with each frame waiting `wait` steps of 10 ms; returns the ReceiveList.
        static List<byte[]> Send(SerialportFun fun, int wait, params byte[][] frames)
        {
            List<byte[]> got = new List<byte[]>();
            // Every frame gets the same wait; the tests read state right after this returns, so
            // the call runs the whole send.
            fun.SendDataThread(new SerialPortData { SendList = frames.ToList(),
                WaitList = frames.Select(f => wait).ToList(), ReceiveList = got });
            return got;
        }

        // Plays the card on ttyCARD1: answer(port, n) after the n-th request; ends 500 ms after the last.
        static Thread Fake(Action<SerialPort, int> answer)
        {
            // Set only once the port is open and emptied, so the caller waits at most 3 s for a
            // ready responder.
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread t = new Thread(() =>
            {
                try
                {
                    using (SerialPort p = new SerialPort(Dir + "/ttyCARD1", 38400))
                    {
                        p.ReadTimeout = 500;
                        p.Open();
                        p.DiscardInBuffer();
                        ready.Set();
                        for (int n = 0; ; n++)
                        {
                            // Blocks for the first byte of a request; 500 ms with none throws a
                            // timeout, which the catch swallows, ending the thread and closing the
                            // port.
                            p.ReadByte();
                            // The pause lets the rest of the request arrive so that it is
                            // discarded before answering, and n counts requests from 0.
                            Thread.Sleep(20);
                            p.DiscardInBuffer();
                            answer(p, n);
                        }
                    }
                }
                catch (Exception) { }
            });
            t.Start();
            ready.WaitOne(3000);
            return t;
        }

        static void Write(SerialPort p, byte[] b)
        {
            p.Write(b, 0, b.Length);
        }

        static CommDataInfo Run(string port, int overTime, params byte[][] frames)
        {
            // The check accepts a reply only when it is longer than 4 bytes, its length equals its
            // little-endian data length plus 7 and its second byte matches the request's, e.g.
            // Frame(1, Ok) is 2+7 = 9 bytes.
            CommDataInfo d = new CommDataInfo(frames.ToList(), new List<byte[]>(),
                new CommPortInfo { Type = CommPortType.COM, Port = new SerialPort(port, 38400) },
                (r, w) => r.Length > 4 && r.Length == (r[3] | r[4] << 8) + 7 && r[1] == w[1]);
            d.OverTime = overTime;
            Run(d);
            return d;
        }

        static void Run(CommDataInfo d)
        {
            new CommFun(d).Run();
            // Polls every 10 ms for at most about 5 s, then returns even without End.
            for (int i = 0; i < 500 && (d.CommState & CommDataState.End) == 0; i++) Thread.Sleep(10);
        }

        [Fact]
        public void CheckPortFindsTheLineUsableAndAMissingPortNonentity()
        {
            // FrameErrorMax 0 means the first failed frame ends a send.
            SerialportFun fun = Fun(Card, 0);
            fun.CheckPort(Card, 38400, Parity.None, PortVerifyType.Mode1_01);
            Assert.Equal(PortStateType.Usable, fun.SendState.State);
            // A path with no line behind it makes the state Nonentity.
            fun.CheckPort(Dir + "/ttyNONE", 38400, Parity.None, PortVerifyType.Mode1_01);
            Assert.Equal(PortStateType.Nonentity, fun.SendState.State);
        }

        [Fact]
        public void SendDataThreadPutsTheCardsRepliesInReceiveListAndSucceeds()
        {
            SerialportFun fun = Fun(Card, 0);
            List<int> percents = new List<int>();
            // Records FramePercent at each frame change.
            fun.SendState.SendStarChange += (s, e) => percents.Add(fun.SendState.FramePercent);
            List<byte[]> got = Send(fun, 50, Frame(1, 0xAA), Frame(2), Frame(3, 1, 2));
            Assert.Equal(Sent | PortStateType.Succeed, fun.SendState.State);
            Assert.Equal(new[] { Frame(1, Ok), Frame(2, Ok), Frame(3, Ok) }, got);
            Assert.Equal(3, fun.SendState.FrameCnt);
            // FramePercent counts one frame ahead and is clamped to 100.
            Assert.Equal(new[] { 66, 100, 100 }, percents);
        }

        [Fact]
        public void SendDataAsAThreadsBodySendsToTheCardAndSucceeds()
        {
            SerialportFun fun = Fun(Card, 0);
            List<byte[]> got = new List<byte[]>();
            // SendData takes its data as the thread's start argument; the join must finish within
            // 5 s.
            Thread t = new Thread(fun.SendData);
            t.Start(new SerialPortData { SendList = new List<byte[]> { Frame(1, 0xAA), Frame(3, 1, 2, 3) },
                WaitList = new List<int> { 50, 50 }, ReceiveList = got });
            Assert.True(t.Join(5000));
            Assert.Equal(Sent | PortStateType.Succeed, fun.SendState.State);
            Assert.Equal(new[] { Frame(1, Ok), Frame(3, Ok) }, got);
        }

        [Fact]
        public void SendDataThreadWithNoCardEndsInTimeout()
        {
            // Nothing answers on Mute here, so the only frame fails and, with FrameErrorMax 0, the
            // send ends in Timeout with no reply.
            SerialportFun fun = Fun(Mute, 0);
            Assert.Empty(Send(fun, 20, Frame(1)));
            Assert.Equal(Sent | PortStateType.Timeout, fun.SendState.State);
            Assert.Equal(0, fun.SendState.FrameCnt);
        }

        [Fact]
        public void APortThatFailsToOpenMidSendEndsInErrorNotSucceed()
        {
            // A symbolic link to Mute lets the test remove the path without touching Mute itself;
            // a link left from an earlier run is deleted first.
            string link = Dir + "/ttyGONE";
            File.Delete(link);
            Process.Start("ln", "-s " + Mute + " " + link).WaitForExit();
            // The line goes away after the first reply, so the second frame's port fails to open.
            Thread fake = Fake((p, n) => { Write(p, Frame(1, Ok)); File.Delete(link); });
            SerialportFun fun = Fun(link, 0);
            // Only the first frame gets its reply before the path disappears.
            Assert.Single(Send(fun, 50, Frame(1), Frame(2)));
            fake.Join();
            // The state holds only Error and End, without the Usable and Going flags a normal send
            // keeps.
            Assert.Equal(PortStateType.Error | PortStateType.End, fun.SendState.State);
        }

        [Fact]
        public void CommFunRunPutsAcceptedRepliesInReadListAndFinishes()
        {
            // OverTime 1000 leaves the card time to answer both frames.
            CommDataInfo d = Run(Card, 1000, Frame(1), Frame(2, 7));
            Assert.Equal(CommDataState.Going | CommDataState.Finish, d.CommState);
            Assert.Equal(new[] { Frame(1, Ok), Frame(2, Ok) }, d.ReadList);
            Assert.Equal(100, d.FramePercent);
        }

        [Fact]
        public void CommFunRunWithNoAnswerEndsInNoReturn()
        {
            // Mute gives no reply within 200, so the run ends with NoReturn and Finish and reads
            // nothing.
            CommDataInfo d = Run(Mute, 200, Frame(1));
            Assert.Equal(CommDataState.Going | CommDataState.NoReturn | CommDataState.Finish, d.CommState);
            Assert.Empty(d.ReadList);
        }

        [Fact]
        public void CommFunRunThatFailsClosesThePortAndTheNextRunWorks()
        {
            int checks = 0;
            CommDataInfo d = new CommDataInfo(new List<byte[]> { Frame(1) }, new List<byte[]>(),
                new CommPortInfo { Type = CommPortType.COM, Port = new SerialPort(Card, 38400) },
                (r, w) => ++checks > 1 ? r.Length == 9 : throw new TimeoutException());
            Run(d);
            // Gives the failed run time to close its port before the check.
            Thread.Sleep(100);
            Assert.Equal(CommDataState.Going | CommDataState.Error, d.CommState);
            Assert.False(((SerialPort)d.PortInfo.Port).IsOpen);
            // The same CommDataInfo is run again; it must reopen the port and finish with the
            // card's reply.
            Run(d);
            Assert.Equal(CommDataState.Going | CommDataState.Finish, d.CommState);
            Assert.Equal(new[] { Frame(1, Ok) }, d.ReadList);
        }

        // Mode1_01 compares only the checksum's low byte (second to last): a wrong low byte makes a
        // bad frame (Error once FrameErrorMax is passed), a wrong high byte passes. None takes both.
        [Theory]
        [InlineData(PortVerifyType.Mode1_01, 2, PortStateType.Error, 0)]
        [InlineData(PortVerifyType.Mode1_01, 1, PortStateType.Succeed, 1)]
        [InlineData(PortVerifyType.None, 2, PortStateType.Succeed, 1)]
        public void DataVerifyComparesTheChecksumLowByte(PortVerifyType verify, int fromEnd, PortStateType result, int replies)
        {
            byte[] reply = Frame(1, Ok);
            // XOR with 0xFF changes every bit of the chosen checksum byte: 2 from the end is the
            // low byte, 1 the high byte.
            reply[reply.Length - fromEnd] ^= 0xFF;
            Thread fake = Fake((p, n) => Write(p, reply));
            SerialportFun fun = Fun(Mute, 0, verify);
            // With FrameErrorMax 0 a rejected reply counts as failure at once, so no reply is
            // kept.
            Assert.Equal(replies, Send(fun, 50, Frame(1)).Count);
            Assert.Equal(Sent | result, fun.SendState.State);
            fake.Join();
        }

        [Fact]
        public void FrameLengthIsReadLittleEndianAndGatheredAcrossReads()
        {
            // 0x102 = 258 data bytes give a 265-byte reply; the first write ends right after the
            // two length bytes, so the receiver must read the length and keep reading the rest 100
            // ms later.
            byte[] reply = Frame(1, new byte[0x102]);
            Thread fake = Fake((p, n) =>
            {
                p.Write(reply, 0, 5);
                Thread.Sleep(100);
                p.Write(reply, 5, reply.Length - 5);
            });
            SerialportFun fun = Fun(Mute, 0);
            Assert.Equal(new[] { reply }, Send(fun, 50, Frame(1)));
            Assert.Equal(Sent | PortStateType.Succeed, fun.SendState.State);
            fake.Join();
        }

        [Fact]
        public void FramesAreResentUntilTheErrorCountPassesFrameErrorMax()
        {
            // Set from the Fake thread, and read only after joining it.
            int requests = 0;
            Thread fake = Fake((p, n) =>
            {
                requests = n + 1;
                if (n == 1) Write(p, Frame(1, Ok));
            });
            SerialportFun fun = Fun(Mute, 1);
            // Frame 1: no reply, then a reply (the count goes back to 0); frame 2: two without reply.
            Assert.Single(Send(fun, 30, Frame(1), Frame(2)));
            fake.Join();
            Assert.Equal(4, requests);
            Assert.Equal(2, fun.SendState.FrameErrorCnt);
            Assert.Equal(Sent | PortStateType.Timeout, fun.SendState.State);
        }

        [Fact]
        public void AnInterruptFlagSetByTheCallerStopsSending()
        {
            // A high FrameErrorMax and a wait of 100 steps (1 s) keep the sender busy, so only the
            // End flag can stop it early.
            SerialportFun fun = Fun(Mute, 100);
            new Thread(() =>
            {
                Thread.Sleep(200);
                fun.SendState.State |= PortStateType.End;
            }).Start();
            Stopwatch sw = Stopwatch.StartNew();
            Send(fun, 100, Frame(1));
            // Send returns well before the 1 s wait ends once End is set after about 200 ms.
            Assert.True(sw.ElapsedMilliseconds < 800);
            // The sender finishes its 1 s wait, counts one error and sends no more.
            Thread.Sleep(1200);
            Assert.Equal(1, fun.SendState.FrameErrorCnt);
            // The state ends as exactly Sent, with no Succeed or Timeout added.
            Assert.Equal(Sent, fun.SendState.State);
        }
    }
}
