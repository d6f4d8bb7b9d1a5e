// Stand-in for the USB digital potentiometer, a console program run with mono:
//
//     mono UsbPotDevice.exe NAME COMn
//
// Plugging in: it opens a pseudo-terminal in raw mode, links COMn in the current directory to its
// slave side (the back end opens the port by that path) and writes the key
// HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\VID_16D0&PID_0DAE\NAME with
// FriendlyName "USB Serial Device (COMn)", as Windows does for a plugged-in pot. Unplugging, when
// standard input ends or on Ctrl+C: it removes the key and the link.
//
// It answers the byte 0x05 (ping) with 0x06; a line "0xHHHH" (a 16-bit word, command in bits
// 13..10, data in bits 9..0) with one line "0xHHHH", 0xFFFF for what it refuses; and any other
// line as a console command. "reset" restarts it: it unplugs and plugs in again, under a new name
// after "name NEW", in its power-up state (wiper = last stored value, or 512; control register 0).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;

namespace UsbPotDevice
{
    public class Program
    {
        const string UsbKey = @"SYSTEM\CurrentControlSet\Enum\USB\VID_16D0&PID_0DAE";
        const string Version = "1.0.0";
        const int C0 = 1, C1 = 2, C3 = 8;

        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc")] static extern int grantpt(int fd);
        [DllImport("libc")] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int tcsetattr(int fd, int action, byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int symlink(string target, string linkPath);
        [DllImport("libc")] static extern int poll(int[] pollfd, uint nfds, int timeout);

        const int O_RDWR = 2, O_NOCTTY = 0x100;

        string name;            // as stored: a rename shows on the bus after the next reset
        string pluggedName;     // the name of the registry key while plugged in
        readonly string port;
        int master = -1, slave = -1;
        int wiper, control;
        readonly List<int> slots = new List<int>();
        readonly ManualResetEvent unplug = new ManualResetEvent(false);
        readonly object plugLock = new object();

        public Program(string name, string port)
        {
            this.name = name;
            this.port = port;
        }

        public static int Main(string[] args)
        {
            if (args.Length != 2 || !ValidName(args[0]) || !Regex.IsMatch(args[1], "^COM[0-9]+$"))
            {
                Console.Error.WriteLine("usage: UsbPotDevice.exe NAME COMn   (NAME: 1 to 20 letters and digits)");
                return 2;
            }
            Program pot = new Program(args[0], args[1]);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; pot.unplug.Set(); };
            new Thread(() => { while (Console.In.ReadLine() != null) { } pot.unplug.Set(); }) { IsBackground = true }.Start();

            pot.PlugIn();
            pot.unplug.WaitOne();
            pot.Unplug();
            return 0;
        }

        static bool ValidName(string s)
        {
            return Regex.IsMatch(s, "^[A-Za-z0-9]{1,20}$");
        }

        // Power-up state, a new pseudo-terminal, the COMn link and the registry key.
        void PlugIn()
        {
            lock (plugLock)
            {
                wiper = slots.Count > 0 ? slots[slots.Count - 1] : 512;
                control = 0;

                master = posix_openpt(O_RDWR | O_NOCTTY);
                if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                    throw new IOException("No pseudo-terminal (errno " + Marshal.GetLastWin32Error() + ")");
                string slavePath = Marshal.PtrToStringAnsi(ptsname(master));
                // Held open here so the master never reads end-of-file while no port is open.
                slave = open(slavePath, O_RDWR | O_NOCTTY);
                byte[] termios = new byte[256];
                tcgetattr(slave, termios);
                cfmakeraw(termios);
                tcsetattr(slave, 0, termios);

                File.Delete(port);
                symlink(slavePath, port);

                pluggedName = name;
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UsbKey + @"\" + pluggedName))
                {
                    key.SetValue("FriendlyName", "USB Serial Device (" + port + ")");
                    key.Flush();
                }
                int fd = master;
                new Thread(() => Serve(fd)) { IsBackground = true }.Start();
                Console.WriteLine("plugged in: " + name + " on " + port + " (" + slavePath + ")");
            }
        }

        void Unplug()
        {
            lock (plugLock)
            {
                if (master < 0)
                    return;
                using (RegistryKey usb = Registry.LocalMachine.OpenSubKey(UsbKey, true))
                {
                    if (usb != null)
                        usb.DeleteSubKeyTree(pluggedName, false);
                }
                File.Delete(port);
                close(slave);
                close(master);
                master = slave = -1;
                Console.WriteLine("unplugged: " + pluggedName);
            }
        }

        // Reads what the back end writes: 0x05 is a ping, other bytes make up CR LF lines. Polls,
        // so that it ends soon after Unplug has closed its pseudo-terminal.
        void Serve(int fd)
        {
            byte[] buf = new byte[256];
            StringBuilder line = new StringBuilder();
            int[] pollfd = new int[2];
            while (master == fd)
            {
                pollfd[0] = fd;
                pollfd[1] = 1; // events POLLIN, revents 0
                if (poll(pollfd, 1, 100) <= 0 || master != fd)
                    continue;
                long n = (long)read(fd, buf, (IntPtr)buf.Length);
                if (n <= 0)
                    return;
                for (int i = 0; i < n; i++)
                {
                    byte b = buf[i];
                    if (b == 0x05)
                    {
                        Send(fd, new byte[] { 0x06 });
                    }
                    else if (b == '\n')
                    {
                        string text = line.ToString().TrimEnd('\r');
                        line.Clear();
                        if (text.Length > 0)
                            Answer(fd, text);
                    }
                    else
                    {
                        line.Append((char)b);
                    }
                }
            }
        }

        void Answer(int fd, string text)
        {
            Match word = Regex.Match(text, "^0x([0-9A-Fa-f]{4})$");
            string reply = word.Success ? "0x" + Command(Convert.ToInt32(word.Groups[1].Value, 16)).ToString("X4") : ConsoleCommand(text);
            Send(fd, Encoding.ASCII.GetBytes(reply + "\r\n"));
            if (text == "reset")
            {
                // The pot restarts: off the bus for a moment, then back under its (new) name.
                new Thread(() =>
                {
                    Unplug();
                    Thread.Sleep(1000);
                    if (!unplug.WaitOne(0))
                        PlugIn();
                }) { IsBackground = true }.Start();
            }
        }

        /// <summary>Runs one 16-bit command word; the reply, or 0xFFFF when refused.</summary>
        public int Command(int word)
        {
            int data = word & 0x3FF;
            switch ((word >> 10) & 0xF)
            {
                case 1: // write RDAC, only while C1 allows wiper updates
                    if ((control & C1) != 0)
                        wiper = data;
                    return wiper;
                case 2: // read RDAC
                    return wiper;
                case 3: // store the wiper in the next one-time slot
                    if ((control & C0) != 0 && slots.Count < 20)
                    {
                        slots.Add(wiper);
                        control |= C3;
                        return wiper;
                    }
                    control &= ~C3;
                    return 0xFFFF;
                case 5: // read memory
                    if (data < 20)
                        return data < slots.Count ? slots[data] : 0;
                    if (data == 20 || data == 21)
                    {
                        int bits = 0;
                        for (int i = 0; i < 10; i++)
                            if ((data - 20) * 10 + i < slots.Count)
                                bits |= 1 << i;
                        return bits;
                    }
                    return 0xFFFF;
                case 6: // write C0..C2; C3 only reports the last store
                    control = (data & 7) | (control & C3);
                    return control;
                case 7: // read the control register
                    return control;
                default:
                    return 0xFFFF;
            }
        }

        /// <summary>Runs one console command line; the reply line.</summary>
        public string ConsoleCommand(string text)
        {
            if (text == "name")
                return "name = " + name;
            if (text.StartsWith("name "))
            {
                string newName = text.Substring(5);
                if (!ValidName(newName))
                    return "ERROR";
                name = newName;
                return "OK";
            }
            if (text == "version")
                return "version = " + Version;
            if (text == "reset" || text == "PWDG ON" || text == "PWDG OFF")
                return "OK";
            return "ERROR";
        }

        void Send(int fd, byte[] data)
        {
            write(fd, data, (IntPtr)data.Length);
        }
    }
}
