using System;
using System.Diagnostics;
using System.Text;
using System.IO.Pipes;
using System.Security.Principal;

namespace UsbPotLib
{
    // TextInfoEventArgs 
    public class TextInfoEventArgs : EventArgs
    {
        public string Text;
    }

    // LineReceivedEventArgs 
    public class LineReceivedEventArgs : EventArgs
    {
        public string Line;
    }

    /// <summary>
    /// Single-client named pipe server. It reads ASCII, splits the input into CRLF-terminated lines
    /// and reports through events raised on pool threads.
    /// </summary>
    public class PipeServer
    {
        private NamedPipeServerStream pipeServerStream = null;
        private string pipeName;

        // on success true,
        // on failure or client diconnect false
        public event EventHandler<bool> ConnectionStatus;
        public event EventHandler<TextInfoEventArgs> TextInfo;
        public event EventHandler<LineReceivedEventArgs> LineReceived;

        /// <summary>
        /// 1024 bytes per read. A longer line arrives over several reads and is joined in
        /// lineBuilder.
        /// </summary>
        private byte[] buffer = new byte[1024];
        private StringBuilder lineBuilder;
        private string lineTerminator = "\r\n";

        public bool IsConnected = false;

        public PipeServer(string name)
        {
            this.pipeName = name;
            lineBuilder = new StringBuilder();
            lineBuilder.Clear();
        }

        #region PipeListenAsync
        // new client
        // call this when ready to create a pipe
        // do not call this method if a client is already connected
        public void PipeListenAsync()
        {
            try
            {
                if (pipeServerStream == null)
                {
                    // One instance only, so a second client cannot connect until this stream is
                    // torn down and listening starts again.
                    pipeServerStream =
                        new NamedPipeServerStream(pipeName,
                        PipeDirection.InOut,
                        1,
                        PipeTransmissionMode.Byte,
                        PipeOptions.Asynchronous);     // flag as asynchronus
                }
                pipeServerStream.BeginWaitForConnection(WaitForConnectionCallBack, null);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs on a pool thread. Subscribers to ConnectionStatus must marshal to the UI
        /// themselves.
        /// </summary>
        private void WaitForConnectionCallBack(IAsyncResult ar)
        {
            try
            {
                pipeServerStream.EndWaitForConnection(ar);
                Raise_ConnectionStatus(true);     // true = good connection
                // This is set after the event fires, so a handler that checks IsConnected still
                // sees false.
                IsConnected = true;
                // Reading starts only after a connection, so no read is ever pending on an
                // unconnected stream.
                PipeReadAsync();               // client connect's start be ready for anything
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                Raise_ConnectionStatus(false);
            }
        }
        #endregion

        #region PipeTeardown
        /// <summary>
        /// After this call the stream is null. PipeListenAsync creates a new one when called again.
        /// </summary>
        public void PipeTeardown()
        {
            try
            {
                if (pipeServerStream != null)
                {
                    if (pipeServerStream.IsConnected)
                    {
                        pipeServerStream.Disconnect();
                    }
                    pipeServerStream.Dispose();
                    pipeServerStream = null;
                }
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
        }
        #endregion

        #region PipeReadAsync
        /// <summary>
        /// Each read schedules the next one, so one read is pending at a time and bytes are handled
        /// in arrival order.
        /// </summary>
        private async void PipeReadAsync()
        {
            int bytesRead = 0;
            try
            {
                bytesRead = await pipeServerStream.ReadAsync(buffer, 0, buffer.Length);
                // Zero bytes means the client closed. The stream is dropped, so PipeListenAsync
                // must be called again to accept another client.
                if (bytesRead == 0)         // client closed connection
                {
                    string stringDataEnd = "Pipe Connection closed.";
                    Raise_TextInfo(stringDataEnd);

                    pipeServerStream.Disconnect();
                    pipeServerStream.Dispose();
                    pipeServerStream = null;
                    IsConnected = false;
                    lineBuilder.Clear();
                    Raise_ConnectionStatus(false);
                    return;
                }

                if (bytesRead > 0)
                {
                    // Bytes above 0x7F decode as '?'. Writes use UTF8, which is the same as ASCII
                    // for ASCII text.
                    string receivedString = Encoding.ASCII.GetString(buffer, 0, bytesRead);
                    BasicProcessData(receivedString);
                }
                // Not awaited. The next read starts on its own and this call returns.
                PipeReadAsync();             // pump thread
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                IsConnected = false;
                Raise_ConnectionStatus(false);
            }
        }
        #endregion

        #region PipeWriteAsync

        /// <summary>
        /// The caller must include the "\r\n" terminator. This method sends the text exactly as
        /// given.
        /// </summary>
        public void PipeWriteAsync(string message, bool showDebug)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);

            // debug code to display time of tx
            string t = string.Empty;
            string s = DateTime.Now.ToString();
            if (s.Length > 0)
            {
                // Takes the text after the first space, which is the time part when the date and
                // time are separated by a space.
                int index = s.IndexOf(" ") + 1;
                t = s.Substring(index);
            }
            string m = message.Replace("\r", string.Empty).Replace("\n", string.Empty);
            if (showDebug)
            {
                Raise_TextInfo("TX @" + t + " >> " + m);
            }
            // end debug code

            try
            {
                // With no connected stream this throws. The stream is then dropped and IsConnected
                // cleared, without raising ConnectionStatus.
                pipeServerStream.BeginWrite(bytes, 0, bytes.Length, PipeWriteCallback, null);
            }
            catch (Exception ex)
            {
                Raise_TextInfo("ERROR [PipeWriteAsync]: " + ex.Message);
                if (pipeServerStream != null)
                {
                    pipeServerStream.Close();
                    pipeServerStream.Dispose();
                    pipeServerStream = null;
                }
                IsConnected = false;
            }
        }

        /// <summary>
        /// Same as the overload above, but the TX line is always reported.
        /// </summary>
        public void PipeWriteAsync(string message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);

            // debug code to display time of tx
            string t = string.Empty;
            string s = DateTime.Now.ToString();
            if (s.Length > 0)
            {
                int index = s.IndexOf(" ") + 1;
                t = s.Substring(index);
            }
            string m = message.Replace("\r", string.Empty).Replace("\n", string.Empty);
            Raise_TextInfo("TX @" + t + " >> " + m);
            // end debug code

            try
            {
                pipeServerStream.BeginWrite(bytes, 0, bytes.Length, PipeWriteCallback, null);
            }
            catch (Exception ex)
            {
                Raise_TextInfo("ERROR [PipeWriteAsync]: " + ex.Message);
                if (pipeServerStream != null)
                {
                    pipeServerStream.Close();
                    pipeServerStream.Dispose();
                    pipeServerStream = null;
                }
                IsConnected = false;
            }
        }

        /// <summary>
        /// A failed write drops the stream. A new PipeListenAsync call is needed before the next
        /// write.
        /// </summary>
        private void PipeWriteCallback(IAsyncResult ar)
        {
            try
            {
                pipeServerStream.EndWrite(ar);
            }
            catch (Exception ex)
            {
                Raise_TextInfo("ERROR [PipeWriteCallback]: " + ex.Message);
                // this pipe is toast in most cases
                if (pipeServerStream != null)
                {
                    pipeServerStream.Close();
                    pipeServerStream.Dispose();
                    pipeServerStream = null;
                }
                IsConnected = false;
            }
        }
        #endregion

        #region BasicProcessData
        // create complete line of ASCII chars by B[] and store until line completion in remainder
        // if we have remainder, add contents to repeat string builder buildup
        // once line indifies \r\n, we have complete messages and raise event to user
        private void BasicProcessData(string text)
        {
            // rx is a byte array stored in buffer, then converted into text.
            // we use a string builder to accumulate received data from message start to end
            // when we encounter lineterm, we fire off received event for processing
            try
            {
                lineBuilder.Append(text); // add the terminal chars to our string

                string data = lineBuilder.ToString();
                int eolIndex = data.IndexOf(lineTerminator);    // end of line terminator logic
                while (eolIndex >= 0)
                {
                    string line = data.Substring(0, eolIndex);
                    // The text after the terminator is kept for the next pass, which may be the
                    // start of a partial line.
                    string remainder = data.Substring(eolIndex + lineTerminator.Length);

                    lineBuilder.Clear();
                    if (remainder.Length > 0)
                    {
                        lineBuilder.Append(remainder);
                    }

                    // Empty lines, as from "\r\n\r\n", are dropped without raising an event.
                    if (line.Length > 0)
                    {
                        Raise_LineReceived(line);
                    }

                    data = remainder;
                    eolIndex = data.IndexOf(lineTerminator);
                }
            }
            catch (Exception e)
            {
                string msg = "ERROR [BasicProcessData]: " + e.Message;
                // if this error shows up more then once, it is fatal
                // return strStrBuilder to a cleared state while we notify the user
                lineBuilder = new StringBuilder();
                Raise_TextInfo(msg);
            }
        }
        #endregion

        #region Notifications to "User" (encompasses services / UI)

        protected void Raise_ConnectionStatus(bool status)
        {
            // This copy of the null check and call is not atomic with unsubscribing on another
            // thread.
            if (ConnectionStatus != null)
            {
                ConnectionStatus(this, status);
            }
        }

        protected void Raise_TextInfo(string msg)
        {
            TextInfoEventArgs e = new TextInfoEventArgs();
            e.Text = msg;
            if (TextInfo != null)
            {
                TextInfo(this, e);
            }
        }

        protected void Raise_LineReceived(string line)
        {
            LineReceivedEventArgs e = new LineReceivedEventArgs();
            e.Line = line;
            if (LineReceived != null)
            {
                LineReceived(this, e);
            }
        }
        #endregion

    }
}
