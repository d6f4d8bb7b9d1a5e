// Stand-in for System.IO.Ports.SerialPort, compiled into UsbPotBackEndLib when not building on
// Windows (it then takes the place of Mono's, warning CS0436). Mono's cannot set
// ReceivedBytesThreshold, never raises DataReceived and cannot open a pseudo-terminal. This one
// opens PortName as a path, as Mono does ("COM7" is the file COM7 in the current directory),
// reads on a background thread and raises DataReceived once ReceivedBytesThreshold bytes wait.
// It has only the members UsbPotClient uses; the line settings are kept but not applied.
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs
    {
    }

    public class SerialPort
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);
        [DllImport("libc")]
        private static extern int close(int fd);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollFd[] fds, uint nfds, int timeout);

        private int fd = -1;
        private Thread reader;
        private volatile bool closing;
        private readonly object bufferLock = new object();
        private readonly MemoryStream received = new MemoryStream();

        public event SerialDataReceivedEventHandler DataReceived;

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Handshake Handshake { get; set; }
        /// <summary>
        /// Starts at 0 and takes any value, where the .NET class starts at 1 and throws
        /// ArgumentOutOfRangeException for values below 1; the reader loop treats anything below 1
        /// as 1.
        /// </summary>
        public int ReceivedBytesThreshold { get; set; }

        public bool IsOpen
        {
            get { return fd >= 0; }
        }

        /// <summary>
        /// Gives 0 on a closed port, since Close empties the buffer, where the .NET class throws
        /// InvalidOperationException.
        /// </summary>
        public int BytesToRead
        {
            get { lock (bufferLock) { return (int)received.Length; } }
        }

        public void Open()
        {
            if (IsOpen)
                throw new InvalidOperationException("The port is already open.");
            int handle = open(PortName, O_RDWR | O_NOCTTY);
            if (handle < 0)
                throw new IOException("Cannot open " + PortName + " (errno " + Marshal.GetLastWin32Error() + ")");
            fd = handle;
            closing = false;
            reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start();
        }

        public void Close()
        {
            if (!IsOpen)
                return;
            closing = true;
            if (reader != null && reader != Thread.CurrentThread)
                reader.Join(1000);
            close(fd);
            fd = -1;
            lock (bufferLock) { received.SetLength(0); }
        }

        /// <summary>
        /// Returns at once, with 0 when nothing waits, and does not check that the port is open;
        /// the .NET class throws on a closed port and blocks until a byte arrives or ReadTimeout
        /// passes.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            lock (bufferLock)
            {
                byte[] all = received.ToArray();
                int n = Math.Min(count, all.Length);
                Array.Copy(all, 0, buffer, offset, n);
                received.SetLength(0);
                received.Write(all, n, all.Length - n);
                return n;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The port is closed.");
            int done = 0;
            while (done < count)
            {
                byte[] rest = new byte[count - done];
                Array.Copy(buffer, offset + done, rest, 0, rest.Length);
                long n = (long)write(fd, rest, (IntPtr)rest.Length);
                if (n <= 0)
                    throw new IOException("Write to " + PortName + " failed (errno " + Marshal.GetLastWin32Error() + ")");
                done += (int)n;
            }
        }

        public void Write(string text)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            Write(data, 0, data.Length);
        }

        // Polls so that Close can end it; stops when the device side has gone (read fails).
        private void ReadLoop()
        {
            byte[] chunk = new byte[1024];
            PollFd[] fds = new PollFd[1];
            while (!closing)
            {
                fds[0].fd = fd;
                fds[0].events = POLLIN;
                fds[0].revents = 0;
                int ready = poll(fds, 1, 100);
                if (ready <= 0 || closing)
                    continue;
                long n = (long)read(fd, chunk, (IntPtr)chunk.Length);
                if (n <= 0)
                    return;
                int waiting;
                lock (bufferLock)
                {
                    received.Write(chunk, 0, (int)n);
                    waiting = (int)received.Length;
                }
                SerialDataReceivedEventHandler handler = DataReceived;
                if (handler != null && waiting >= Math.Max(1, ReceivedBytesThreshold))
                    handler(this, new SerialDataReceivedEventArgs());
            }
        }
    }
}
