using System.Linq;
using Xunit;
using UsbPotLib;

namespace UsbPot.Tests
{
    /// <summary>
    /// The front end's view model with the real back end and the pot stand-in: the jobs that run
    /// without a click of their own (2, 11, 12, 14) and the rules their replies go through.
    /// </summary>
    public class FrontEndTests
    {
        /// <summary>
        /// With no pot present the list shows the single entry "None"; a refresh after plugging in
        /// a pot lists it.
        /// </summary>
        [Fact]
        public void PortListShowsEachPresentPotOrNone()
        {
            using (var fe = new FrontEnd())
            {
                // The view model asks for the port list without a click once it is running.
                fe.WaitLogged("[RX: PIPE 'R' GetComPortList: None]");
                Assert.Equal(new[] { "None" }, fe.Vm.ComPortList);
                using (var pot = new PotDevice("FRONTA", "COM71"))
                {
                    fe.Vm.GetComPortListCommand.Execute(null);
                    fe.WaitListed("FRONTA (COM71)", 3000);
                }
            }
        }

        /// <summary>
        /// Checks that a plug or unplug, without any request, sends a 'U' line and updates the
        /// list.
        /// </summary>
        [Fact]
        public void PluggingAndUnpluggingAPotUpdatesTheListAtOnce()
        {
            using (var fe = new FrontEnd())
            {
                fe.WaitState(CommsStateEnum.SerialClosed);
                using (var pot = new PotDevice("FRONTB", "COM72"))
                {
                    fe.WaitLogged("[RX: PIPE 'U' UsbDeviceChange]", 8000);
                    fe.WaitListed("FRONTB (COM72)", 3000);
                    // Counts the change lines seen so far, so the wait below can tell the unplug
                    // event apart from the earlier plug event.
                    int changes = fe.Log.Count(l => l == "[RX: PIPE 'U' UsbDeviceChange]");
                    pot.Unplug();
                    Harness.WaitFor(() => fe.Log.Count(l => l == "[RX: PIPE 'U' UsbDeviceChange]") > changes, 8000, "the unplug change");
                    Harness.WaitFor(() => !fe.Vm.ComPortList.Contains("FRONTB (COM72)"), 3000, "the list without FRONTB");
                }
            }
        }

        /// <summary>
        /// An unplugged open pot marks the link interrupted, restarts the back end, and reopens on
        /// its own once a pot with the same name and port returns.
        /// </summary>
        [Fact]
        public void UnpluggedPotIsShownInterruptedAndReopenedWhenBack()
        {
            using (var fe = new FrontEnd())
            {
                // Not in a using block: Unplug ends this pot's process, and the variable is then
                // reused for the returning pot.
                var pot = new PotDevice("FRONTC", "COM73");
                fe.Open("FRONTC", "COM73");
                pot.Unplug();
                Harness.WaitFor(() => fe.Vm.IsCommsInterrupted, 5000, "the interruption");
                Assert.False(fe.Vm.IsComPortOpen);
                fe.WaitLogged("Kill BackEnd process...");
                fe.WaitState(CommsStateEnum.SerialClosed);
                // The device name is kept through the interruption, so the reopening can find the
                // same pot.
                Assert.Equal("FRONTC", fe.Vm.CurrentConnectionDeviceName);

                using (pot = new PotDevice("FRONTC", "COM73"))
                {
                    fe.WaitState(CommsStateEnum.SerialOpen);
                    Assert.False(fe.Vm.IsCommsInterrupted);
                    Assert.Equal("FRONTC", fe.Vm.CurrentConnectionDeviceName);
                }
            }
        }

        /// <summary>
        /// Calls view model commands directly, as a caller with no window would, and waits for each
        /// reply's effect.
        /// </summary>
        [Fact]
        public void CommandsNoWindowCallsWorkForACaller()
        {
            using (var pot = new PotDevice("FRONTD", "COM74"))
            using (var fe = new FrontEnd())
            {
                fe.Open("FRONTD", "COM74");
                // Setting WiperValue alone sends a WriteRDAC, which the log line confirms.
                fe.Vm.WiperValue = 300;
                fe.WaitLogged("WriteRDAC: OK, value=300]");

                fe.Vm.ReadRDACCommand.Execute(null);
                Harness.WaitFor(() => fe.Vm.ReadRDAC_Response == 300, 3000, "ReadRDAC");
                fe.Vm.WriteCtrlRegCommand.Execute((byte)1);
                Harness.WaitFor(() => fe.Vm.WriteCtrlReg_Response == 1, 3000, "WriteCtrlReg");
                fe.Vm.ReadCtrlRegCommand.Execute(null);
                // Control register bit 3 is clear after writing 1, so this read reports the
                // default value as not stored.
                fe.WaitLogged("New default wiper value write unsuccessful", 3000);   // CR3 clear: nothing stored
                Assert.Equal(1u, fe.Vm.ReadCtrlReg_Response);
                fe.Vm.ReadMem15Command.Execute(null);
                fe.WaitLogged("[RX: PIPE 'R' ReadMemory: OK, value=0]", 3000);
                fe.Vm.ReadMem0Command.Execute(null);
                fe.Vm.ReadMem14Command.Execute(null);
                // ReadMem0 and ReadMem14 each add another "value=0" line to the one from
                // ReadMem15, giving three in all.
                Harness.WaitFor(() => fe.Log.Count(l => l == "[RX: PIPE 'R' ReadMemory: OK, value=0]") == 3, 3000, "ReadMemory 0 and 20");
                fe.Vm.ChangeTitleCommand.Execute(null);
                Assert.Equal("DEMO", fe.Vm.Title);

                fe.Vm.CloseComPortCommand.Execute(null);
                fe.WaitLogged("[RX: PIPE 'R' CloseComPort, comPortState=0]", 3000);
                fe.WaitState(CommsStateEnum.SerialClosed);
                // Closing clears the connection's device name.
                Assert.Equal("", fe.Vm.CurrentConnectionDeviceName);
            }
        }

        static string Reply(string body)
        {
            // Line gives a line with its checksum; TrimEnd removes anything trailing after the
            // checksum.
            return BackEndHost.Line(body).TrimEnd();
        }

        /// <summary>
        /// Feeds reply lines straight to Pipe_ProcessLine with the view model not started. This
        /// checks how each GetComPortList (3) and OpenComPort (4) reply changes the list and the
        /// open flag.
        /// </summary>
        [Fact]
        public void BusyListKeepsTheListAndAFailedOpenClearsIt()
        {
            // The view model is not started, so no back end runs and only the lines fed in here
            // reach it.
            var fe = new FrontEnd(null, false);
            fe.Vm.Pipe_ProcessLine(Reply("$PIPE,R,1,3,504f54312028434f4d3729"));    // "POT1 (COM7)"
            Assert.Equal(new[] { "POT1 (COM7)" }, fe.Vm.ComPortList);
            // A BUSY reply leaves the list as it was.
            fe.Vm.Pipe_ProcessLine(Reply("$PIPE,R,2,3,42555359"));                  // "BUSY"
            Assert.Equal(new[] { "POT1 (COM7)" }, fe.Vm.ComPortList);
            // An empty list reply sets the list to the single entry "None".
            fe.Vm.Pipe_ProcessLine(Reply("$PIPE,R,3,3,"));                          // no pot
            Assert.Equal(new[] { "None" }, fe.Vm.ComPortList);

            fe.Vm.Pipe_ProcessLine(Reply("$PIPE,R,4,4,01"));
            Assert.True(fe.Vm.IsComPortOpen);
            fe.Vm.Pipe_ProcessLine(Reply("$PIPE,R,5,3,504f54312028434f4d3729"));
            // A failed open clears the open flag and the list, and logs a failure line.
            fe.Vm.Pipe_ProcessLine(Reply("$PIPE,R,6,4,00"));                        // open failed
            Assert.False(fe.Vm.IsComPortOpen);
            Assert.Equal(new[] { "None" }, fe.Vm.ComPortList);
            Assert.True(fe.Logged("OpenComPort failure!"));

            // Its "*00" checksum does not match, so the line is ignored and the port stays marked
            // closed.
            fe.Vm.Pipe_ProcessLine("$PIPE,R,7,4,01*00");                             // bad checksum
            Assert.False(fe.Vm.IsComPortOpen);
        }
    }
}
