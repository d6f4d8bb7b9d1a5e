/*
 * Line-based client for a named pipe on the local machine. PipeConnectAsync creates the stream on
 * first use, connects on a thread-pool task, raises ConnectionStatus(true) and starts
 * PipeReadAsync. Each read is decoded as ASCII and passed to BasicProcessData, which splits the
 * text on CRLF and raises LineReceived for each non-empty line before the next read begins. Writes
 * are UTF-8, go through BeginWrite and are finished by PipeWriteCallback. A zero-byte read or a
 * write failure disposes the stream and sets it to null, so the next PipeConnectAsync builds a new
 * one; events can arrive on thread-pool threads.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Management;
using System.Management.Instrumentation;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.IO.Pipes;

namespace UsbPotBackEndLib
{
    public class PipeClient 
    {
        private string pipeName = string.Empty;
        private NamedPipeClientStream pipeClientStream = null;
        /// <summary>
        /// Reused by every read, so at most 1024 bytes arrive per call; decoding finishes before
        /// the next read is started.
        /// </summary>
        private byte[] buffer = new byte[1024];

        /// <summary>
        /// Holds text received after the last CRLF until later reads complete the line.
        /// </summary>
        private StringBuilder lineBuilder;
        private string lineTerminator = "\r\n";
        /// <summary>
        /// Set true after a connect and false by any read, write or connect failure; PipeTeardown
        /// does not update it.
        /// </summary>
        public bool IsConnected = false;
        public event EventHandler<bool> ConnectionStatus;

        /// <summary>
        /// Counts connect failures since the last successful connect.
        /// </summary>
        private int failureCount = 0;

        public event EventHandler<LineReceivedEventArgs> LineReceived;
        public event EventHandler<TextInfoEventArgs> TextInfo;
        public event EventHandler ConnectionFailure;

        public PipeClient(string pipeName) {
            this.pipeName = pipeName;
            lineBuilder = new StringBuilder();
            lineBuilder.Clear();
        }
        
        /// <summary>
        /// The server name "." is the local machine. If creation fails the stream stays null, so
        /// the next step in PipeConnectAsync throws and is counted there as a connect failure.
        /// </summary>
        void PipeCreate()
        {
            try
            {
                pipeClientStream = new NamedPipeClientStream(".", pipeName,
                PipeDirection.InOut,
                PipeOptions.Asynchronous);
            }
            catch
            {
                // if we fail to create the named pipe, abort...
                Raise_TextInfo("PipeCreate(): Pipe creation ERROR! Terminating process...");

                if (this.ConnectionFailure != null)
                {
                    this.ConnectionFailure(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Frees the stream so the next PipeConnectAsync creates a new one. It raises no
        /// ConnectionStatus event and leaves IsConnected as it was.
        /// </summary>
        public void PipeTeardown()
        {
            try
            {
                if (pipeClientStream != null)
                {
                    pipeClientStream.Dispose();
                    pipeClientStream = null;
                }
            }
            catch (Exception ex)
            {
                String msg = ex.Message;
            }
        }

        /// <summary>
        /// Returns at once, and the outcome arrives through ConnectionStatus, TextInfo and
        /// ConnectionFailure. timeout is in milliseconds, and Connect throws when no server accepts
        /// within it.
        /// </summary>
        public void PipeConnectAsync(int timeout = 1000)
        {
            Task task = Task.Run(() =>
            {
                try
                {
                    if (pipeClientStream == null)
                    {
                        PipeCreate();
                    }

                    // If the stream is already connected, the call does nothing and raises no
                    // event.
                    if (pipeClientStream.IsConnected == false)
                    {
                        pipeClientStream.Connect(timeout);
                        Raise_ConnectionStatus(true);
                        IsConnected = true;
                        failureCount = 0;
                        PipeReadAsync();
                    }
                }
                catch (Exception ex)
                {
                    Raise_TextInfo("ERROR [PipeConnectAsync] " + ex.Message);
                    IsConnected = false;
                    failureCount++;
                    Raise_TextInfo("Connect error count = " + failureCount);
                    // A connect resets failureCount, so four failures in a row raise
                    // ConnectionFailure, and every later one raises it again.
                    if (failureCount > 3) {
                        if (this.ConnectionFailure != null)
                        {
                            this.ConnectionFailure(this, new EventArgs());
                        }
                    }
                }
            });
        }

        /// <summary>
        /// async void, so exceptions never reach a caller. The catch ends the read loop and
        /// reports the pipe as not connected.
        /// </summary>
        private async void PipeReadAsync()
        {
            Int32 bytesRead = 0;
            try
            {
                // Waits for up to buffer.Length bytes; a single read may hold part of a line or
                // several lines.
                bytesRead = await pipeClientStream.ReadAsync(buffer, 0, buffer.Length);

                // Zero bytes means the server closed its end. The stream is disposed and nulled so
                // a later connect starts over, and no further read is started.
                if (bytesRead == 0)
                {
                    Raise_TextInfo("[PipeReadAsync] bytesRead==0, connection closed?");
                    Raise_ConnectionStatus(false);
                    if (pipeClientStream != null)
                    {
                        pipeClientStream.Dispose();
                        pipeClientStream = null;
                    }
                    IsConnected = false;
                    return;
                }

                if (bytesRead > 0)
                {
                    // ASCII decoding turns each byte above 0x7F into '?'.
                    string receivedString = Encoding.ASCII.GetString(buffer, 0, bytesRead);
                    BasicProcessData(receivedString);
                }

                // Starts the next read without awaiting it. Each call's own try/catch handles its
                // errors, and the chain stops only on a zero-byte read or an exception.
                PipeReadAsync();
    
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Raise_ConnectionStatus(false);
                IsConnected = false;
            }
        }

        /// <summary>
        /// Same as PipeWriteAsync, except that the "TX PING R" log line is raised only when
        /// showDebug is true. The message is sent as given, with no terminator added.
        /// </summary>
        public void PipeWriteAsyncNoDebug(string message, bool showDebug)
        {
            byte[] byteBuffer = Encoding.UTF8.GetBytes(message);
            string timestamp = string.Empty;
            string curTimeAndDate = DateTime.Now.ToString();

            if (curTimeAndDate.Length > 0)
            {
                // Keeps the text after the first space of the local date-time string, which drops
                // a leading date part. With no space, IndexOf gives -1 and the whole string is
                // kept.
                int posnStart = curTimeAndDate.IndexOf(" ") + 1;
                timestamp = curTimeAndDate.Substring(posnStart);
            }

            // CR and LF are removed only from the logged copy, so each log entry stays on one
            // line.
            string dbgMessage = message.Replace("\r", string.Empty).Replace("\n", string.Empty);
            if (showDebug)
            {
                Raise_TextInfo("TX PING R @" + timestamp + " >> " + dbgMessage);
            }

            try
            {
                // Throws NullReferenceException when not connected; the catch reports it and
                // marks the pipe as not connected.
                pipeClientStream.BeginWrite(byteBuffer, 0, byteBuffer.Length, PipeWriteCallback, null);
            }
            catch (Exception ex)
            {
                Raise_TextInfo("ERROR [PipeWriteAsync]: " + ex.Message);
                // Dropping the stream means the next PipeConnectAsync creates a fresh one; no
                // ConnectionStatus event is raised on this path.
                pipeClientStream?.Close();
                pipeClientStream?.Dispose();
                pipeClientStream = null;
                IsConnected = false;
            }
        }

        public void PipeWriteAsync(string message)
        {
            byte[] byteBuffer = Encoding.UTF8.GetBytes(message);
            string timestamp = string.Empty;
            string curTimeAndDate = DateTime.Now.ToString();

            if (curTimeAndDate.Length > 0)
            {
                int posnStart = curTimeAndDate.IndexOf(" ") + 1;
                timestamp = curTimeAndDate.Substring(posnStart);
            }

            string dbgMessage = message.Replace("\r", string.Empty).Replace("\n", string.Empty);
            Raise_TextInfo("TX @" + timestamp + " >> " + dbgMessage);
            try
            {
                pipeClientStream.BeginWrite(byteBuffer, 0, byteBuffer.Length, PipeWriteCallback, null);
            }
            catch (Exception ex)
            {
                Raise_TextInfo("ERROR [PipeWriteAsync]: " + ex.Message);
                pipeClientStream?.Close();
                pipeClientStream?.Dispose();
                pipeClientStream = null;
                IsConnected = false;
            }
        }

        private void PipeWriteCallback(IAsyncResult ar)
        {
            try
            {
                // Completes the write and surfaces any write error, which then drops the stream
                // just as a failed BeginWrite does.
                pipeClientStream.EndWrite(ar);
            }
            catch (Exception ex)
            {
                Raise_TextInfo("ERROR [PipeWriteCallback]: " + ex.Message);
                pipeClientStream?.Close();
                pipeClientStream?.Dispose();
                pipeClientStream = null;
                IsConnected = false;
            }
        }

        // This method takes the text coming from the pipe and builds up a complete "line".
        //   a line is delimited by our CR-LF terminator
        // When we see the LF in the text stream, we emit a "line received" event
        //   we also call this "pasing" the incoming stream as the lines are complete.
        private void BasicProcessData(string text)
        {
            try
            {
                // Example: chunks "ab\r" then "\ncd\r\n". The first call finds no CRLF and keeps
                // "ab\r"; the second builds "ab\r\ncd\r\n", raises "ab" and then "cd", and leaves
                // the builder empty.
                lineBuilder.Append(text);
                string lineBuilderContents = lineBuilder.ToString();
                int posnTerm = lineBuilderContents.IndexOf(lineTerminator);
                while (posnTerm >= 0)
                {
                    string line = lineBuilderContents.Substring(0, posnTerm);
                    string remainder = lineBuilderContents.Substring(posnTerm + lineTerminator.Length);
                    lineBuilder.Clear();
                    if (remainder.Length > 0)
                    {
                        // pass any 'remaining' bytes in buffer after LF, these will start the next line
                        // for example, if the following '\n' has not been received yet
                        lineBuilder.Append(remainder);
                    }

                    // Empty lines from back-to-back CRLFs are dropped without an event.
                    if (line.Length > 0)
                    {
                        Raise_LineReceived(line);
                    }
                    lineBuilderContents = lineBuilder.ToString();
                    posnTerm = lineBuilderContents.IndexOf(lineTerminator);
                }
            }
            catch (Exception ex)
            {
                String exMsg = "ERROR [BasicProcessData]: " + ex.Message;
                // Any partial line is discarded after an error.
                lineBuilder = new StringBuilder();
                Raise_TextInfo(exMsg);
            }
        }

        protected void Raise_ConnectionStatus(bool status)
        {
            if (this.ConnectionStatus != null)
            {
                this.ConnectionStatus(this, status);
            }
        }

        private void Raise_TextInfo(string msg)
        {
            TextInfoEventArgs evArg = new TextInfoEventArgs();
            evArg.Text = msg;

            if (this.TextInfo != null)
            {
                this.TextInfo(this, evArg);
            }
        }

        private void Raise_LineReceived(string line)
        {
            LineReceivedEventArgs evArg = new LineReceivedEventArgs();
            evArg.Line = line;

            if (this.LineReceived != null)
            {
                this.LineReceived(this, evArg);
            }
        }
    }
}
