using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UsbPot.Tests
{
    /// <summary>
    /// The pot stand-in (UsbPotDevice.exe) run from the build folder: constructing it plugs the
    /// pot in, Unplug (or Dispose) closes its standard input and waits until it has gone.
    /// </summary>
    sealed class PotDevice : IDisposable
    {
        private Process process;
        private readonly StringBuilder output = new StringBuilder();
        public readonly string Name;
        public readonly string Port;

        public PotDevice(string name, string port)
        {
            Name = name;
            Port = port;
            ProcessStartInfo info = new ProcessStartInfo("mono", "UsbPotDevice.exe " + name + " " + port);
            info.WorkingDirectory = Harness.BuildDir;
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { lock (output) { output.AppendLine(e.Data); } };
            process.BeginOutputReadLine();
            Harness.WaitFor(() => Output.Contains("plugged in: " + name), 10000, name + " to plug in");
        }

        public string Output
        {
            get { lock (output) { return output.ToString(); } }
        }

        /// <summary>Times the pot has plugged in (a reset plugs in again).</summary>
        public int PlugIns(string name)
        {
            string text = Output;
            int count = 0;
            for (int i = text.IndexOf("plugged in: " + name + " "); i >= 0; i = text.IndexOf("plugged in: " + name + " ", i + 1))
                count++;
            return count;
        }

        public bool IsPluggedIn
        {
            get { return File.Exists(Path.Combine(Harness.BuildDir, Port)); }
        }

        public void Unplug()
        {
            if (process == null)
                return;
            process.StandardInput.Close();
            if (!process.WaitForExit(5000))
                process.Kill();
            process.Dispose();
            process = null;
        }

        public void Dispose()
        {
            Unplug();
        }
    }
}
