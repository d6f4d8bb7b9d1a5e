/*
 * Wraps a MainViewModel so tests can wait on its log lines, comms state and port list. It points
 * the view model at the back end executable in the build folder and can start it. Every
 * MainTextInfo or UserTextInfo change is copied into a locked list. The Log, Logged and Wait
 * helpers poll that list or the view model through Harness.WaitFor until a match appears or the
 * timeout throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UsbPotLib;

namespace UsbPot.Tests
{
    /// <summary>
    /// The front end's view model with BackEndExePath at the built UsbPotBackEnd.exe, as the
    /// windows set it up; keeps every MainTextInfo and UserTextInfo line it raises.
    /// </summary>
    sealed class FrontEnd : IDisposable
    {
        /// <summary>
        /// Either the view model passed in, such as one a window also uses, or a new one.
        /// </summary>
        public readonly MainViewModel Vm;
        /// <summary>
        /// Written from PropertyChanged, which can fire on other threads, and read by the tests, so
        /// every access locks it.
        /// </summary>
        private readonly List<string> log = new List<string>();

        /// <summary>
        /// Pass start as false when a window will start the view model itself; the view model is
        /// then only set up and hooked.
        /// </summary>
        public FrontEnd(MainViewModel vm = null, bool start = true)
        {
            Vm = vm ?? new MainViewModel();
            // The handler is hooked before StartVM so that the earliest lines, such as the back
            // end start, are caught.
            Vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "MainTextInfo" || e.PropertyName == "UserTextInfo")
                {
                    // The current text is read on each change, so a line shown twice in a row is
                    // logged twice.
                    string text = e.PropertyName == "MainTextInfo" ? Vm.MainTextInfo : Vm.UserTextInfo;
                    lock (log) log.Add(text);
                }
            };
            // The front end starts the back end from the current directory, so this has to be set
            // before StartVM.
            Directory.SetCurrentDirectory(Harness.BuildDir);
            Vm.BackEndExePath = Path.Combine(Harness.BuildDir, "UsbPotBackEnd.exe");
            if (start)
                Vm.StartVM();
        }

        public string[] Log
        {
            // Returns a copy, so callers can enumerate it while new lines keep arriving.
            get { lock (log) return log.ToArray(); }
        }

        public bool Logged(string text)
        {
            // Matches a substring, so a test can give just the end of a line. Null texts are
            // skipped.
            return Log.Any(l => l != null && l.Contains(text));
        }

        public void WaitLogged(string text, int timeoutMs = 10000)
        {
            Harness.WaitFor(() => Logged(text), timeoutMs, "\"" + text + "\"");
        }

        public void WaitState(CommsStateEnum state, int timeoutMs = 20000)
        {
            // The timeout message includes the current state to show where the link stopped.
            Harness.WaitFor(() => Vm.commsState == state, timeoutMs, "state " + state + " (now " + Vm.commsState + ")");
        }

        public void WaitListed(string entry, int timeoutMs = 10000)
        {
            Harness.WaitFor(() => Vm.ComPortList.Contains(entry), timeoutMs, entry + " in the port list");
        }

        /// <summary>Picks the entry and opens it, as the windows' combo box and Open button do.</summary>
        public void Open(string name, string port)
        {
            // Open is only offered from the closed state, and only once the back end has listed
            // the entry.
            WaitState(CommsStateEnum.SerialClosed);
            WaitListed(name + " (" + port + ")");
            Vm.SelectedDeviceName = name;
            Vm.SelectedDeviceComPort = port;
            // Clears any earlier interruption before opening.
            Vm.IsCommsInterrupted = false;
            Vm.OpenComPortCommand.Execute(port);
            WaitState(CommsStateEnum.SerialOpen);
        }

        public void Dispose()
        {
            // Stops the view model, which ends its back end process.
            Vm.StopVM();
        }
    }
}
