using System.Drawing;
using System.Windows.Forms;
using Xunit;
using UsbPotLib;

namespace UsbPot.Tests
{
    /// <summary>
    /// Both windows open as Program opens them, with the layout from their resources.
    /// </summary>
    public class WindowTests
    {
        [Fact]
        public void MainFormOpensWithItsLayout()
        {
            using (var host = new FormHost(() => new MainForm(new MainViewModel())))
            {
                Assert.Equal("Get COM Port List", host.Text("btnGetComPortList"));
                Assert.Equal("Open", host.Text("btnOpenComPort"));
                Assert.Equal("Centre", host.Text("btnSetCentre"));
                Assert.NotEqual(Point.Empty, host.Ui(() => host.Form.Controls.Find("grpDigPotValue", true)[0].Location));
            }
        }

        [Fact]
        public void DevMainFormOpensWithItsLayout()
        {
            using (var host = new FormHost(() => new DevMainForm(new MainViewModel())))
            {
                Assert.Equal("Start Server", host.Text("btnStartServer"));
                Assert.Equal("Kill Process", host.Text("btnKillProcess"));
                Assert.Equal("Start Ping Watchdog", host.Text("btnStartPingWatchdog"));
                Assert.True(host.Ui(() => ((TextBox)host.Form.Controls.Find("txtConsole", true)[0]).Multiline));
            }
        }
    }
}
