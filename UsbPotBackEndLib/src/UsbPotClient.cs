/*
 * Talks to the device over a serial port at 115200 baud, 8 data bits, no parity, one stop bit and
 * no handshake. Open replaces any earlier port and hooks SerialPort_DataReceived. That handler
 * removes every 0x06 byte from incoming data, raising PingAckReceived for each, and passes the
 * remaining bytes as ASCII text to BasicProcessData, which splits on CRLF and raises LineReceived
 * per line. The SendMessage_UsbPot methods write under txLocker, the text ones with CRLF appended,
 * and report sends through TextInfo. Receive events are raised on the serial port's event thread.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Globalization;

namespace UsbPotBackEndLib
{
    public class UsbPotClient
    {
        public event EventHandler<TextInfoEventArgs> TextInfo;
        public event EventHandler<LineReceivedEventArgs> LineReceived;
        public event EventHandler PingAckReceived;

        /// <summary>
        /// Null until Open and again after Close; Open always replaces it with a new instance.
        /// </summary>
        SerialPort serialPort = null;
        /// <summary>
        /// Carries a partial line from one DataReceived call to the next.
        /// </summary>
        StringBuilder lineBuilder;
        /// <summary>
        /// Serializes writes so messages from different threads do not interleave on the port.
        /// </summary>
        object txLocker=new object();

        string lineTerminator="\r\n";

        /// <summary>
        /// Incremented after each write on the open port that returns without error.
        /// </summary>
        int packetsSent=0;

        // ctor
        public UsbPotClient()
        {
            lineBuilder = new StringBuilder();
            lineBuilder.Clear();
        }

        /// <summary>
        /// Returns "nm" when no port object exists.
        /// </summary>
        public string PortName
        {
            get
            {
                string portName = "nm";
                try
                {
                    if (serialPort != null)
                    {
                        portName = serialPort.PortName;
                    }
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                }

                return portName;
            }
        }

        /// <summary>
        /// False when no port object exists or the port is closed.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                bool retVal = false;
                try
                {
                    if (serialPort != null)
                    {
                        retVal = serialPort.IsOpen;
                    }
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Returns false and reports through TextInfo when setup fails. serialPort then still
        /// refers to the unopened port, so IsOpen reports false.
        /// </summary>
        public bool Open(string portName)
        {
            // Init
            int baudRate = 115200;
            Parity parity = Parity.None;
            int dataBits = 8;
            StopBits stopBits = StopBits.One;
            Handshake handshake = Handshake.None;

            // Closing first leaves at most one port open and one handler attached.
            Close();

            // Setup
            try
            {
                serialPort = new SerialPort();
                serialPort.PortName = portName;
                serialPort.BaudRate = baudRate;
                serialPort.Parity = parity;
                serialPort.DataBits = dataBits;
                serialPort.StopBits = stopBits;
                serialPort.Handshake = handshake;
                // With a threshold of 1 the event fires as soon as any byte is waiting, and the
                // handler then reads everything available.
                serialPort.ReceivedBytesThreshold = 1; // trigger event as soon as possible               
                serialPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);
                serialPort.Open();
            }
            catch (Exception ex)
            {
                string exMsg = "Error: Open() - " + ex.Message;
                Raise_TextInfo(exMsg);

                // handle error accordingly
                return false;
            }

            return true;
        }

        public void Close()
        {
            try
            {
                if (serialPort != null)
                {
                    serialPort.Close();
                    // A new delegate instance still unsubscribes, because delegates compare by
                    // target and method.
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(SerialPort_DataReceived);
                }
                // Nulled so IsOpen and PortName report no port afterwards.
                serialPort = null;
            }
            catch (Exception ex)
            {
                string exMsg = "Error: Close() - " + ex.Message;
                Raise_TextInfo(exMsg);

                // but handle error accordingly
                serialPort = null;
            }
        }

        // This event handler runs on a thread.
        // Convert whatever we get into text and send this off to the parser
        void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int cnt = 0;
            try
            {
                if (serialPort.IsOpen)
                {
                    cnt = serialPort.BytesToRead;
                }
            }
            catch (Exception ex)
            {
                string exMsg = ex.Message;
                return;
            }

            // Sized to BytesToRead at that moment. If the port was closed, cnt stays 0, nothing is
            // read and the handler returns.
            byte[] buffer = new byte[cnt];
            int retCnt = 0;
            try
            {
                if (serialPort.IsOpen)
                {
                    retCnt = serialPort.Read(buffer, 0, cnt);
                }
            }
            catch (Exception ex)
            {
                string exMsg = ex.Message;
                return;
            }

            if (retCnt == 0)
                return;

            int buflen = retCnt;
            int keptCount = 0;
            int bytesRemaining = buflen;

            byte bufByte = 0;
            // Compacts in place: each byte other than 0x06 moves down to keptCount. Example: 'A',
            // 0x06, 'B' raises one ack and leaves "AB" with bytesRemaining 2.
            for (int x = 0; x < buflen; x++)
            {
                bufByte = buffer[x];
                if (bufByte == '\x06')
                {
                    bytesRemaining--;
                    Raise_PingAckReceived();
                }
                else
                {
                    if (keptCount != x)
                    {
                        buffer[keptCount] = bufByte;
                    }
                    keptCount++;
                }
            }

            // bytesRemaining equals keptCount here, so only the compacted bytes are decoded.
            string fromSerial = Encoding.ASCII.GetString(buffer, 0, bytesRemaining);

            // Empty when every byte was an ack, and then no text is processed.
            if (fromSerial != string.Empty)
            {
                BasicProcessData(fromSerial);
            }
        }

        // This method takes the text coming from the COM port and builds up a complete "line".
        //   a line is delimited by our CR-LF terminator
        // When we see the LF in the text stream, we emit a "line received" event
        //   we also call this "pasing" the incoming stream as the lines are complete.
        private void BasicProcessData(string text)
        {
            try
            {
                lineBuilder.Append(text);
                string lineBuilderContents = lineBuilder.ToString();
                int posnTerm = -1;
                posnTerm = lineBuilderContents.IndexOf(lineTerminator);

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

                    // A line cut before the CRLF can still hold a lone CR or LF. Both are removed,
                    // so "12\r34" is raised as "1234".
                    string tmpLine = line.Replace("\r", string.Empty).Replace("\n", string.Empty);
                    if (tmpLine.Length > 0)
                    {
                        Raise_LineReceived(tmpLine);
                    }
                    else
                    {
                        // Unlike PipeClient, an empty line still raises LineReceived, with the
                        // marker text "[EMPTY LINE]".
                        Raise_LineReceived("[EMPTY LINE]");
                    }
                    lineBuilderContents = lineBuilder.ToString();
                    posnTerm = lineBuilderContents.IndexOf(lineTerminator);
                }
            }
            catch (Exception ex)
            {
                String exMsg = "ERROR [BasicProcessData]: " + ex.Message;
                // The partial line is discarded after an error.
                lineBuilder = new StringBuilder();
                Raise_TextInfo(exMsg);
            }
        }

        /// <summary>
        /// Writes the bytes as given, with no CRLF added. A closed port sends nothing, and errors,
        /// including a null port, are ignored.
        /// </summary>
        private void SendMessage_Binary(byte[] byteData)
        {
            lock (txLocker)
            {
                try
                {
                if (serialPort.IsOpen)
                {
                    serialPort.Write(byteData, 0, byteData.Length);
                    this.packetsSent++;
                }
                }
                catch (Exception ex)
                {
                    string exMsg = ex.Message;
                }
            }
        }

        ////////////////////////////////////////////////////
        // NOTE: The USBPot requires a CRLF zero (0x000D, 0x000A) terminator. Even on a single hex transmit/receive operations, an added CRLF has to be sent.
        private void SendMessage_Text(string message)
        {
            // Unlike SendMessage_Binary, errors are rethrown and leave the lock, so callers can
            // skip logging a send that failed.
            lock (txLocker)
            {
                try
                {
                if (serialPort.IsOpen)
                {
                    serialPort.Write(message);
                    this.packetsSent++;
                }
                }
                catch (Exception ex)
                {
                    string exMsg = ex.Message;
                    throw;
                }
            }
        }

        public void SendMessage_UsbPotHexValue16(UInt16 val)
        {
            // format the text in the format the backend lib would use
            //   0xXXXX
            string hexStr4 = val.ToString("X4");
            // Example: val 0x01AB formats as "01AB", giving "0x01AB"; the value always goes out as
            // four uppercase hex digits after "0x".
            string strVal="0x" + hexStr4[0] + hexStr4[1] + hexStr4[2] + hexStr4[3];
            string strToSendCRLF = strVal + "\r\n";
            try
            {
                // Logging follows the write, so a send that throws is not logged; the catch below
                // ends the call quietly.
                SendMessage_Text(strToSendCRLF);
                //emit to log
                string timestamp = string.Empty;
                string curTimeAndDate = DateTime.Now.ToString();

                if (curTimeAndDate.Length > 0)
                {
                    // Text after the first space of the local date-time string, which drops a
                    // leading date part; with no space the whole string is kept.
                    int posnStart = curTimeAndDate.IndexOf(" ") + 1;
                    timestamp = curTimeAndDate.Substring(posnStart);
                }
                Raise_TextInfo("COM TX @" + timestamp + " >> " + strVal);
            }
            catch (Exception ex)
            {
                string exMsg = ex.Message;
            }
        }

        public void SendMessage_UsbPotString(string message)
        {
            // The CRLF is appended here, so a message that already ends in CRLF goes out with two.
            string strToSendCRLF = message + "\r\n";
            try
            {
                SendMessage_Text(strToSendCRLF);
                //emit to log
                string timestamp = string.Empty;
                string curTimeAndDate = DateTime.Now.ToString();

                if (curTimeAndDate.Length > 0)
                {
                    int posnStart = curTimeAndDate.IndexOf(" ") + 1;
                    timestamp = curTimeAndDate.Substring(posnStart);
                }
                Raise_TextInfo("COM TX @" + timestamp + " >> " + message);
            }
            catch (Exception ex)
            {
                string exMsg = ex.Message;
            }
        }
        /// <summary>
        /// Sends the bytes unchanged, without the CRLF that the text methods add.
        /// </summary>
        public void SendMessage_UsbPotBytes(byte[] bytes)
        {
            try
            {
                SendMessage_Binary(bytes);

            }
            catch (Exception ex)
            {
                string exMsg = ex.Message;
            }
        }

        /// <summary>
        /// Handlers run synchronously on the raising thread, which is the serial event thread for
        /// receive-side messages.
        /// </summary>
        protected void Raise_TextInfo(string msg)
        {
            TextInfoEventArgs evArg = new TextInfoEventArgs();
            evArg.Text = msg;

            if (this.TextInfo != null)
            {
                this.TextInfo(this, evArg);
            }
        }

        protected void Raise_LineReceived(string line)
        {
            LineReceivedEventArgs evArg = new LineReceivedEventArgs();
            evArg.Line = line;

            if (this.LineReceived != null)
            {
                this.LineReceived(this, evArg);
            }
        }

        /// <summary>
        /// Raised once per 0x06 byte, before the text from the same read is turned into lines.
        /// </summary>
        protected void Raise_PingAckReceived()
        {
            EventArgs evArg = new EventArgs();

            if (this.PingAckReceived != null)
            {
                this.PingAckReceived(this, evArg);
            }
        }
            }
        }
