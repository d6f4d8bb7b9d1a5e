using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using UsbPotBackEndLib;

namespace UsbPot.Tests
{
    /// <summary>
    /// The back end's own code over the host stand-ins (setupapi, WMI, serial port) with a pot
    /// plugged in: job 17, and the serial side of job 15.
    /// </summary>
    public class HostStandInTests
    {
        [Fact]
        public void PluggedPotIsListedWithItsPortAndGoneWhenUnplugged()
        {
            using (var pot = new PotDevice("HOSTA", "COM41"))
            {
                // Single fails if the port is listed more than once or not at all.
                ComPortInfo listed = new ComPortHelper().GetDevices().Single(c => c.ComPort == "COM41");
                Assert.Equal("HOSTA (COM41)", listed.EclectricName);

                ComPortInfo wmi = ComPortInfo.GetListWithDeviceID().Single(c => c.ComPort == "COM41");
                // The WMI entry carries a USB device ID that ends in the pot's name.
                Assert.Equal(@"USB\VID_16D0&PID_0DAE\HOSTA", wmi.DeviceID);
                Assert.Equal("HOSTA (COM41)", wmi.EclectricName);
                Assert.Equal("USB Serial Device (COM41)", wmi.Description);

                pot.Unplug();
                // GetDevices may give null when no device is present, so an empty list is used
                // instead.
                Assert.DoesNotContain(new ComPortHelper().GetDevices() ?? new List<ComPortInfo>(), c => c.ComPort == "COM41");
                Assert.DoesNotContain(ComPortInfo.GetListWithDeviceID(), c => c.ComPort == "COM41");
            }
        }

        [Fact]
        public void WmiHelperReportsPlugAndUnplug()
        {
            var changes = new List<string>();
            var wmi = new WmiHelper();
            // The handler can run on a WMI thread, so the list is locked.
            wmi.UsbDeviceChange += (s, text) => { lock (changes) changes.Add(text); };
            wmi.StartNotifications();
            try
            {
                using (var pot = new PotDevice("HOSTB", "COM42"))
                {
                    Harness.WaitFor(() => { lock (changes) return changes.Any(t => t.Contains("inserted")); }, 8000, "the insertion event");
                    pot.Unplug();
                    Harness.WaitFor(() => { lock (changes) return changes.Any(t => t.Contains("removed")); }, 8000, "the removal event");
                }
            }
            finally
            {
                // Stops the notifications even when a wait times out.
                wmi.StopNotifications();
            }
        }

        [Fact]
        public void UsbPotClientTalksToThePotOverItsPort()
        {
            // UsbPotClient is run with the build folder as the current directory.
            Directory.SetCurrentDirectory(Harness.BuildDir);
            var client = new UsbPotClient();
            // Open returns false for a port with no pot behind it.
            Assert.False(client.Open("COM49"));    // no such port

            using (var pot = new PotDevice("HOSTC", "COM43"))
            {
                var lines = new List<string>();
                int acks = 0;
                client.LineReceived += (s, e) => { lock (lines) lines.Add(e.Line); };
                client.PingAckReceived += (s, e) => acks++;
                Assert.True(client.Open("COM43"));
                Assert.True(client.IsOpen);
                try
                {
                    // A single 0x05 byte is answered with a ping acknowledgement rather than a
                    // text line.
                    client.SendMessage_UsbPotBytes(new byte[] { 0x05 });
                    Harness.WaitFor(() => acks == 1, 3000, "the ping acknowledgement");

                    // The read answers "0x0200", which is 512, the wiper's starting value.
                    client.SendMessage_UsbPotHexValue16(0x0800);    // read RDAC
                    client.SendMessage_UsbPotString("name");
                    Harness.WaitFor(() => { lock (lines) return lines.Count == 2; }, 3000, "two reply lines");
                    Assert.Equal(new[] { "0x0200", "name = HOSTC" }, lines);

                    // A send to a pot that has gone is not logged as sent.
                    var sent = new List<string>();
                    // The handler is added only now, so the list holds only the text raised after
                    // the unplug.
                    client.TextInfo += (s, e) => { lock (sent) sent.Add(e.Text); };
                    pot.Unplug();
                    client.SendMessage_UsbPotString("name");
                    Assert.Empty(sent);
                }
                finally
                {
                    client.Close();
                }
                // Close leaves the client marked closed.
                Assert.False(client.IsOpen);
            }
        }
    }
}
