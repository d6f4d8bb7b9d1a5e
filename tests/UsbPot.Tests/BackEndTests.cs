/*
 * Drives the back end process through BackEndHost. Each test sends $PIPE queries, made of a
 * command code and a hex payload, and checks the decoded reply. A PotDevice is plugged in under a
 * chosen name and port, or none is present. In each using pair the pot is built first, and its
 * constructor waits for "plugged in", so the pot is present before the back end starts. Disposal
 * runs in reverse, so the back end ends before the pot is unplugged.
 */
using System.Threading;
using Xunit;
using UsbPotLib;

namespace UsbPot.Tests
{
    /// <summary>
    /// Jobs 15 and 16: the back end process answering $PIPE queries through the pot stand-in.
    /// </summary>
    public class BackEndTests
    {
        /// <summary>
        /// Walks one pot through open, ping, wiper and control register writes, a store, memory
        /// reads, a console command, the watchdog and close. The queries run in that order because
        /// the later replies depend on the state the earlier ones leave.
        /// </summary>
        [Fact]
        public void AnswersEachQueryThroughThePot()
        {
            using (var pot = new PotDevice("BACKA", "COM51"))
            using (var backEnd = new BackEndHost())
            {
                // The port list reply is text of comma-separated "NAME (PORT)" entries, so the
                // check splits it and looks for this pot's entry among any others present.
                Assert.Contains("BACKA (COM51)", BackEndHost.Text(backEnd.Query(CmdCodeEnum.GetComPortList, "")).Split(','));
                // The open payload is the port number in hex: 0x33 is 51, hence COM51.
                Assert.Equal(1, backEnd.Query(CmdCodeEnum.OpenComPort, "33").Payload[0]);      // COM51 opened
                // A second open of the same port answers 2 rather than 1, so the first open has to
                // stay in effect.
                Assert.Equal(2, backEnd.Query(CmdCodeEnum.OpenComPort, "33").Payload[0]);      // already open
                // A ping the pot answers gives a value under 1500; the unplugged case in the next
                // test expects 1500 or more.
                Assert.True(BackEndHost.Value16(backEnd.Query(CmdCodeEnum.Ping, "00")) < 1500);
                // The wiper reads 512 before any write.
                Assert.Equal(512, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.ReadRDAC, "")));
                Assert.Equal(3, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.WriteCtrlReg, "03")));
                // The payload bytes are little-endian: 0xbc + 0x02 * 256 = 188 + 512 = 700, and
                // the reply echoes 700.
                Assert.Equal(700, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.WriteRDAC, "bc02")));
                // The store succeeds here because the control register write above set bit 0. The
                // next test shows a store with that bit clear answering 65535.
                Assert.Equal(700, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.StoreRDAC, "")));
                // 0x0B is the 3 written above with bit 3 (value 8) also set after the store. The
                // full-memory test shows that bit cleared when a store is refused.
                Assert.Equal(0x0B, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.ReadCtrlReg, "")));
                // Address 0x14 (20) holds a bitmap of used slots. Its value 1 means only slot 0
                // was written by the single store.
                Assert.Equal(1, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.ReadMemory, "14")));    // slot bits 0-9
                // Slot 0 holds the stored wiper value, 700.
                Assert.Equal(700, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.ReadMemory, "00")));
                Assert.Equal("name = BACKA", BackEndHost.Text(backEnd.Query(CmdCodeEnum.ConsoleCommand, "6e616d65")));
                Assert.Equal(1, backEnd.Query(CmdCodeEnum.PingWatchdog, "01").Payload[0]);
                // Close answers 0, the closed port state.
                Assert.Equal(0, backEnd.Query(CmdCodeEnum.CloseComPort, "").Payload[0]);
            }
        }

        /// <summary>
        /// Checks the fixed values each query gives once the pot no longer answers.
        /// </summary>
        [Fact]
        public void QueriesThePotDoesNotAnswerGiveTheirTimeoutValues()
        {
            using (var pot = new PotDevice("BACKB", "COM52"))
            using (var backEnd = new BackEndHost())
            {
                // 0x3b is 59; with no pot on COM59 the open answers 0.
                Assert.Equal(0, backEnd.Query(CmdCodeEnum.OpenComPort, "3b").Payload[0]);      // COM59: no such port
                Assert.Equal(1, backEnd.Query(CmdCodeEnum.OpenComPort, "34").Payload[0]);
                // Unplugging after a successful open leaves the back end holding a port whose pot
                // has gone.
                pot.Unplug();
                // A wiper read that times out gives 65535.
                Assert.Equal(65535, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.ReadRDAC, "")));
                // A watchdog ping that times out answers 99.
                Assert.Equal(99, backEnd.Query(CmdCodeEnum.PingWatchdog, "01").Payload[0]);
                // A console command that times out gives the text "ERROR".
                Assert.Equal("ERROR", BackEndHost.Text(backEnd.Query(CmdCodeEnum.ConsoleCommand, "6e616d65")));
                Assert.True(BackEndHost.Value16(backEnd.Query(CmdCodeEnum.Ping, "00")) >= 1500);
            }
        }

        /// <summary>
        /// Fills all twenty memory slots and checks that the twenty-first store is refused.
        /// </summary>
        [Fact]
        public void StoreIsRefusedWhenTheTwentySlotsAreFull()
        {
            using (var pot = new PotDevice("BACKC", "COM53"))
            using (var backEnd = new BackEndHost())
            {
                // 0x35 is 53, hence COM53.
                Assert.Equal(1, backEnd.Query(CmdCodeEnum.OpenComPort, "35").Payload[0]);
                // Control register bit 0 is still clear, so the store is refused with 65535.
                Assert.Equal(65535, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.StoreRDAC, "")));    // C0 clear
                Assert.Equal(1, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.WriteCtrlReg, "01")));
                // Each of the twenty stores writes the untouched wiper value, 512, into the next
                // free slot.
                for (int i = 0; i < 20; i++)
                    Assert.Equal(512, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.StoreRDAC, "")));
                // Address 0x15 (21) is the bitmap for slots 10-19; 0x3FF has all ten bits set, so
                // the second ten slots are used too.
                Assert.Equal(0x3FF, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.ReadMemory, "15")));  // slots 10-19
                // With all twenty slots used, the store is refused with 65535.
                Assert.Equal(65535, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.StoreRDAC, "")));
                // The refused store also clears bit 3, so the register reads back 1.
                Assert.Equal(1, BackEndHost.Value16(backEnd.Query(CmdCodeEnum.ReadCtrlReg, "")));       // CR3 cleared
            }
        }

        /// <summary>
        /// Sends three lines in a single pipe write to check that the back end splits them and
        /// checks each checksum on its own.
        /// </summary>
        [Fact]
        public void LinesInOneWriteAreEachAnsweredAndABadChecksumIsNot()
        {
            using (var backEnd = new BackEndHost())
            {
                // Each line takes its own sequence number so that Reply can pick out its answer.
                int bad = backEnd.NextSeq(), first = backEnd.NextSeq(), second = backEnd.NextSeq();
                // The first line carries a hand-written "*00" checksum that does not match, while
                // the other two get correct checksums from Line. All three go out in one Send.
                backEnd.Send("$PIPE,Q," + bad + ",3,*00\r\n"
                    + BackEndHost.Line("$PIPE,Q," + first + ",5,")
                    + BackEndHost.Line("$PIPE,Q," + second + ",13,00"));
                // Reply returns null if no reply with that sequence number arrives within the
                // timeout.
                Assert.NotNull(backEnd.Reply(first, 5000));
                Assert.NotNull(backEnd.Reply(second, 5000));
                // The bad line is checked last, after the good replies have already arrived, so a
                // one-second wait is enough to show it was dropped.
                Assert.Null(backEnd.Reply(bad, 1000));
            }
        }

        /// <summary>
        /// Checks that the back end exits once the front end's pipe server is torn down.
        /// </summary>
        [Fact]
        public void EndsWhenTheFrontEndsPipeHasGone()
        {
            using (var backEnd = new BackEndHost())
            {
                // Tears down the pipe the back end is connected to, which should make the back end
                // process exit.
                backEnd.Server.PipeTeardown();
                // Allows the back end up to 20 s to notice the teardown and exit.
                Assert.True(backEnd.Process.WaitForExit(20000));
            }
            // A reply written with no pipe is dropped.
            var client = new UsbPotBackEndLib.PipeClient("no-such-pipe");
            // With no pipe named like this, neither write throws, and the client stays
            // unconnected.
            client.PipeWriteAsync("$PIPE,R,1,1,*00\r\n");
            client.PipeWriteAsyncNoDebug("$PIPE,R,1,1,*00\r\n", false);
            Assert.False(client.IsConnected);
        }
    }
}
