using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;

namespace UsbPotBackEndLib
{
    /// <summary>
    /// Bridges pipe requests from the front end to the serial device. Each reply goes back on the
    /// pipe with the request's sequence number. Device replies are tied to requests only by arrival
    /// order and the 1500 ms wait, not by their content.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        const string TITLE_TEXT = "UsbPot - BackEnd";
        private string CONFIG_INFO = "";

        private Timer tmr = null;

		private ProtocolProcessor protocol = new ProtocolProcessor();

		private bool isSerialPingSignaled = false;
		private ManualResetEvent serialPingEvent = null;
		private const int SERIAL_PING_TIMEOUT = 1500;

		private bool isSerialCommsSignaled = false;
        private ManualResetEvent serialCommsEvent = null;
        private const int SERIAL_COMMS_TIMEOUT = 1500;

        private string pipeName = String.Empty;		// Name of the messaging pipe (shared with FrontEnd)

		private PipeClient pipeClient = null;		// Client used to interface with the FrontEnd through the named pipe
		private UsbPotClient serialClient = null;   // Interface to talk to a com port.

		private Stopwatch stopwatch = null;

		private WmiHelper wmi = null;
		private ComPortHelper comPortHelper = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public MainViewModel()
        {
			GetArguments();

			serialPingEvent = new ManualResetEvent(false);
			serialCommsEvent = new ManualResetEvent(false);

			stopwatch = new Stopwatch();
        }

		/// <summary>
		/// Create instances needed for communication.
		/// </summary>
		private void InitializeComms()
		{
			// Named pipe client
			pipeClient = new PipeClient(pipeName);
			pipeClient.ConnectionStatus += pipeclient_ConnectionStatus;
			pipeClient.LineReceived += pipeclient_LineReceived;
			pipeClient.TextInfo += pipeclient_TextInfo;
			pipeClient.ConnectionFailure += pipeClient_ConnectionFailure;

			// Open serial port and get handle
			serialClient = new UsbPotClient();
			serialClient.TextInfo += serialClient_TextInfo;
			serialClient.LineReceived += serialClient_LineReceived;
			serialClient.PingAckReceived += serialClient_PingAckReceived;
		}

		/// <summary>
		/// Event handler. Flag a system failure because the connection
		/// to the front end has failed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pipeClient_ConnectionFailure(object sender, EventArgs e)
		{
			// Set the IsSystemFailure property to true.
			IsSystemFailure = true;
		}

		/// <summary>
		/// Event processing.
		/// </summary>
		public void StartVM()
		{
			Process currentProcess = Process.GetCurrentProcess();
			currentProcess.PriorityClass = ProcessPriorityClass.High;

			this.PrintArguments();
			this.PrintEnvironmentInfo();

			// Use the "Version" class to get the version info and format it.
			var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			// CONFIG_INFO is filled in by PrintEnvironmentInfo above, so that call must come
			// before the title is built.
			string versionString = version.ToString(3);

			// - Set the title
			Title = TITLE_TEXT + " - Version " + versionString + " " + CONFIG_INFO;

			MainTextInfo = "Pipe name = " + pipeName;

			// Configure the heart beat display
			PingState_Initialize();
			BackEndPingAckTime = 0;

			// Open the Pipe
			this.InitializeComms();

			// Subscribed after InitializeComms because the handler writes to pipeClient.
			wmi = new WmiHelper();
			wmi.StartNotifications();
			wmi.UsbDeviceChange += this.wmi_UsbDeviceChange;

			// To find all reference designators on a PC use in a command prompt:
			//   wmic PATH Win32_PnPEntity get Name,Status,Manufacturer,ClassGuid,Service,Caption,DeviceID
			comPortHelper = new ComPortHelper();

			// Start scanning on a timer event..
			int firstTime = 250;
			int secondTime = 250;
			// The first tick reads pipeClient and serialClient, so InitializeComms must run before
			// this timer starts.
			tmr = new Timer(new TimerCallback(tmr_Tick), null, firstTime, secondTime);
		}

		/// <summary>
		/// Event processing.
		/// </summary>
		public void StopVM()
		{
			wmi.UsbDeviceChange -= this.wmi_UsbDeviceChange;
			wmi.StopNotifications();
		}

		/// <summary>
		/// Parses the incoming command line arguments.
		/// </summary>
		public void GetArguments()
		{
			string[] args = Environment.GetCommandLineArgs();

			// The pipe name is set from args[1] only when there are exactly three entries, the
			// program path plus two arguments. Otherwise it stays empty. args[2] is not read.
			if (args.Length == 3)
			{
				this.pipeName = args[1];
			}
		}

		/// <summary>
		/// Print the command line arguments.
		/// </summary>
		public void PrintArguments()
		{
			string[] args = Environment.GetCommandLineArgs();
			int i = 0;

			foreach (string arg in args)
			{
				MainTextInfo = "a[" + i + "]= " + arg;
				i++;
			}
		}

		/// <summary>
		/// Print out operating system info.
		/// </summary>
		private void PrintEnvironmentInfo()
		{
			MainTextInfo = "Is 64-bit Operating System: " + Environment.Is64BitOperatingSystem.ToString();
			MainTextInfo = "Is 64-bit Process: " + Environment.Is64BitProcess.ToString();
			MainTextInfo = "SizeOf IntPtr is: " + IntPtr.Size;

			if (Environment.Is64BitProcess)
			{
				CONFIG_INFO = "(64-bit Debug)";
			}
			else
			{
				CONFIG_INFO = "(32-bit Debug)";
			}
		}

		/// <summary>
		/// Event handler. Report a USB device change to the front end.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="txt"></param>
		private void wmi_UsbDeviceChange(object sender, string txt)
		{
			Task.Run(() =>
			{
				MainTextInfo = txt;

				// If this process has a pipe to the front end then send an unsolicited
				// message on the pipe.
				this.SendPipeUnsolicited_UsbDeviceChange();
			});
		}

		/// <summary>
		/// Callback event when the pipe connection connection/dissconnection occurs.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="status"></param>
		private void pipeclient_ConnectionStatus(object sender, bool status)
		{
			if (status)
			{
				IsPipeClientConnected = true;
			}
			else
			{
				IsPipeClientConnected = false;
			}
		}

		/// <summary>
		/// An incoming text line has arrived from the Pipe, so process it. The incoming line
		/// will be taken off the ProtocolProcessor's list and compared against all the
		/// known commands. The needed text info will be displayed in a text box and
		/// the appropriate action taken to setup GUI objects.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pipeclient_LineReceived(object sender, LineReceivedEventArgs e)
		{
			string pipeLine = e.Line;

			// Create a task to do work on an alternate thread.
			Task.Run(() =>
			{
				// Runs off the pipe reader's thread because the handlers block for up to 1500 ms
				// while they wait on the serial reply. One line at a time: the handlers read the
				// shared protocol message, which the next line would overwrite.
				lock (protocol)
				{
					this.Pipe_ProcessLine(pipeLine);
				}
			});
		}

		/// <summary>
		/// Callback event when text information is available to display in a text area.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pipeclient_TextInfo(object sender, TextInfoEventArgs e)
		{
			MainTextInfo = e.Text;
		}

		/// <summary>
		/// Callback event on a received serial line.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void serialClient_LineReceived(object sender, LineReceivedEventArgs e)
		{
			// Process the incoming serial line synchronously.
			this.Serial_ProcessLine(e.Line);
		}

		/// <summary>
		/// Callback for the connection's TextInfo event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void serialClient_TextInfo(object sender, TextInfoEventArgs e)
		{
			MainTextInfo = e.Text;
		}

		/// <summary>
		/// Event Handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void serialClient_PingAckReceived(object sender, EventArgs e)
		{
			serialPingEvent.Set();
		}

		/// <summary>
		/// General purpose recurring timer with a 250 mS period.
		/// </summary>
		/// <param name="tmrState"></param>
		private void tmr_Tick(object tmrState)
		{
			// Display the current time
			TimeString = DateTime.Now.ToString();

			// If the component that manages the front end named pipe
			// connection thinks that the pipe is disconnected then call
			// the reconnect method
			if ((counter0 == 0) && !pipeClient.IsConnected)
			{
				// counter0 cycles 0 to 3 on the 250 ms tick, so a reconnect is tried at most once
				// every four ticks, about once per second.
				pipeClient.PipeConnectAsync(1000);
			}

			// Figure out is the COM port is really open
			if (serialClient.IsOpen == true)
			{
				IsComPortOpen = true;
			}
			else
			{
				IsComPortOpen = false;
			}

			// Bounding counter
			counter0++;
			if (counter0 > 3)
			{
				counter0 = 0;
			}
		}

		/// <summary>
		/// Initialize visual GUI indicators for the heartbeat sequencing.
		/// </summary>
		private void PingState_Initialize()
		{
			PingStateA = 0;
			PingStateB = 0;
			PingStateC = 0;
			PingStateD = 0;
		}

		/// <summary>
		/// Configure visual GUI indicators for the heartbeat sequencing.
		/// </summary>
		/// <param name="sequenceZero"></param>
		private void PingState_Send(int sequenceZero)
		{
			// 0 to 2 light A to C, and every other value, negatives included, lights D. Send sets
			// 1 and Recv sets 2.
			switch (sequenceZero)
			{
				case 0:
					{
						PingStateA = 1;
						PingStateB = 0;
						PingStateC = 0;
						PingStateD = 0;
						break;
					}
				case 1:
					{
						PingStateA = 0;
						PingStateB = 1;
						PingStateC = 0;
						PingStateD = 0;
						break;
					}
				case 2:
					{
						PingStateA = 0;
						PingStateB = 0;
						PingStateC = 1;
						PingStateD = 0;
						break;
					}
				default:
					{
						PingStateA = 0;
						PingStateB = 0;
						PingStateC = 0;
						PingStateD = 1;
						break;
					}
			}
		}

		/// <summary>
		/// Configure visual GUI indicators for the heartbeat sequencing.
		/// </summary>
		/// <param name="sequenceZero"></param>
		private void PingState_Recv(int sequenceZero)
		{
			switch (sequenceZero)
			{
				case 0:
					{
						PingStateA = 2;
						PingStateB = 0;
						PingStateC = 0;
						PingStateD = 0;
						break;
					}
				case 1:
					{
						PingStateA = 0;
						PingStateB = 2;
						PingStateC = 0;
						PingStateD = 0;
						break;
					}
				case 2:
					{
						PingStateA = 0;
						PingStateB = 0;
						PingStateC = 2;
						PingStateD = 0;
						break;
					}
				default:		// 3
					{
						PingStateA = 0;
						PingStateB = 0;
						PingStateC = 0;
						PingStateD = 2;
						break;
					}
			}
		}

		public async Task<List<string>> ScanComPortListAsync()
		{
			MainTextInfo = "START scan for devices...";

			var task = Task.Run(() =>
			{
				// GetDevices gives null when the lookup finds no USB device at all: no pot either.
				List<ComPortInfo> deviceList = comPortHelper.GetDevices() ?? new List<ComPortInfo>();

				foreach (var cpi in deviceList)
				{
					MainTextInfo = cpi.ToString();
				}

				if (deviceList.Count == 0)
				{
					MainTextInfo = "None";
				}

				return deviceList;
			});

			List<ComPortInfo> complexList = await task;

			//Convert the complex list to an array of strings. e.g. { "COM3", "COM8" }.
			string[] portNameArray = new string[complexList.Count];

			int idx = 0;
			foreach (var cpi in complexList)
			{
				portNameArray[idx] = cpi.EclectricName;
				idx++;
			}

			// This is a plain string sort, so "COM10" comes before "COM3": {"COM8", "COM10",
			// "COM3"} sorts to COM10, COM3, COM8.
			System.Array.Sort(portNameArray);

			//Convert an array of strings to a list of strings for databinding.
			List<string> simpleList = new List<string>(portNameArray);
			if (portNameArray.Length == 0)
			{
				// An empty scan yields the single entry "None", so callers never receive an empty
				// list.
				simpleList.Insert(0, "None");
			}

			MainTextInfo = "END scan.";
			return simpleList;
		}

		public void Pipe_ProcessLine(string line)
		{
			// Temp string to hold time
			string strTimeNow = String.Empty;
			{
				// Format the time for printing
				DateTime thisMoment = DateTime.Now;
				string strDateNow = thisMoment.ToString();
				int strDateLength = strDateNow.Length;
				int sizeOfDate = 0;

				if (strDateLength > 0)
				{
					// Same trimming as in Serial_ProcessLine: the text after the first space, or
					// the whole string if there is none.
					sizeOfDate = strDateNow.IndexOf(' ') + 1;
					strTimeNow = strDateNow.Substring(sizeOfDate);
				}
			}

			// Process the line
			bool parseOk = protocol.Process(line);

			// Copy the message to mainwindow's message
			PipeMessage txMsg = new PipeMessage();
			txMsg.QueryType = protocol.PipeMessage.QueryType;
			txMsg.SeqNumber = protocol.PipeMessage.SeqNumber;
			txMsg.CmdCode = protocol.PipeMessage.CmdCode;

            // If the payload is not null then do a deep copy
            if (protocol.PipeMessage.Payload != null)
            {
                int payloadLength = protocol.PipeMessage.Payload.Length;
                byte[] payload = new byte[payloadLength];
                Array.Copy(protocol.PipeMessage.Payload, payload, payloadLength);
                txMsg.Payload = payload;
            }

			// If it is an invalid message then discard it, otherwise
			// call the corresponding function for the particular command
			// in this message.
			if ((parseOk == false) || (line.Contains("$PIPE") == false))
			{
				// A line is rejected unless it parsed and contains "$PIPE" somewhere in it.
				MainTextInfo = "[RX: Invalid Message]";
			}
			else
			{
				switch (protocol.PipeMessage.CmdCode)
				{
					case CmdCodeEnum.Ping:
						{
							this.RecvPipeQuery_Ping(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.GetComPortList:
						{
							this.RecvPipeQuery_GetComPortList(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.OpenComPort:
						{
							this.RecvPipeQuery_OpenComPort(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.CloseComPort:
						{
							this.RecvPipeQuery_CloseComPort(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.WriteRDAC:
						{
							this.RecvPipeQuery_WriteRDAC(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.ReadRDAC:
						{
							this.RecvPipeQuery_ReadRDAC(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.StoreRDAC:
						{
							this.RecvPipeQuery_StoreRDAC(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.ReadCtrlReg:
						{
							this.RecvPipeQuery_ReadCtrlReg(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.WriteCtrlReg:
						{
							this.RecvPipeQuery_WriteCtrlReg(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.ReadMemory:
						{
							this.RecvPipeQuery_ReadMemory(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.ConsoleCommand:
						{
							this.RecvPipeQuery_ConsoleCommand(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					case CmdCodeEnum.PingWatchdog:
						{
							this.RecvPipeQuery_PingWatchdog(strTimeNow, line, protocol.PipeMessage.SeqNumber);
							break;
						}
					default:
						{
							MainTextInfo = "[RX: Unknown $PIPE message]";
							break;
						}
				}
			}
		}

		/// <summary>
		/// Ping to ping the backend process , which will ping the myse through the serial port
		/// The backend is alive its message goes through.
		/// </summary>
		/// <param name="strTimeNow"></param>
		/// <param name="line"></param>
		private void RecvPipeQuery_Ping(string strTimeNow, string line, int recvSeqNum)
		{
			byte[] payload = protocol.PipeMessage.Payload;
			// Expects at least one payload byte. It selects which of the four indicators is lit.
			byte ping = payload[0];
			SequenceZero = ping;

			// Show the ping being sent
			PingState_Send(SequenceZero);

			// Send the heartbeat and start a timer
			serialPingEvent.Reset();
			SendSerial_Ping();

			// Wait up to 1500 mS for an ack to come back
			stopwatch.Reset();
			stopwatch.Start();

			isSerialPingSignaled = serialPingEvent.WaitOne(SERIAL_PING_TIMEOUT, false);
			stopwatch.Stop();

			// Now reply back to the front end, there will be a timeout result
			// if the back end heartbeat did not complete, ie the serial port is
			// not talking to us.
			int elapsedTimeFromStopwatch = (int)stopwatch.ElapsedMilliseconds;

			// Limit to 2 bytes
			if (elapsedTimeFromStopwatch > 65535) elapsedTimeFromStopwatch = 65535;
			// Clamped above so the later ushort cast keeps the value. A timeout reports about
			// 1500.
			BackEndPingAckTime = elapsedTimeFromStopwatch;

			// Now send the response to the front end pipe and update GUI
			if (isSerialPingSignaled == true)
			{
				// Both branches send the elapsed time, so a timeout shows only as a time near 1500
				// ms. Only an ack moves the indicator to its received state.
				SendPipeResponse_Ping((ushort)elapsedTimeFromStopwatch, recvSeqNum);

				PingState_Recv(SequenceZero);
			}
			else
			{
				SendPipeResponse_Ping((ushort)elapsedTimeFromStopwatch, recvSeqNum);
			}
		}

		/// <summary>
		/// Scan all com ports.
		/// </summary>
		/// <param name="strTimeNow"></param>
		/// <param name="line"></param>
		private async void RecvPipeQuery_GetComPortList(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' GetComPortList]";

			// Requests are handled on separate thread-pool tasks, so a second GetComPortList can
			// arrive while a scan runs. It gets the single entry "BUSY" and does not start another
			// scan.
			if (isGetComPortBusy == true)
			{
				// Discard this request
				List<string> portListBusy = new List<string>();
				portListBusy.Add("BUSY");

				this.SendPipeResponse_GetComPortList(portListBusy, recvSeqNum);
				return;
			}

			// Start to scan .. we are currently limited to one scan only ..
			isGetComPortBusy = true;

			// Scan the com ports
			var task1 = ScanComPortListAsync();

			List<string> portList = await task1;

			isGetComPortBusy = false;

			SendPipeResponse_GetComPortList(portList, recvSeqNum);
		}

		private void RecvPipeQuery_OpenComPort(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' OpenComPort]";

			byte[] payload = protocol.PipeMessage.Payload;
			string selectedComPort = "None";
			bool comPortIsOpen = false;
			int resultState = 0;

			if (payload != null)
			{
				int menuIndex = payload[0];
				// The first payload byte is the port number, e.g. 3 gives "COM3". With no payload
				// the name stays "None".
				selectedComPort = "COM" + menuIndex;
				SelectedComPort = selectedComPort;
			}

			comPortIsOpen = false;
			resultState = 0;

			if (serialClient.IsOpen == false)
			{
				comPortIsOpen = serialClient.Open(selectedComPort);
				if (comPortIsOpen == true)
				{
					resultState = 1;
				}
				else
				{
					resultState = 0;
				}
			}
			else
			{
				// Result codes are 0 when the open failed, 1 when opened, and 2 when a port was
				// already open. In the last case the requested port is not opened.
				resultState = 2;
			}

			SendPipeResponse_OpenComPort(resultState, recvSeqNum);
		}

		private void RecvPipeQuery_CloseComPort(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' CloseComPort]";

			serialClient.Close();
			// Always reports 0 after Close, whatever Close did.
			int comPortState = 0;

			SendPipeResponse_CloseComPort(comPortState, recvSeqNum);
		}

		private void RecvPipeQuery_WriteRDAC(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;

			byte[] payload = protocol.PipeMessage.Payload;
			int val = 0;

			if ((payload != null) && payload.Length == 2)
			{
				int low = payload[0];
				int high = payload[1];
				// The payload is little-endian: {0x34, 0x12} gives 0x1234 = 4660. Any length other
				// than 2 leaves val at 0.
				val = low + (high * 256);
			}

			MainTextInfo = "[RX: PIPE 'Q' WriteRDAC, value=" + val + "]";

			// Reset before sending so a line that arrived earlier cannot count as this reply. If
			// the port is closed, nothing is sent and the wait runs the full 1500 ms.
			serialCommsEvent.Reset();

			// The device command is 1024 plus the value, e.g. 100 becomes 1124. The cast wraps, so
			// values above 64511 come out below 1024.
			ushort val16 = (ushort)(1024 + val);
			SendSerial_HexValue16(val16);

			isSerialCommsSignaled = serialCommsEvent.WaitOne(SERIAL_COMMS_TIMEOUT, false);
			if (isSerialCommsSignaled == true)
			{
				// This is whatever NumberTest last stored. A text reply leaves an earlier number
				// here.
				val16 = (ushort)LatestRxValue;
				SendPipeResponse_WriteRDAC(val16, recvSeqNum);
			}
			else
			{
				// 65535 marks a timeout in every 16-bit reply to the front end.
				SendPipeResponse_WriteRDAC(65535, recvSeqNum);
			}
		}

		private void RecvPipeQuery_ReadRDAC(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' ReadRDAC]";

			serialCommsEvent.Reset();

			SendSerial_HexValue16(2048);

			isSerialCommsSignaled = serialCommsEvent.WaitOne(SERIAL_COMMS_TIMEOUT, false);
			if (isSerialCommsSignaled == true)
			{
				ushort val16 = (ushort)LatestRxValue;
				SendPipeResponse_ReadRDAC(val16, recvSeqNum);
			}
			else
			{
				SendPipeResponse_ReadRDAC(65535, recvSeqNum);
			}
		}

		private void RecvPipeQuery_StoreRDAC(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' StoreRDAC]";

			serialCommsEvent.Reset();

			SendSerial_HexValue16(3072);

			isSerialCommsSignaled = serialCommsEvent.WaitOne(SERIAL_COMMS_TIMEOUT, false);
			if (isSerialCommsSignaled == true)
			{
				ushort val16 = (ushort)LatestRxValue;
				SendPipeResponse_StoreRDAC(val16, recvSeqNum);
			}
			else
			{
				SendPipeResponse_StoreRDAC(65535, recvSeqNum);
			}
		}

		private void RecvPipeQuery_WriteCtrlReg(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' WriteCtrlReg]";

			byte[] payload = protocol.PipeMessage.Payload;
			byte val = 0;

			if (payload != null)
			{
				val = payload[0];
				// Only the low four bits are kept, so the command spans 6144 to 6159; e.g. 0x1A
				// becomes 0x0A and sends 6154.
				val = (byte)(val & 0xF);
			}

			serialCommsEvent.Reset();

			ushort val16 = (ushort)(6144 + val);
			SendSerial_HexValue16(val16);

			isSerialCommsSignaled = serialCommsEvent.WaitOne(SERIAL_COMMS_TIMEOUT, false);
			if (isSerialCommsSignaled == true)
			{
				val16 = (ushort)LatestRxValue;
				SendPipeResponse_WriteCtrlReg(val16, recvSeqNum);
			}
			else
			{
				SendPipeResponse_WriteCtrlReg(65535, recvSeqNum);
			}
		}

		private void RecvPipeQuery_ReadCtrlReg(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' ReadCtrlReg]";

			serialCommsEvent.Reset();

			SendSerial_HexValue16(7168);

			isSerialCommsSignaled = serialCommsEvent.WaitOne(SERIAL_COMMS_TIMEOUT, false);
			if (isSerialCommsSignaled == true)
			{
				ushort val16 = (ushort)LatestRxValue;
				SendPipeResponse_ReadCtrlReg(val16, recvSeqNum);
			}
			else
			{
				SendPipeResponse_ReadCtrlReg(65535, recvSeqNum);
			}
		}

		private void RecvPipeQuery_ReadMemory(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' ReadMemory]";

			byte[] payload = protocol.PipeMessage.Payload;
			int addr = 0;
			ushort val16 = 0;

			if (payload != null)
			{
				// The address is a single byte, so the command spans 5120 to 5120 + 255 = 5375.
				addr = payload[0];
			}

			serialCommsEvent.Reset();

			val16 = (ushort)(5120 + addr);
			SendSerial_HexValue16(val16);

			isSerialCommsSignaled = serialCommsEvent.WaitOne(SERIAL_COMMS_TIMEOUT, false);
			if (isSerialCommsSignaled == true)
			{
				val16 = (ushort)LatestRxValue;
				SendPipeResponse_ReadMemory(val16, recvSeqNum);
			}
			else
			{
				SendPipeResponse_ReadMemory(65535, recvSeqNum);
			}
		}

		private void RecvPipeQuery_ConsoleCommand(string strTimeNow, string line, int recvSeqNum)
		{
			MainTextInfo = "RX @" + strTimeNow + " << " + line;
			MainTextInfo = "[RX: PIPE 'Q' ConsoleCommand]";

			byte[] payload = protocol.PipeMessage.Payload;
			string cmdLine = String.Empty;

			if (payload != null)
			{
				// Decoded as ASCII, so bytes above 0x7F become '?'.
				cmdLine = Encoding.ASCII.GetString(payload);
			}

			MainTextInfo = "CmdLine=" + cmdLine;

			serialCommsEvent.Reset();
			SendSerial_String(cmdLine);

			isSerialCommsSignaled = serialCommsEvent.WaitOne(SERIAL_COMMS_TIMEOUT, false);
			if (isSerialCommsSignaled == true)
			{
				// Holds the last text reply. A number reply also releases the wait but does not
				// change it, so the earlier text is sent.
				this.SendPipeResponse_ConsoleCommand(ConsoleCommandResponse, recvSeqNum);
			}
			else
			{
				this.SendPipeResponse_ConsoleCommand("ERROR", recvSeqNum);
			}

			IsSaveConsoleTextToFile = true;
		}

		/// <summary>
		/// Control the ping watchdog.
		/// </summary>
		/// <param name="strTimeNow"></param>
		/// <param name="line"></param>
		/// <param name="recvSeqNum"></param>
		private void RecvPipeQuery_PingWatchdog(string strTimeNow, string line, int recvSeqNum)
		{
			string cmdLine = "";

			MainTextInfo = "RX @" + strTimeNow + " << " + line;

			byte[] payload = protocol.PipeMessage.Payload;
			byte state = 0;

			if (payload != null)
			{
				state = payload[0];
			}
			MainTextInfo = "[RX: PIPE 'Q' PingWatchdog, " + state + "]";

			// 0 turns the watchdog off and 1 turns it on. Any other value also turns it off but is
			// echoed back unchanged in the reply.
			if (state == 0)
			{
				IsPingWatchdog = false;
				cmdLine = "PWDG OFF";
			}
			else if (state == 1)
			{
				IsPingWatchdog = true;
				cmdLine = "PWDG ON";
			}
			else
			{
				IsPingWatchdog = false;
				cmdLine = "PWDG OFF";
			}

			// Send the console line command, but since we don't use the
			// response, there is no reason to parse out the command from the response.
			serialCommsEvent.Reset();

			SendSerial_String(cmdLine);

			isSerialCommsSignaled = serialCommsEvent.WaitOne(SERIAL_COMMS_TIMEOUT, false);
			if (isSerialCommsSignaled == true)
			{
				this.SendPipeResponse_PingWatchdog(state, recvSeqNum);
			}
			else
			{
				// 99 marks a timeout.
				this.SendPipeResponse_PingWatchdog(99, recvSeqNum);
			}
		}

		/// <summary>
		/// Send back a text line describing the ping.
		/// </summary>
		/// <param name="val16"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_Ping(ushort val16, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,3,0100*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.Ping;
			string cmdStr = cmd.ToString();

			byte[] valBytes = new byte[2];
			// Low byte first: 300 = 0x012C is sent as the bytes 0x2C, 0x01. The other 16-bit
			// responses use the same order.
			valBytes[0] = (byte)(val16 & 0xFF);
			valBytes[1] = (byte)(val16 >> 8);
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			// The checksum covers everything up to and including the '*'. It is appended as two
			// upper-case hex digits, and the line ends with CR LF.
			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsyncNoDebug(stringToSend, false);
			}
		}

		/// <summary>
		/// Send back a text line describing the ping watchdog state.
		/// </summary>
		/// <param name="pingWdgState"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_PingWatchdog(int pingWdgState, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,3,0100*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.PingWatchdog;
			string cmdStr = cmd.ToString();

			byte[] valBytes = new byte[1];
			valBytes[0] = (byte)pingWdgState;
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the list of com ports.
		/// </summary>
		/// <param name="comPortList"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_GetComPortList(List<string> comPortList, int recvSeqNum)
		{
			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.GetComPortList;
			string cmdStr = cmd.ToString();

			int itemCount = comPortList.Count;
			int numCommas = 0;
			int lengthOfAll = 0;

			// Compute length
			if (itemCount != 0)
			{
				numCommas = itemCount - 1;

				foreach (string item in comPortList)
				{
					lengthOfAll += item.Length;
				}
			}

			// Add commas for each item
			byte[] allBytes = null;
			if (itemCount != 0)
			{
				// Items are joined with commas as ASCII bytes: {"COM3", "COM8"} gives "COM3,COM8",
				// which is 4 + 4 + 1 = 9 bytes with no trailing comma.
				allBytes = new byte[lengthOfAll + numCommas];

				int allItemsIdx = 0;
				foreach (string item in comPortList)
				{
					byte[] itemBytes = System.Text.Encoding.ASCII.GetBytes(item);

					for (int i = 0; i < itemBytes.Length; i++)
					{
						allBytes[allItemsIdx] = itemBytes[i];
						allItemsIdx++;
					}

					if (numCommas > 0)
					{
						numCommas--;

						allBytes[allItemsIdx] = (byte)'\x2C';
						allItemsIdx++;
					}
				}
			}
			else
			{
				allBytes = null;
			}

			string val16Str = HexHelper.BytesToHexString(allBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the open com port response.
		/// </summary>
		/// <param name="openedState">0 = open failed, 1 = opened, 2 = already open.</param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_OpenComPort(int openedState, int recvSeqNum)
		{
			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.OpenComPort;
			string cmdStr = cmd.ToString();

			byte[] stateBytes = new byte[1];
			stateBytes[0] = (byte)openedState;
			string stateStr = HexHelper.BytesToHexString(stateBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + stateStr + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the close com port response.
		/// </summary>
		/// <param name="comPortState">State of the com port after closing.</param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_CloseComPort(int comPortState, int recvSeqNum)
		{
			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.CloseComPort;
			string cmdStr = cmd.ToString();

			byte[] stateBytes = new byte[1];
			stateBytes[0] = (byte)comPortState;
			string stateStr = HexHelper.BytesToHexString(stateBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + stateStr + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the WriteRDAC response.
		/// </summary>
		/// <param name="val16"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_WriteRDAC(ushort val16, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,6,0100*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.WriteRDAC;
			string cmdStr = cmd.ToString();

			byte[] valBytes = new byte[2];
			valBytes[0] = (byte)(val16 & 0xFF);
			valBytes[1] = (byte)(val16 >> 8);
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the ReadRDAC response.
		/// </summary>
		/// <param name="val16"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_ReadRDAC(ushort val16, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,7,0100*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.ReadRDAC;
			string cmdStr = cmd.ToString();

			byte[] valBytes = new byte[2];
			valBytes[0] = (byte)(val16 & 0xFF);
			valBytes[1] = (byte)(val16 >> 8);
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the StoreRDAC response.
		/// </summary>
		/// <param name="val16"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_StoreRDAC(ushort val16, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,8,0100*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.StoreRDAC;
			string cmdStr = cmd.ToString();

			byte[] valBytes = new byte[2];
			valBytes[0] = (byte)(val16 & 0xFF);
			valBytes[1] = (byte)(val16 >> 8);
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the WriteCtrlReg response.
		/// </summary>
		/// <param name="val16"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_WriteCtrlReg(ushort val16, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,9,0100*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.WriteCtrlReg;
			string cmdStr = cmd.ToString();

			byte[] valBytes = new byte[2];
			valBytes[0] = (byte)(val16 & 0xFF);
			valBytes[1] = (byte)(val16 >> 8);
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the ReadCtrlReg response.
		/// </summary>
		/// <param name="val16"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_ReadCtrlReg(ushort val16, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,10,0100*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.ReadCtrlReg;
			string cmdStr = cmd.ToString();

			byte[] valBytes = new byte[2];
			valBytes[0] = (byte)(val16 & 0xFF);
			valBytes[1] = (byte)(val16 >> 8);
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the ReadMemory response.
		/// </summary>
		/// <param name="val16"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_ReadMemory(ushort val16, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,11,0100*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.ReadMemory;
			string cmdStr = cmd.ToString();

			byte[] valBytes = new byte[2];
			valBytes[0] = (byte)(val16 & 0xFF);
			valBytes[1] = (byte)(val16 >> 8);
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send back a text line describing the ConsoleCommand response.
		/// </summary>
		/// <param name="response"></param>
		/// <param name="recvSeqNum"></param>
		private void SendPipeResponse_ConsoleCommand(string response, int recvSeqNum)
		{
			// Ex: @$PIPE,RR,12,Dude*29

			string opCode = "$PIPE,R";

			int seqNumber = recvSeqNum;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.ConsoleCommand;
			string cmdStr = cmd.ToString();

			byte[] valBytes = System.Text.Encoding.ASCII.GetBytes(response);
			string val16Str = HexHelper.BytesToHexString(valBytes);

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Send an unsolicited text line describing the wmi event.
		/// </summary>
		private void SendPipeUnsolicited_UsbDeviceChange()
		{
			MainTextInfo = "***SENDING UsbDeviceChange**";

			string opCode = "$PIPE,U";

			// Unsolicited messages carry a fixed sequence number of 111 and an empty payload
			// because they answer no request.
			int seqNumber = 111;
			string seqNumberStr = seqNumber.ToString();

			int cmd = (int)CmdCodeEnum.UsbDeviceChange;
			string cmdStr = cmd.ToString();

			string val16Str = "";

			// Create the message to calculate its checksum
			string cmdMessage = opCode + "," + seqNumberStr + "," + cmdStr + "," + val16Str + "*";

			int txChecksum = ProtocolProcessor.GenerateChecksum(cmdMessage);
			string txChecksumStr = txChecksum.ToString("X2");

			// Create the actual message for the serial port
			string stringToSend = cmdMessage + txChecksumStr + "\r\n";

			if (pipeClient.IsConnected == true)
			{
				pipeClient.PipeWriteAsync(stringToSend);
			}
		}

		/// <summary>
		/// Process a line that came off the serial port or console port of the device.
		/// </summary>
		/// <param name="line"></param>
		private void Serial_ProcessLine(string line)
		{
			// Isolate the payload
			int idxPastPrompt = line.IndexOf('>');
			string payload = "";

			if (line.Contains('>') == true)
			{
				// Drops the prompt and the one character after '>', e.g. "pot> 0x1F" becomes
				// "0x1F"; a line ending at the '>' gives an empty payload.
				payload = line.Substring(Math.Min(idxPastPrompt + 2, line.Length));
			}
			else
			{
				payload = line;
			}

			// Temp string to hold time
			string strTimeNow = String.Empty;
			{
				// Format the time for printing
				DateTime thisMoment = DateTime.Now;
				string strDateNow = thisMoment.ToString();
				int strDateLength = strDateNow.Length;
				int sizeOfDate = 0;

				if (strDateLength > 0)
				{
					// Keeps the text after the first space, which drops the date part of the
					// default format. With no space, IndexOf gives -1 and the whole string is
					// kept.
					sizeOfDate = strDateNow.IndexOf(' ') + 1;
					strTimeNow = strDateNow.Substring(sizeOfDate);
				}
			}

			MainTextInfo = "COM RX @" + strTimeNow + " << " + payload;

			// Test payload to see if it is a hex number
			if (payload.Contains("0x") == true)
			{
				MainTextInfo = "[++COM_REPLY_IS_NUMBER++]";
				NumberTest(payload);
				MainTextInfo = payload;
				MainTextInfo = "[--COM_REPLY_IS_NUMBER--]";
			}
			else
			{
				MainTextInfo = "[++COM_REPLY_IS_TEXT++]";
				ConsoleCommandResponse = payload;
				MainTextInfo = payload;
				MainTextInfo = "[--COM_REPLY_IS_TEXT--]";
			}

			// Set only after LatestRxValue or ConsoleCommandResponse has been updated, so a
			// request handler released from its WaitOne reads the value from this line. Any
			// received line releases the waiter, whether it holds a number or text.
			serialCommsEvent.Set();
		}

		/// <summary>
		/// Snift for a number.
		/// </summary>
		/// <param name="line"></param>
		private void NumberTest(string line)
		{
			// Code to test for numbers i.e. FF00
			string numString = null;
			int fromHex = -1;

			// Only whole lines of at most six characters are parsed, so "0x1234" gives 4660 while
			// "0x12345" is ignored. When nothing is parsed, LatestRxValue keeps its earlier value,
			// and a waiting handler still replies with that value.
			int charZero = line.IndexOf("0x");
			if (charZero == -1)
			{
				/* Character was not found */
			}
			else if (line.Length > 6)
			{
				/* Length check */
			}
			else
			{
				numString = line.Substring(charZero + 2);
				fromHex = HexHelper.HexStringToNumber(numString);
				// A result of -1 is taken as 'no number', so it never reaches LatestRxValue.
				if (fromHex != -1)
				{
					LatestRxValue = fromHex;
				}
			}
		}

		/// <summary>
		/// Send a ping to the serial port.
		/// </summary>
		private void SendSerial_Ping()
		{
			byte[] bytesToSend = new byte[1];

			// ping
			bytesToSend[0] = 5;

			if (serialClient.IsOpen == true)
			{
				serialClient.SendMessage_UsbPotBytes(bytesToSend);
			}
		}

		/// <summary>
		/// Send a 16-bit hex value to the serial port.
		/// </summary>
		private void SendSerial_HexValue16(ushort val16)
		{
			if (serialClient.IsOpen == true)
			{
				serialClient.SendMessage_UsbPotHexValue16(val16);
			}
		}

		/// <summary>
		/// Send a string to the serial port.
		/// </summary>
		private void SendSerial_String(string msg)
		{
			if (serialClient.IsOpen == true)
			{
				serialClient.SendMessage_UsbPotString(msg);
			}
		}

		/* ----====----====----====----====----====----====----==== Properties ----====----====----====----====----====----====----==== */

		private int counter0 = 0;
		private bool isGetComPortBusy = false;

		private string selectedComPort = "";
		public string SelectedComPort
		{
			get { return selectedComPort; }
			set
			{
				selectedComPort = value;
				this.RaisePropertyChanged("SelectedComPort");
			}
		}

		private string title = "";
		public string Title
		{
			get { return title; }
			set
			{
				title = value;
				this.RaisePropertyChanged("Title");
			}
		}

		private string backendTextInfo = "";
		/// <summary>
		/// Each assignment raises PropertyChanged, so a bound listener sees every line even though
		/// only the last one is kept. Many methods here write several lines in a row.
		/// </summary>
		public string MainTextInfo
		{
			get { return backendTextInfo; }
			set
			{
				backendTextInfo = value;
				this.RaisePropertyChanged("MainTextInfo");
			}
		}

		private string timeString = "";
		public string TimeString
		{
			get { return timeString; }
			set
			{
				timeString = value;
				this.RaisePropertyChanged("TimeString");
			}
		}

		private string consoleCommandResponse = "";
		public string ConsoleCommandResponse
		{
			get { return consoleCommandResponse; }
			set
			{
				// Setting the same text again raises no notification.
				if (value == consoleCommandResponse)
					return;

				consoleCommandResponse = value;
				this.RaisePropertyChanged("ConsoleCommandResponse");
			}
		}

		private bool isComPortOpen = false;
		public bool IsComPortOpen
		{
			get { return isComPortOpen; }
			set
			{
				// Raises only on a change, so the 250 ms timer does not notify on every tick.
				if (isComPortOpen == value) return;
				isComPortOpen = value;
				this.RaisePropertyChanged("IsComPortOpen");
			}
		}

		private bool isPipeClientConnected = false;
		public bool IsPipeClientConnected
		{
			get { return isPipeClientConnected; }
			set
			{
				isPipeClientConnected = value;
				this.RaisePropertyChanged("IsPipeClientConnected");
			}
		}

		private bool isPingWatchdog = false;
		public bool IsPingWatchdog
		{
			get { return isPingWatchdog; }
			set
			{
				isPingWatchdog = value;
				this.RaisePropertyChanged("IsPingWatchdog");
			}
		}

		private bool isSystemFailure = false;
		public bool IsSystemFailure
		{
			get { return isSystemFailure; }
			set
			{
				isSystemFailure = value;
				this.RaisePropertyChanged("IsSystemFailure");
			}
		}

		private bool isSaveConsoleTextToFile = false;
		public bool IsSaveConsoleTextToFile
		{
			get { return isSaveConsoleTextToFile; }
			set
			{
				isSaveConsoleTextToFile = value;
				this.RaisePropertyChanged("IsSaveConsoleTextToFile");
			}
		}

		private int latestRxValue = 0;
		public int LatestRxValue
		{
			get { return latestRxValue; }
			set
			{
				latestRxValue = value;
				this.RaisePropertyChanged("LatestRxValue");
			}
		}

		private int sequenceZero = 0;
		public int SequenceZero
		{
			get { return sequenceZero; }
			set
			{
				sequenceZero = value;
				this.RaisePropertyChanged("SequenceZero");
			}
		}

		private int pingStateA = 0;
		public int PingStateA
		{
			get { return pingStateA; }
			set
			{
				pingStateA = value;
				this.RaisePropertyChanged("PingStateA");
			}
		}

		private int pingStateB = 0;
		public int PingStateB
		{
			get { return pingStateB; }
			set
			{
				pingStateB = value;
				this.RaisePropertyChanged("PingStateB");
			}
		}

		private int pingStateC = 0;
		public int PingStateC
		{
			get { return pingStateC; }
			set
			{
				pingStateC = value;
				this.RaisePropertyChanged("PingStateC");
			}
		}

		private int pingStateD = 0;
		public int PingStateD
		{
			get { return pingStateD; }
			set
			{
				pingStateD = value;
				this.RaisePropertyChanged("PingStateD");
			}
		}

		private long backendPingAckTime = 0;
		public long BackEndPingAckTime
		{
			get { return backendPingAckTime; }
			set
			{
				backendPingAckTime = value;
				this.RaisePropertyChanged("BackEndPingAckTime");
			}
		}

		private RelayCommand changeTitleCommand;
		public RelayCommand ChangeTitleCommand
		{
			get
			{
				return changeTitleCommand
					?? (changeTitleCommand = new RelayCommand(() => ChangeTitleAction()));
			}
		}
		private void ChangeTitleAction()
		{
			Title = "DEEKS";
		}

		private RelayCommand connectPipeCommand;
		public RelayCommand ConnectPipeCommand
		{
			get
			{
				return connectPipeCommand
					?? (connectPipeCommand = new RelayCommand(() => ConnectPipeCommandAction()));
			}
		}
		private void ConnectPipeCommandAction()
		{
			pipeClient.PipeConnectAsync(1000);
		}

		private RelayCommand teardownPipeCommand;
		public RelayCommand TeardownPipeCommand
		{
			get
			{
				return teardownPipeCommand
					?? (teardownPipeCommand = new RelayCommand(() => TeardownPipeAction()));
			}
		}
		private void TeardownPipeAction()
		{
			// Close the connection
			pipeClient.PipeTeardown();
		}

		private RelayCommand sendPingCommand;
		public RelayCommand SendPingCommand
		{
			get
			{
				return sendPingCommand
					?? (sendPingCommand = new RelayCommand(() => SendPingAction()));
			}
		}
		private void SendPingAction()
		{
			// Send a ping over the serial port
			SendSerial_Ping();
		}
	}
}
