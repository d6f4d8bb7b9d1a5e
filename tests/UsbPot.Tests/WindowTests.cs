using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using UsbPotLib;

namespace UsbPot.Tests
{
    /// <summary>
    /// The jobs a user runs in the windows, which open as Program opens them (one view model,
    /// MainForm or DevMainForm), with the real back end and the pot stand-in.
    /// </summary>
    public class WindowTests
    {
        /// <summary>
        /// Builds the view model first so FrontEnd can hook its events before the form exists.
        /// FrontEnd is told not to start it, since the form does.
        /// </summary>
        static FormHost Main(out FrontEnd fe)
        {
            var vm = new MainViewModel();
            fe = new FrontEnd(vm, false);
            return new FormHost(() => new MainForm(vm));
        }

        static FormHost Dev(out FrontEnd fe)
        {
            var vm = new MainViewModel();
            fe = new FrontEnd(vm, false);
            return new FormHost(() => new DevMainForm(vm));
        }

        /// <summary>
        /// Picks the pot's "NAME (PORT)" entry in the combo box and clicks Open, as a user does. It
        /// waits for the closed state first and for the open state after.
        /// </summary>
        static void OpenInWindow(FormHost host, FrontEnd fe, PotDevice pot)
        {
            fe.WaitState(CommsStateEnum.SerialClosed);
            host.Select("cmbComPort", pot.Name + " (" + pot.Port + ")");
            host.Click("btnOpenComPort");
            fe.WaitState(CommsStateEnum.SerialOpen);
        }

        [Fact]
        public void MainFormStartsTheBackEndAndBringsUpTheLink()
        {
            FrontEnd fe;
            using (var host = Main(out fe))
            {
                Assert.Equal("Get COM Port List", host.Text("btnGetComPortList"));
                Assert.Equal("Centre", host.Text("btnSetCentre"));
                // A non-empty location shows the form's controls were laid out.
                Assert.NotEqual(Point.Empty, host.Ui(() => host.Find<Control>("grpDigPotValue").Location));
                Assert.Equal(Path.Combine(Harness.BuildDir, "UsbPotBackEnd.exe"), fe.Vm.BackEndExePath);
                fe.WaitLogged("Start BackEnd process...");
                fe.WaitState(CommsStateEnum.SerialClosed);
                // The label shows LINK once the back end's pipe is connected.
                host.WaitText("lblPipeServerConnectionState", "LINK");
            }
        }

        [Fact]
        public void DevMainFormStartsTheBackEndAndBringsUpTheLink()
        {
            FrontEnd fe;
            using (var host = Dev(out fe))
            {
                Assert.Equal("Kill Process", host.Text("btnKillProcess"));
                Assert.True(host.Ui(() => host.Find<TextBox>("txtConsole").Multiline));
                fe.WaitState(CommsStateEnum.SerialClosed);
                host.WaitText("lblState", "STATE: SerialClosed");
                // The console shows the pipe server's connection line.
                Assert.Contains("PipeServer CONNECTED", host.Text("txtConsole"));
            }
        }

        [Fact]
        public void OpenShowsThePotWithItsWiperValue()
        {
            FrontEnd fe;
            using (var pot = new PotDevice("WINA", "COM81"))
            using (var host = Main(out fe))
            {
                OpenInWindow(host, fe, pot);
                host.WaitText("lblComConnectionState", "OPENED");
                host.WaitText("lblCurrentConnectionName", "WINA");
                // After opening, the form shows the pot's current wiper value, 512.
                host.WaitText("txtWiperValue", "512");
                // Opening also writes 3 to the control register.
                Assert.True(fe.Logged("[RX: PIPE 'R' WriteCtrlReg: OK, value=3]"));
                Assert.True(fe.Vm.IsRDACInitialized);
            }
        }

        [Fact]
        public void WiperControlsWriteThePot()
        {
            FrontEnd fe;
            using (var pot = new PotDevice("WINB", "COM82"))
            using (var host = Main(out fe))
            {
                OpenInWindow(host, fe, pot);
                host.Click("btnSetMax");
                // Max writes 1023, Min writes 0 and Centre writes 512.
                fe.WaitLogged("WriteRDAC: OK, value=1023]");
                host.Click("btnSetMin");
                fe.WaitLogged("WriteRDAC: OK, value=0]");
                host.Click("btnSetCentre");
                fe.WaitLogged("WriteRDAC: OK, value=512]");

                host.SetText("txtWiperValue", "300");
                // Return in the text box sends the typed value, and the track bar follows.
                host.Key("txtWiperValue", Keys.Return);
                fe.WaitLogged("WriteRDAC: OK, value=300]");
                Assert.Equal(300, host.Ui(() => host.Find<TrackBar>("trackBar1").Value));

                // A value that does not parse is replaced by the last good value.
                host.SetText("txtWiperValue", "abc");
                host.Key("txtWiperValue", Keys.Return);
                Assert.Equal("300", host.Text("txtWiperValue"));
                // Numbers above 1023 are clamped to 1023, and the -5 below is clamped to 0.
                host.SetText("txtWiperValue", "2000");
                host.Key("txtWiperValue", Keys.Return);
                Assert.Equal("1023", host.Text("txtWiperValue"));
                host.SetText("txtWiperValue", "-5");
                host.Key("txtWiperValue", Keys.Return);
                Assert.Equal("0", host.Text("txtWiperValue"));
                Assert.Equal(0, fe.Vm.WiperValue);
            }
        }

        /// <summary>
        /// Checks that Close turns the watchdog off, closes the port, clears the name, and that the
        /// port stays closed.
        /// </summary>
        [Fact]
        public void CloseTurnsTheWatchdogOffClosesAndForgetsThePot()
        {
            FrontEnd fe;
            using (var pot = new PotDevice("WINC", "COM83"))
            using (var host = Main(out fe))
            {
                OpenInWindow(host, fe, pot);
                host.Click("btnCloseComPort");
                fe.WaitState(CommsStateEnum.SerialClosed);
                host.WaitText("lblComConnectionState", "CLOSED");
                host.WaitText("lblCurrentConnectionName", "");
                // The watchdog is turned off before the port is closed.
                Assert.True(fe.Logged("REQUEST>>>'PWDG OFF', RESPONSE>>>'OK'"));
                fe.WaitLogged("[RX: PIPE 'R' CloseComPort, comPortState=0]");
                // Polls for 2 s to show the port does not come open again.
                Assert.False(Harness.Until(() => fe.Vm.IsComPortOpen, 2000));
            }
        }

        [Fact]
        public void SettingsDialogReadsThePotAndIsDisabledWithoutIt()
        {
            FrontEnd fe;
            using (var pot = new PotDevice("WIND", "COM84"))
            using (var host = Main(out fe))
            {
                fe.WaitState(CommsStateEnum.SerialClosed);
                host.Click("btnSettings");
                Form dlg = host.Dialog();
                // With no port open, the dialog's panel is disabled.
                Assert.False(host.Ui(() => host.Find<Panel>("panel1", dlg).Enabled));
                // The view model going busy and back while this dialog has no busy overlay.
                host.Ui(() => fe.Vm.IsSettingsBusy = true);
                host.Ui(() => fe.Vm.IsSettingsBusy = false);
                host.Click("button2", dlg);
                host.WaitDialogClosed();

                OpenInWindow(host, fe, pot);
                host.Click("btnSettings");
                dlg = host.Dialog();
                Assert.True(host.Ui(() => host.Find<Panel>("panel1", dlg).Enabled));
                // With a port open the dialog reads the name, firmware version and stored default
                // wiper value from the pot.
                host.WaitText("txtDeviceName", "WIND", 10000, dlg);
                host.WaitText("lblFirmwareVersion", "version = 1.0.0", 10000, dlg);
                host.WaitText("lblDefaultWiperValue", "512", 10000, dlg);
                Harness.WaitFor(() => !fe.Vm.IsSettingsBusy, 10000, "the settings read");
                // -1 shows that no memory slot has been written yet.
                Assert.Equal(-1, fe.Vm.LastProgrammedAddress);
                // The busy overlay is removed once the reads finish.
                Harness.WaitFor(() => host.Ui(() => !host.Find<Panel>("panel1", dlg).Controls.OfType<BusyUserControl>().Any()), 3000, "the busy overlay to go");
                host.Click("button2", dlg);
                host.WaitDialogClosed();
            }
        }

        [Fact]
        public void RenameGoesToThePotAndTheConnectionFollows()
        {
            FrontEnd fe;
            using (var pot = new PotDevice("WINE", "COM85"))
            using (var host = Main(out fe))
            {
                OpenInWindow(host, fe, pot);
                host.Click("btnSettings");
                Form dlg = host.Dialog();
                host.WaitText("txtDeviceName", "WINE", 10000, dlg);
                // The name is trimmed and uppercased, so " WinE2 " becomes WINE2.
                host.SetText("txtDeviceName", " WinE2 ", dlg);
                host.Click("button1", dlg);

                fe.WaitLogged("REQUEST>>>'name WINE2', RESPONSE>>>'OK'");
                // The pot restarts under its new name, so the count of "plugged in: WINE2" lines
                // must reach one.
                Harness.WaitFor(() => pot.PlugIns("WINE2") == 1, 10000, "the pot to restart as WINE2");
                fe.WaitLogged("Kill BackEnd process...");
                // The back end is restarted and the port opened again, so two open replies appear
                // in all: the first open and the reopening.
                Harness.WaitFor(() => fe.Log.Count(l => l == "[RX: PIPE 'R' OpenComPort: comPortState=1]") == 2, 20000, "the reopening");
                fe.WaitState(CommsStateEnum.SerialOpen);
                host.WaitText("lblCurrentConnectionName", "WINE2");
                // The combo box selection follows the new name.
                Assert.Equal("WINE2 (COM85)", host.Ui(() => host.Find<ComboBox>("cmbComPort").SelectedItem as string));
            }
        }

        [Fact]
        public void RenameRejectsBadNamesAndIgnoresAnEmptyOne()
        {
            FrontEnd fe;
            using (var host = Main(out fe))
            {
                fe.WaitState(CommsStateEnum.SerialClosed);
                // A hyphen breaks the alphanumeric rule, A to U is 21 characters (one over the
                // 20-character limit), and the empty name is ignored without a message.
                foreach (var name in new[] { "BAD-NAME", "ABCDEFGHIJKLMNOPQRSTU", "" })
                {
                    host.Click("btnSettings");
                    Form dlg = host.Dialog();
                    host.SetText("txtDeviceName", name, dlg);
                    host.Click("button1", dlg);
                    host.WaitDialogClosed();
                    if (name == "BAD-NAME")
                        host.WaitText("lblUserTextInfo", "Name REJECTED: alphanumeric characters only!");
                    else if (name != "")
                        host.WaitText("lblUserTextInfo", "Name REJECTED: 20 alphanumeric characters max!");
                    // No rejected or empty name leaves a write pending.
                    Assert.False(fe.Vm.WriteNameSettingsRequest);
                }
            }
        }

        /// <summary>
        /// With no slot written (-1) the commit goes to address 0. After the store, the dialog
        /// shows address 0 with 512, and the next commit would go to address 1.
        /// </summary>
        [Fact]
        public void CommitStoresTheWiperValueInTheNextSlot()
        {
            FrontEnd fe;
            using (var pot = new PotDevice("WINF", "COM86"))
            using (var host = Main(out fe))
            {
                OpenInWindow(host, fe, pot);
                host.Click("btnSetCentre");
                host.Click("btnSettings");
                Form dlg = host.Dialog();
                Harness.WaitFor(() => !fe.Vm.IsSettingsBusy, 10000, "the settings read");
                host.Check("chkMemoryAccess", dlg);
                host.Check("chkCommitToMemory", dlg);
                host.WaitText("lblWriteWarning", "WRITE TO ADDRESS: 0", 3000, dlg);
                host.Click("button1", dlg);
                host.WaitText("lblUserTextInfo", "New default wiper value write successful");
                // The store returns the wiper value in hex: 0x0200 is 512, the centre value.
                Assert.True(fe.Logged("StoreRDAC returned=0200"));

                host.Click("btnSettings");
                dlg = host.Dialog();
                host.WaitText("lblLastWrittenAddress", "0", 10000, dlg);
                host.WaitText("lblLastWrittenValue", "512", 10000, dlg);
                host.Check("chkMemoryAccess", dlg);
                host.Check("chkCommitToMemory", dlg);
                host.WaitText("lblWriteWarning", "WRITE TO ADDRESS: 1", 3000, dlg);
                // Closes the dialog without committing to address 1.
                host.Click("button2", dlg);
                host.WaitDialogClosed();
            }
        }

        [Fact]
        public void FullMemoryIsWarnedOf()
        {
            var vm = new MainViewModel();
            using (var host = new FormHost(() => new SettingsDialog(vm)))
            {
                // 19 is the last of slots 0 to 19, so no free slot remains.
                vm.LastProgrammedAddress = 19;
                host.Check("chkMemoryAccess");
                host.Check("chkCommitToMemory");
                host.WaitText("lblWriteWarning", "MEMORY FULL", 3000);
                // The dialog still reports that a commit was asked for.
                Assert.True(((SettingsDialog)host.Form).CommitWiperValueToMemory);
            }
        }

        [Fact]
        public void PingWatchdogButtonsSwitchItWhileAPortIsOpen()
        {
            FrontEnd fe;
            using (var pot = new PotDevice("WING", "COM87"))
            using (var host = Dev(out fe))
            {
                fe.WaitState(CommsStateEnum.SerialClosed);
                host.Click("btnStartPingWatchdog");
                // With no port open, the start button does not turn the watchdog on within 1.5 s.
                Assert.False(Harness.Until(() => fe.Vm.IsPingWatchdog, 1500));

                OpenInWindow(host, fe, pot);
                host.Click("btnStartPingWatchdog");
                // The light turns yellow while the watchdog runs and silver once it is stopped.
                Harness.WaitFor(() => host.Ui(() => host.Find<Label>("lblPingWatchdog").BackColor == Color.Yellow), 5000, "the watchdog light");
                Assert.True(fe.Logged("[RX: PIPE 'R' PingWatchdog: 1]"));
                host.Click("btnStopPingWatchdog");
                Harness.WaitFor(() => host.Ui(() => host.Find<Label>("lblPingWatchdog").BackColor == Color.Silver), 5000, "the watchdog light off");
            }
        }

        [Fact]
        public void DevMainFormsOwnControlsAndPingTimes()
        {
            FrontEnd fe;
            using (var pot = new PotDevice("WINH", "COM88"))
            using (var host = Dev(out fe))
            {
                OpenInWindow(host, fe, pot);
                host.WaitText("lblState", "STATE: SerialOpen");
                Harness.WaitFor(() => fe.Vm.FrontEndPingTimeMean > 0, 10000, "ping times");
                Assert.Equal(fe.Vm.FrontEndPingTimeMax.ToString(), host.Text("lblFrontEndHighestTime"));
                Assert.StartsWith("SequenceOne: ", host.Text("lblSeqOne"));
                // Passes if any of the four ping lights shows a result colour, green or red.
                Assert.Contains(new[] { "lblPingA", "lblPingB", "lblPingC", "lblPingD" },
                    n => host.Ui(() => host.Find<Label>(n).BackColor == Color.LimeGreen || host.Find<Label>(n).BackColor == Color.Red));

                host.Click("btnClear");
                // The console counts as cleared once it is empty or no longer holds the GUID line.
                Harness.WaitFor(() => host.Text("txtConsole").Length == 0 || !host.Text("txtConsole").Contains("FrontEnd GUID"), 3000, "the console to clear");

                // The killed back end is started again, which may take up to 20 s.
                host.Click("btnKillProcess");
                fe.WaitLogged("****BackEnd process has exited.");
                fe.WaitLogged("Start BackEnd process...", 20000);

                host.Click("btnStopServer");
                // Stopping the pipe server turns its light red; starting it logs the listening
                // line.
                Harness.WaitFor(() => host.Ui(() => host.Find<Label>("lblPipeServerConnectionState").BackColor == Color.Red), 5000, "the pipe light off");
                host.Click("btnStartServer");
                fe.WaitLogged("Start PipeServer listening...");
            }
        }

        [Fact]
        public void ClosingTheWindowClosesThePortStopsAndEndsTheBackEnd()
        {
            FrontEnd fe;
            string guid;
            using (var pot = new PotDevice("WINI", "COM89"))
            {
                using (var host = Main(out fe))
                {
                    OpenInWindow(host, fe, pot);
                    // The back end is started with the front end's GUID on its command line, and
                    // the GUID is how its process is found.
                    guid = fe.Log.First(l => l.StartsWith("FrontEnd GUID = ")).Substring(16);
                    Assert.True(BackEndRunning(guid));
                }
                // Once the window has closed, the log must show the port closed before the last
                // kill of the back end.
                string[] log = fe.Log;
                int closed = Array.FindIndex(log, l => l.StartsWith("CloseComPort: 'Signaled'"));
                int killed = Array.FindLastIndex(log, l => l == "Kill BackEnd process...");
                Assert.InRange(closed, 0, killed);
                // The view model ends in the Stop state, and the back end process is gone within 5
                // s.
                Assert.Equal(CommsStateEnum.Stop, fe.Vm.commsState);
                Harness.WaitFor(() => !BackEndRunning(guid), 5000, "the back end to end");
            }
        }

        /// <summary>
        /// Scans the Linux process table in /proc for any process whose command line contains the
        /// GUID.
        /// </summary>
        static bool BackEndRunning(string guid)
        {
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                try
                {
                    // A process can exit or be unreadable during the scan; such entries are
                    // skipped.
                    if (File.ReadAllText(Path.Combine(dir, "cmdline")).Contains(guid))
                        return true;
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return false;
        }
    }
}
