/*
 * Runs the front end that drives a USB digital potentiometer through a separate back-end process,
 * over a named pipe. The pipe's name is a fresh GUID, which is also passed to that process on its
 * command line. A one-shot System.Timers.Timer runs tmr_Tick about every 250 ms and rearms itself.
 * Each tick advances a CommsStateEnum state machine: start the pipe, launch the back end, wait for
 * it to connect, then open the COM port, ping, write the wiper, and serve read or write-settings
 * requests; after any failure it tears everything down and restarts. Queries go out as checksummed
 * "$PIPE,Q,..." lines. Replies run on pool threads, are parsed by ProtocolProcessor under a lock,
 * and are routed by command code to handlers that fill the *_Response properties and set the
 * shared pipeCommandEvent, which the *_QueryAndResponseWithTimeout helpers reset, send against and
 * wait on for up to PIPE_COMMAND_TIMEOUT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.IO.Pipes;
using System.Diagnostics;
using System.Security.Principal;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using System.Timers;
using System.Threading;

namespace UsbPotLib
{
    /// <summary>
    /// Members are reached from three kinds of thread: the UI thread through bindings and
    /// RelayCommands, the timer thread in tmr_Tick, and pool threads that run pipe replies,
    /// StartProcessAction and ReadCtrlRegAction. The setters do no marshaling, so PropertyChanged
    /// is raised on whichever thread assigns the value.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        // CONSTANTS
        //
        private const string TITLE_TEXT = "UsbPot - USB Digital Potentiometer";

        // TIMERS
        //
        private System.Timers.Timer tmr;

        // INTER-THREAD SIGNALLING
        //
        private ManualResetEvent pipeCommandEvent;

        // TIMEOUTS
        //
        private const int PIPE_COMMAND_TIMEOUT = 1000;

        // PIPE SERVER
        //
        private PipeServer pipeServer;

        // RELAYCOMMANDS
        //
        private RelayCommand changeTitleCommand;
        /// <summary>
        /// Each RelayCommand field is created lazily the first time its public property is read, so
        /// the view gets the same command instance on every read.
        /// </summary>
        private RelayCommand startPingWatchdogCommand;
        private RelayCommand stopPingWatchdogCommand;
        private RelayCommand getComPortListCommand;
        private RelayCommand<string> openComPortCommand;
        private RelayCommand closeComPortCommand;
        private RelayCommand startProcessCommand;
        private RelayCommand killProcessCommand;
        private RelayCommand readRDACCommand;
        private RelayCommand readCtrlRegCommand;
        private RelayCommand<byte> writeCtrlRegCommand;
        private RelayCommand readMem0Command;
        private RelayCommand readMem14Command;
        private RelayCommand readMem15Command;

        // The Protocol Decoder
        //
        private ProtocolProcessor protocol = new ProtocolProcessor();

        // General purpose timing measurement
        //
        private Stopwatch stopwatch = null;

        // Tmr-tick thread
        //
        private Stopwatch tmrThreadStopwatch = null;
        /// <summary>
        /// Milliseconds spent in the last tick; tmr_Tick subtracts it from 250 so the next tick
        /// starts about 250 ms after the previous one began, not after it ended.
        /// </summary>
        private long tmrThreadTime = 0;

        // Pipe Name
        //
        private Guid frontEndGuid = Guid.Empty;

        // backendProcess holds current BackEnd process identifier
        //
        private Process backendProcess = null;

        // Pipe Name (still local to BackEnd app)
        //
        private string pipeName = string.Empty;

        // Initialize debugValue for testing
        //
        private int debugValue = 0;

        // Menus should be enabled only when COM Port is Open
        //
        private bool syncIsComPortOpen = false;       // gets IsComPortOpen
        /// <summary>
        /// These snapshots, along with syncIsComPortOpen above, are copied once at the top of each
        /// tick, so every branch of that tick sees the same values even if the UI thread changes
        /// the request properties meanwhile. The handlers clear the real properties, never the
        /// snapshots.
        /// </summary>
        private bool syncCloseComPortRequest = false; // gets CloseComPortRequest
        private bool syncReadSettingsRequest = false; // gets ReadSettingsRequest
        private bool syncWriteNameSettingsRequest = false; // gets WriteNameSettingsRequest
        private bool syncWriteMemorySettingsRequest = false; // gets WriteMemorySettingsRequest

        // Control COM Port list initialization
        //
        private bool isComPortListInitialized = false;

        // Monitor PipeConnection (host side)
        //
        private int pipeConnectCounter = 0;

        // verify/prevent 'NOP' writes of wiper value control register
        //
        private int prevWiperValue = 0;

        // tmr tick handler
        //
        private uint counter0 = 0; // every 250ms
        /// <summary>
        /// counter0 steps 0..3, one step per tick, and counter1 advances each time counter0 wraps,
        /// so about every fourth tick (about 1 s at 250 ms). counter1 wraps after 9, giving a
        /// 10-step cycle of about 10 s.
        /// </summary>
        private uint counter1 = 0; // every 2.5sec

        // User message timeout
        //
        public uint secondCountdown = 0;

        // Pipe Response handler
        //
        private bool isPipeCommandSignaled = false;

        // STATE
        //
        public CommsStateEnum commsState = CommsStateEnum.Stop;

        // Ping Response Time measurements (BackEnd and FrontEnd)
        //
        private long pipePingTime = 0;
        /// <summary>
        /// Elapsed time of the last non-ping query, from send to signal or timeout; it is only
        /// reported through MainTextInfo.
        /// </summary>
        private long pipeCommandTime = 0;

        // Ignore first Ping response time measurement
        //
        private bool isFirstPing = true;

        /////////////////////////////////////////////////////////////////////////
        // PROPERTIES
        /////////////////////////////////////////////////////////////////////////

        // BackEndExePath
        //
        private string backendExePath = string.Empty;
        /// <summary>
        /// Executable started by StartProcess for the back end; while it is the empty string,
        /// StartProcessAction launches nothing and the connection wait in tmr_Tick runs out.
        /// </summary>
        public string BackEndExePath
        {
            get { return backendExePath; }
            set { backendExePath = value; RaisePropertyChanged("BackEndExePath"); }
        }

        // SeqNumberValue
        //
        private int seqNumberValue = 255;
        private int SeqNumberValue
        {
            // Every read advances the counter, so each SendPipeQuery_* call consumes one number.
            // It starts at 255, so the first read returns 0; after 255 it wraps to 0, and values
            // stay in 0..255.
            get { seqNumberValue++; if (seqNumberValue > 255) { seqNumberValue = 0; } return seqNumberValue; }
        }

        // IsPipeServerConnected
        private bool isPipeServerConnected = false;
        /// <summary>
        /// Set and cleared by the pipe server's ConnectionStatus event; PipeServer_Stop also clears
        /// it. PipeWaitForConnection and SerialClosed poll it to decide whether the back end is
        /// reachable.
        /// </summary>
        public bool IsPipeServerConnected
        {
            get { return isPipeServerConnected; }
            set { isPipeServerConnected = value; RaisePropertyChanged("IsPipeServerConnected"); }
        }

        // Title
        private string title = "";
        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged("Title"); }
        }

        // ConfigInfo
        private string configInfo = "";
        public string ConfigInfo
        {
            get { return configInfo; }
            set { configInfo = value; RaisePropertyChanged("ConfigInfo"); }
        }

        // IsPingWatchdog
        private bool isPingWatchdog = false;
        /// <summary>
        /// Reflects the last PingWatchdog reply: true only for state 1, false for state 0 or any
        /// other value; SerialClosed also clears it when comms come back after an interruption.
        /// </summary>
        public bool IsPingWatchdog
        {
            get { return isPingWatchdog; }
            set { isPingWatchdog = value; RaisePropertyChanged("IsPingWatchdog"); }
        }

        // IsSettingsBusy
        private bool isSettingsBusy = false;
        /// <summary>
        /// Cleared by StateMachine_Initialize and when SerialOpenReadSettings4 finishes the
        /// read-settings chain.
        /// </summary>
        public bool IsSettingsBusy
        {
            get { return isSettingsBusy; }
            set { isSettingsBusy = value; RaisePropertyChanged("IsSettingsBusy"); }
        }

        // CloseComPortRequest
        private bool closeComPortRequest = false;
        /// <summary>
        /// Request flags like this one are raised from outside and consumed in SerialOpen, which
        /// clears the property before leaving. Only one request is served per tick, checked in the
        /// order close, read settings, write memory, write name.
        /// </summary>
        public bool CloseComPortRequest
        {
            get { return closeComPortRequest; }
            set { closeComPortRequest = value; RaisePropertyChanged("CloseComPortRequest"); }
        }

        // ReadSettingsRequest
        private bool readSettingsRequest = false;
        public bool ReadSettingsRequest
        {
            get { return readSettingsRequest; }
            set { readSettingsRequest = value; RaisePropertyChanged("ReadSettingsRequest"); }
        }

        // WriteNameSettingsRequest
        private bool writeNameSettingsRequest = false;
        public bool WriteNameSettingsRequest
        {
            get { return writeNameSettingsRequest; }
            set { writeNameSettingsRequest = value; RaisePropertyChanged("WriteNameSettingsRequest"); }
        }

        // WriteMemorySettingsRequest
        private bool writeMemorySettingsRequest = false;
        public bool WriteMemorySettingsRequest
        {
            get { return writeMemorySettingsRequest; }
            set { writeMemorySettingsRequest = value; RaisePropertyChanged("WriteMemorySettingsRequest"); }
        }

        // UserTextInfo (Popup)
        private string userTextInfo = "";
        public string UserTextInfo
        {
            get { return userTextInfo; }
            set { userTextInfo = value; RaisePropertyChanged("UserTextInfo"); }
        }

        // MainTextInfo
        private string mainTextInfo = "";
        public string MainTextInfo
        {
            get { return mainTextInfo; }
            set { mainTextInfo = value; RaisePropertyChanged("MainTextInfo"); }
        }

        // StateInfo
        private string stateInfo = "";
        public string StateInfo
        {
            get { return stateInfo; }
            set
            {
                // Skips the notification when the text is unchanged; tmr_Tick assigns the state
                // name every tick, so listeners are only notified on real transitions.
                if (stateInfo == value)
                {
                    return;
                }
                else
                {
                    stateInfo = value;
                    RaisePropertyChanged("StateInfo");
                }
            }
        }

        // MessageText
        private string messageText = "";
        public string MessageText
        {
            get { return messageText; }
            // The text must parse as a decimal int: int.Parse throws on anything else, before the
            // change notification is raised. For example "512" sets WiperValue to 512, which
            // SerialOpen writes to the device on its next tick because it differs from
            // prevWiperValue.
            set { messageText = value; WiperValue = int.Parse(messageText); RaisePropertyChanged("MessageText"); }
        }

        // ComPortList
        //
        private List<string> comPortStringList = null;
        /// <summary>
        /// The list is always replaced as a whole, never edited in place, so a binding sees a new
        /// object each time. The "None" entry placed by InitializeComPortList also ends the
        /// reconnect search in SerialClosed.
        /// </summary>
        public List<string> ComPortList
        {
            get { return comPortStringList; }
            set { comPortStringList = value; RaisePropertyChanged("ComPortList"); }
        }

        // SelectedDeviceName
        private string selectedDeviceName = "";
        public string SelectedDeviceName
        {
            get { return selectedDeviceName; }
            set { selectedDeviceName = value; RaisePropertyChanged("SelectedDeviceName"); }
        }

        // SelectedDeviceComPort
        private string selectedDeviceComPort = "";
        public string SelectedDeviceComPort
        {
            get { return selectedDeviceComPort; }
            set { selectedDeviceComPort = value; RaisePropertyChanged("SelectedDeviceComPort"); }
        }

        // IsCommsInterrupted - Comms are supposed to be Open but something has failed (backup and open again)
        private bool isCommsInterrupted = false;
        /// <summary>
        /// Set by any query helper that times out or sees a slow back-end ping. When the port
        /// reopens, SerialClosed uses it to skip the RDAC read and go straight to SerialOpenInit1.
        /// </summary>
        public bool IsCommsInterrupted
        {
            get { return isCommsInterrupted; }
            set { isCommsInterrupted = value; RaisePropertyChanged("IsCommsInterrupted"); }
        }

        // CurrentDeviceName
        private string currentConnectionDeviceName = "";
        /// <summary>
        /// Copied from SelectedDeviceName when the port opens. While non-empty, SerialClosed
        /// searches the COM list for it and reopens the matching port; a user close clears it.
        /// </summary>
        public string CurrentConnectionDeviceName
        {
            get { return currentConnectionDeviceName; }
            set { currentConnectionDeviceName = value; RaisePropertyChanged("CurrentConnectionDeviceName"); }
        }

        // CurrentConnectionDeviceComPort
        private string currentConnectionDeviceComPort = "";
        public string CurrentConnectionDeviceComPort
        {
            get { return currentConnectionDeviceComPort; }
            set { currentConnectionDeviceComPort = value; RaisePropertyChanged("CurrentConnectionDeviceComPort"); }
        }

        // IsComPortOpen
        bool isComPortOpen = false;
        /// <summary>
        /// Becomes true only when an OpenComPort reply carries state 1 or 2. Query failures, closes
        /// and back-end kills clear it, and tmr_Tick reads it through syncIsComPortOpen.
        /// </summary>
        public bool IsComPortOpen
        {
            get { return isComPortOpen; }
            set { isComPortOpen = value; RaisePropertyChanged("IsComPortOpen");}
        }

        // WiperValue
        int wiperValue = 0;
        /// <summary>
        /// SerialOpen writes this value to the device whenever it differs from prevWiperValue.
        /// SendPipeQuery_WriteRDAC clamps anything above 1023 before sending.
        /// </summary>
        public int WiperValue
        {
            get { return wiperValue; }
            set { wiperValue = value; RaisePropertyChanged("WiperValue"); }
        }
        
        // SequenceZero
        int sequenceZero = 0;
        /// <summary>
        /// Copy of counter0 taken at the start of each tick; it is also the ping payload and picks
        /// which PingState indicator lights.
        /// </summary>
        public int SequenceZero
        {
            get { return sequenceZero; }
            set { sequenceZero = value; RaisePropertyChanged("SequenceZero"); }
        }

        // SequenceOne
        int sequenceOne = 0;
        public int SequenceOne
        {
            get { return sequenceOne; }
            set { sequenceOne = value; RaisePropertyChanged("SequenceOne"); }
        }

        // PingState A
        int pingStateA = 0;
        /// <summary>
        /// PingStateA..D act as one-hot indicators for SequenceZero 0, 1, 2 and 3 or more: 1 while
        /// a ping is outstanding, 2 once its wait has ended.
        /// </summary>
        public int PingStateA
        {
            get { return pingStateA; }
            set { pingStateA = value; RaisePropertyChanged("PingStateA"); }
        }

        // PingState B
        int pingStateB = 0;
        public int PingStateB
        {
            get { return pingStateB; }
            set { pingStateB = value; RaisePropertyChanged("PingStateB"); }
        }

        // PingState C
        int pingStateC = 0;
        public int PingStateC
        {
            get { return pingStateC; }
            set { pingStateC = value; RaisePropertyChanged("PingStateC"); }
        }

        // PingState D
        int pingStateD = 0;
        public int PingStateD
        {
            get { return pingStateD; }
            set { pingStateD = value; RaisePropertyChanged("PingStateD"); }
        }

        // BackEnd PingResponseTime (Backend metric for Ping round-trip time over ComPort)
        int backendPingTime = 0;
        /// <summary>
        /// Decoded from the two-byte Ping reply payload, or 0 if the payload is not two bytes.
        /// Ping_QueryAndResponseWithTimeout treats 900 or more as a failed serial link.
        /// </summary>
        public int BackEndPingTime
        {
            get { return backendPingTime; }
            set { backendPingTime = value; RaisePropertyChanged("BackEndPingTime"); }
        }

        // BackEnd PingResponseTimeMax (Backend metric for Ping round-trip time over ComPort)
        int backendPingTimeMax = 0;
        public int BackEndPingTimeMax
        {
            get { return backendPingTimeMax; }
            set { backendPingTimeMax = value; RaisePropertyChanged("BackEndPingTimeMax"); }
        }

        // FrontEnd PingResponseTime (Frontend metric for Ping round-trip time over NamedPipe)
        long frontendPingTime = 0;
        /// <summary>
        /// Stopwatch time around one ping wait in Ping_QueryAndResponseWithTimeout, so it covers
        /// the pipe round trip plus the back end's own handling.
        /// </summary>
        public long FrontEndPingTime
        {
            get { return frontendPingTime; }
            set { frontendPingTime = value; RaisePropertyChanged("FrontEndPingTime"); }
        }

        // FrontEnd PingResponseTimeMean
        long frontendPingTime0 = 0;
        /// <summary>
        /// frontendPingTime0..15 form a 16-sample shift register, with slot 0 holding the newest
        /// sample. The accumulator holds their sum, and Clear_PingTimeStats zeroes all of them.
        /// </summary>
        long frontendPingTime1 = 0;
        long frontendPingTime2 = 0;
        long frontendPingTime3 = 0;
        long frontendPingTime4 = 0;
        long frontendPingTime5 = 0;
        long frontendPingTime6 = 0;
        long frontendPingTime7 = 0;
        long frontendPingTime8 = 0;
        long frontendPingTime9 = 0;
        long frontendPingTime10 = 0;
        long frontendPingTime11 = 0;
        long frontendPingTime12 = 0;
        long frontendPingTime13 = 0;
        long frontendPingTime14 = 0;
        long frontendPingTime15 = 0;
        long frontendPingTimeACCUMULATOR = 0;
        double frontendPingTimeMean = 0.0;
        /// <summary>
        /// Always the accumulator divided by 16, even before 16 samples exist. For example, one 32
        /// ms sample after a clear gives a mean of 2.0.
        /// </summary>
        public double FrontEndPingTimeMean
        {
            get { return frontendPingTimeMean; }
            set { frontendPingTimeMean = value; RaisePropertyChanged("FrontEndPingTimeMean"); }
        }

        // FrontEndPingTimeMax
        int frontendPingTimeMax = 0;
        /// <summary>
        /// Stored as int; Calculate_PingTimeStats casts the long sample down when it sets a new
        /// maximum.
        /// </summary>
        public int FrontEndPingTimeMax
        {
            get { return frontendPingTimeMax; }
            set { frontendPingTimeMax = value; RaisePropertyChanged("FrontEndPingTimeMax"); }
        }

        // IsCtrlRegInitialized
        bool isCtrlRegInitialized = false;
        /// <summary>
        /// Set true by a successful WriteCtrlReg reply and cleared on close and kill;
        /// IsRDACInitialized follows the same close and kill path.
        /// </summary>
        public bool IsCtrlRegInitialized
        {
            get { return isCtrlRegInitialized; }
            set { isCtrlRegInitialized = value; RaisePropertyChanged("IsCtrlRegInitialized"); }
        }

        // IsRDACInitialized
        bool isRDACInitialized = false;
        public bool IsRDACInitialized
        {
            get { return isRDACInitialized; }
            set { isRDACInitialized = value; RaisePropertyChanged("IsRDACInitialized"); }
        }

        // PingWatchdog_Response
        uint pingWatchdog_Response = 0;
        public uint PingWatchdog_Response
        {
            get { return pingWatchdog_Response; }
            set { pingWatchdog_Response = value; RaisePropertyChanged("PingWatchdog_Response"); }
        }

        // ConsoleCommand_Response
        string consoleCommand_Response = "";
        public string ConsoleCommand_Response
        {
            get { return consoleCommand_Response; }
            set { consoleCommand_Response = value; RaisePropertyChanged("ConsoleCommand_Response"); }
        }

        // ReadRDAC_Response
        uint readRDAC_Response = 0;
        /// <summary>
        /// Holds only the low 10 bits of the last successful ReadRDAC reply; an error reply leaves
        /// the previous value in place.
        /// </summary>
        public uint ReadRDAC_Response
        {
            get { return readRDAC_Response; }
            set { readRDAC_Response = value; RaisePropertyChanged("ReadRDAC_Response"); }
        }

        // StoreRDAC_Response
        uint storeRDAC_Response = 0;
        public uint StoreRDAC_Response
        {
            get { return storeRDAC_Response; }
            set { storeRDAC_Response = value; RaisePropertyChanged("StoreRDAC_Response"); }
        }

        // WriteCtrlReg_Response
        uint writeCtrlReg_Response = 0;
        public uint WriteCtrlReg_Response
        {
            get { return writeCtrlReg_Response; }
            set { writeCtrlReg_Response = value; RaisePropertyChanged("WriteCtrlReg_Response"); }
        }

        // ReadCtrlReg_Response
        uint readCtrlReg_Response = 0;
        public uint ReadCtrlReg_Response
        {
            get { return readCtrlReg_Response; }
            set { readCtrlReg_Response = value; RaisePropertyChanged("ReadCtrlReg_Response"); }
        }

        // ReadMemory_Response
        uint readMemory_Response = 0;
        /// <summary>
        /// One slot shared by every ReadMemory query. The tick copies it into Memory14Value,
        /// Memory15Value or LastProgrammedValue right after each successful query.
        /// </summary>
        public uint ReadMemory_Response
        {
            get { return readMemory_Response; }
            set { readMemory_Response = value; RaisePropertyChanged("ReadMemory_Response"); }
        }

        // Memory14Value
        uint memory14Value = 0;
        /// <summary>
        /// Filled from a ReadMemory query at address 20; Memory15Value comes from address 21.
        /// Calculate_20TPMemory counts the set bits across the two.
        /// </summary>
        public uint Memory14Value
        {
            get { return memory14Value; }
            set { memory14Value = value; RaisePropertyChanged("Memory14Value"); }
        }

        // Memory15Value
        uint memory15Value = 0;
        public uint Memory15Value
        {
            get { return memory15Value; }
            set { memory15Value = value; RaisePropertyChanged("Memory15Value"); }
        }

        // LastProgrammedAddress
        int lastProgrammedAddress = -1;
        /// <summary>
        /// The set-bit count from Calculate_20TPMemory minus one, so -1 means no bits were set.
        /// Only values 0..19 lead to a memory read in SerialOpenReadSettings3.
        /// </summary>
        public int LastProgrammedAddress
        {
            get { return lastProgrammedAddress; }
            set { lastProgrammedAddress = value; RaisePropertyChanged("LastProgrammedAddress"); }
        }

        // LastProgrammedValue
        int lastProgrammedValue = -1;
        public int LastProgrammedValue
        {
            get { return lastProgrammedValue; }
            set { lastProgrammedValue = value; RaisePropertyChanged("LastProgrammedValue"); }
        }
        
        // DevName
        string devName = "";
        /// <summary>
        /// Filled from the text after "=" in the reply to the "name" console command.
        /// SerialOpenWriteNameSettings0 sends "name " plus this value, so the view edits it before
        /// a write-name request.
        /// </summary>
        public string DevName
        {
            get { return devName; }
            set { devName = value; RaisePropertyChanged("DevName"); }
        }

        // DevFwVersion
        string devFwVersion = "";
        /// <summary>
        /// The whole trimmed reply to the "version" console command, "=" and all.
        /// </summary>
        public string DevFwVersion
        {
            get { return devFwVersion; }
            set { devFwVersion = value; RaisePropertyChanged("DevFwVersion"); }
        }


        #region PUBLIC FUNCTIONS

        // Constructor (FrontEnd)
        public MainViewModel()
        {
            // Allocate the pipe command wait event object
            //
            pipeCommandEvent = new ManualResetEvent(false);

            // Allocate the stopwatch objects
            //
            stopwatch = new Stopwatch();
            // Every query helper starts this stopwatch again with Reset and Start, so the stopped
            // state left here only matters until the first query.
            stopwatch.Reset();
            stopwatch.Start();
            stopwatch.Stop();

            // Allocate the tmr-tick thread stopwatch object
            //
            tmrThreadStopwatch = new Stopwatch();
            tmrThreadStopwatch.Reset();
            tmrThreadStopwatch.Start();
            tmrThreadStopwatch.Stop();

            // Create Guid for pipe name
            //
            frontEndGuid = Guid.NewGuid();
            // The same GUID text is passed to the back end as its first command-line argument by
            // StartProcess.
            pipeName = frontEndGuid.ToString();

            // Instantiate the BackEnd pipe(s)
            //
            pipeServer = new PipeServer(pipeName);
        }

        // StartVM
        //
        public void StartVM()
        {
            // Set the high-priority execution mode for the calling thread.
            //
            Process p;
            // PriorityClass is a process-wide setting, so every thread of this process, including
            // the timer and pool threads, runs at High priority.
            p = Process.GetCurrentProcess();
            p.PriorityClass = ProcessPriorityClass.High;

            // Get environment info
            //
            GetEnvironmentInfo();

            // Configure the MainViewModel
            //
            Title = TITLE_TEXT;
            // UserTextInfo is the popup line; clearing it here starts with no message shown.
            UserTextInfo = String.Empty;

            // Clear the COM Port list
            //
            InitializeComPortList();
            
            // Clear flags
            //
            IsCtrlRegInitialized = false;
            // These flags start false; the state machine sets them again as the port opens and the
            // device is read.
            IsRDACInitialized = false;
            IsComPortOpen = false;

            // Ping Response Time measurements
            //
            PingState_Initialize();
            // PingState_Initialize clears the four indicators. These lines zero the displayed
            // times, but the 16-sample window keeps its old contents until Clear_PingTimeStats
            // runs.
            FrontEndPingTime = 0;
            BackEndPingTime = 0;
            FrontEndPingTimeMax = 0;
            BackEndPingTimeMax = 0;
            FrontEndPingTimeMean = 0.0;

            // Inform user of configuration
            //
            MainTextInfo = "FrontEnd GUID = " + frontEndGuid.ToString();

            // START COMMUNICATION PIPE AND BACK END PROCESS
            //
            commsState = CommsStateEnum.Start;

            // Create the tmr event handler
            //
            tmr = new System.Timers.Timer();

            // The default value for Interval is 100 milliseconds
            //
            tmr.Interval = 250; 

            // Elapsed event handler
            //
            tmr.Elapsed += new ElapsedEventHandler(tmr_Tick);

            // If AutoReset is set to false, Elapsed will be raised only once.
            //
            tmr.AutoReset = false;

            // Start the timer.
            //
            tmr.Start();
        }


        /// <summary>
        /// Sets Stop so later ticks do nothing, then unsubscribes and tears down the pipe and kills
        /// the back end. tmr_Tick still rearms the timer every time, so the timer keeps running the
        /// empty Stop case.
        /// </summary>
        public void StopVM()
        {
            // Stop normal timer-tick communications activity
            //
            commsState = CommsStateEnum.Stop;


            // Teardown the Pipe Server
            //
            PipeServer_Stop();

            // Kill the BackEnd process
            //
            KillProcessAction();
        }

        // GetEnvironmentInfo
        //
        private void GetEnvironmentInfo()
        {
            // Each assignment raises its own change notification, so a listener receives all three
            // lines, not just the last one.
            MainTextInfo = "Is 64-bit Operating System: " + Environment.Is64BitOperatingSystem.ToString();
            MainTextInfo = "Is 64-bit Process: " + Environment.Is64BitProcess.ToString();
            MainTextInfo = "SizeOf IntPtr: " + IntPtr.Size + " bytes";

            // ConfigInfo shows only the process bitness, not that of the operating system.
            if (Environment.Is64BitProcess)
            {
                ConfigInfo = "(64-bit)";
            }
            else
            {
                ConfigInfo = "(32-bit)" ;
            }
        }

        // Initialize COM Port list
        //
        private void InitializeComPortList()
        {
            // Builds a one-entry list holding "None". The state machine replaces it once
            // GetComPortList replies arrive, and KillProcessAction and OpenComPort failures bring
            // it back.
            List<string> sl = new List<string>();  // initialize ComboBox list

            // Place default text in ComboBox
            //
            string blankPortSelect = "None";  // no COM port has been selected

            // Load default text into ComboBox list
            //
            sl.Add(blankPortSelect);

            // Drive the view with the ComboBox list
            //
            ComPortList = sl;
        }

        // TIMER TICK
        //
        private void tmr_Tick(Object sender, System.Timers.ElapsedEventArgs e)
        {
            // Measure the tmr-thread execution time
            //
            tmrThreadStopwatch.Reset();
            // Times this tick from here to the rearm at the end, so the next interval can be
            // shortened by however long this tick took.
            tmrThreadStopwatch.Start();

            // The tick's queries and ReadCtrlRegAction's query take turns, as they wait on the one
            // pipeCommandEvent.
            Monitor.Enter(pipeCommandEvent);

            // Get two-part timer sequence counter
            //
            SequenceZero = (int)counter0;
            // SequenceOne is taken from counter1 before the counters advance at the end of the
            // tick, so both values describe the same tick.
            SequenceOne = (int)counter1;

            // Get sync variables
            //
            syncIsComPortOpen = IsComPortOpen;
            // A query that fails later in this tick clears IsComPortOpen, but syncIsComPortOpen
            // stays true until the next tick. Failures in the open-port states are therefore
            // handled by their own DestroyBackEnd branches rather than by this check.
            syncCloseComPortRequest = CloseComPortRequest;
            syncReadSettingsRequest = ReadSettingsRequest;
            syncWriteNameSettingsRequest = WriteNameSettingsRequest;
            syncWriteMemorySettingsRequest = WriteMemorySettingsRequest;

            // Display State
            //
            StateInfo = commsState.ToString();

            // Exactly one case runs per tick, and each case sets commsState only for the next
            // tick. Every state therefore lasts at least one tick (about 250 ms), plus up to
            // PIPE_COMMAND_TIMEOUT per query it waits on.
            switch (commsState)
            {
                case CommsStateEnum.Stop:
                    {
                        // Stop leaves commsState unchanged, so the machine stays idle until
                        // StartVM sets Start again.
                        commsState = CommsStateEnum.Stop;
                        break;
                    }
                // Start resets the connection budget and drops any pending user requests before a
                // fresh pipe and back end are made.
                case CommsStateEnum.Start:
                    {
                        // Initialize the MainViewModel
                        //
                        StateMachine_Initialize();

                        // NEXT: Start the pipe timer
                        //
                        commsState = CommsStateEnum.StartPipe;
                        // The pipe server must be listening before the back end is launched, so
                        // the two are split across separate ticks.
                        break;
                    }

                // PipeServer_Start subscribes the handlers and begins listening asynchronously;
                // the connection shows up later through IsPipeServerConnected.
                case CommsStateEnum.StartPipe:
                    {
                        // Start the pipe on the front end, then create the back end
                        //
                        PipeServer_Start();

                        // NEXT: Create the back end
                        //
                        commsState = CommsStateEnum.CreateBackEnd;
                        // StartProcessAction only queues a Task and returns at once, so this tick
                        // does not wait for the process to start.
                        break;
                    }
                // If BackEndExePath is empty or the start fails, no process exists, and the next
                // state's counter runs out and restarts the cycle.
                case CommsStateEnum.CreateBackEnd:
                    {
                        // Create the back end
                        //
                        StartProcessAction();

                        // NEXT: Wait for the pipe connection
                        //
                        commsState = CommsStateEnum.PipeWaitForConnection;
                        break;
                    }
                // Polled once per tick until the ConnectionStatus event reports the back end as
                // connected.
                case CommsStateEnum.PipeWaitForConnection:
                    {
                        // Wait for the BackEnd to connect to the Pipe
                        if (IsPipeServerConnected) 
                        {
                            // NEXT: Set up the Serial interface and open port for use
                            //
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // NEXT: If the Pipe Connection fails, create the back end
                            //
                            pipeConnectCounter++;
                            // The state gives up on the 21st unconnected tick, about 5 s at 250
                            // ms. StateMachine_Initialize resets the counter, so each restart
                            // cycle gets a fresh budget.
                            if (pipeConnectCounter > 20)
                            {
                                // CREATE BACKEND FAILED
                                commsState = CommsStateEnum.DestroyBackEnd;
                            }
                            break;
                        }
                        break;
                    }
                // SerialClosed idles while the pipe is up and the port is closed. It refreshes the
                // COM list, retries a remembered device, and moves on once an OpenComPort reply
                // has set IsComPortOpen.
                case CommsStateEnum.SerialClosed:
                    {
                        // Losing the pipe here means the back end has gone, so the whole chain is
                        // torn down and rebuilt.
                        if (!IsPipeServerConnected)
                        {
                            // Comms with the BackEnd is not (yet) established
                            commsState = CommsStateEnum.DestroyBackEnd;
                        }
                        else if (!syncIsComPortOpen)
                        { 
                            // Comms Lost or Comms Off: Re-Initialize
                            PingState_Initialize();
                            FrontEndPingTime = 0;
                            BackEndPingTime = 0;
                            // Setting -1 guarantees a write: ReadRDAC values are masked to
                            // 0..1023, so the first SerialOpen tick sees a difference and sends
                            // WriteRDAC.
                            prevWiperValue = -1;

                            // The list is fetched at once on the first entry after each Start,
                            // rather than waiting for the timed refresh below.
                            if (!isComPortListInitialized)
                            {
                                isComPortListInitialized = true;

                                // Immediately get a new COM list upon entering this state for the 1st time
                                //
                                SendPipeQuery_GetComPortList();
                            }

                            // Refresh the COM Port list every 2.5sec
                            //
                            if (SequenceZero == 0 &&
                                (SequenceOne == 0 || SequenceOne == 5))
                            {
                                // SequenceZero is 0 on one tick in four and SequenceOne cycles
                                // 0..9 about once a second. So the pairs (0,0) and (0,5) come
                                // round about every 5 s at 250 ms ticks.
                                SendPipeQuery_GetComPortList();
                            }

                            // Check if the CurrentConnectionDeviceName is present in ComPort list
                            //
                            if (CurrentConnectionDeviceName != "")
                            {
                                // The reopen search only runs for a device remembered from an
                                // earlier connection; a fresh start with no name waits for the
                                // user to pick a port.
                                foreach (string s in ComPortList)
                                {
                                    if (s == "None")
                                    {
                                        // The search stops at the first "None" entry, so no names
                                        // after it are checked.
                                        break;
                                    }

                                    // Contains is case-sensitive; SerialOpenWriteNameSettings1
                                    // upper-cases the name it stores before this search looks for
                                    // it.
                                    if (s.Contains(CurrentConnectionDeviceName))
                                    {
                                        // Name is found in string array
                                        //
                                        // Find start of "COMx,"
                                        //
                                        int comStart = s.LastIndexOf("COM");
                                        // Trace: an entry "Dev (COM5)" gives LastIndexOf 5,
                                        // Substring "COM5)", and Replace leaves "COM5".
                                        string comPort = s.Substring(comStart);

                                        // Extract "COMx"
                                        //
                                        string finalComPort = comPort.Replace(")", String.Empty);

                                        // Re-Open same port
                                        //
                                        SendPipeQuery_OpenComPort(finalComPort);
                                        // The open query is not waited on; its reply sets
                                        // IsComPortOpen, which the next tick's snapshot picks up.
                                        // Until that reply arrives, each tick in this state sends
                                        // the open query again.
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Upon Comms Established, cache the device name so we can recover later
                            //
                            CurrentConnectionDeviceName = SelectedDeviceName;
                            // The user's selection is remembered so that, after any teardown,
                            // SerialClosed can find the same device by name in a fresh list.
                            CurrentConnectionDeviceComPort = SelectedDeviceComPort;

                            // After an interruption the device keeps its wiper setting, so the
                            // RDAC read in SerialOpenInit0 is skipped.
                            if (IsCommsInterrupted)
                            {
                                // This is a re-establishment of comms, no need to re-initialize RDAC
                                // We need to (re-)kill the watchdog
                                //
                                prevWiperValue = -1;  // force this
                                // The held WiperValue is sent back to the device on the first
                                // SerialOpen tick, because -1 never matches it.
                                IsRDACInitialized = true;
                                IsCommsInterrupted = false;
                                IsPingWatchdog = false;


                                // NEXT: Go back into comms maintenance mode
                                //
                                commsState = CommsStateEnum.SerialOpenInit1;
                                break;
                            }

                            // NEXT: Need to Init the device
                            //
                            commsState = CommsStateEnum.SerialOpenInit0;
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenInit0:
                    {
                        // Each open-port state first checks the snapshot; a closed port sends the
                        // machine back to SerialClosed before any query is made.
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ignore the first ping round trip time value
                            //
                            isFirstPing = true;
                            // With isFirstPing true, the ping clears the time statistics and
                            // returns false. The state does not branch on that result; the ping
                            // only primes the round trip.
                            bool success = Ping_QueryAndResponseWithTimeout();
                            isFirstPing = false;

                            // Get wiper RDAC value
                            //
                            bool b1 = ReadRDAC_QueryAndResponseWithTimeout();
                            // A ReadRDAC error reply never sets the event, so an error surfaces
                            // here as a timeout and leads to a full teardown.
                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }
                            IsRDACInitialized = true;
                            // Taking the device's value as WiperValue means SerialOpen writes back
                            // the value the device already holds, once, since prevWiperValue is
                            // -1.
                            WiperValue = (int)ReadRDAC_Response;
                            
                            // NEXT: Go back into comms maintenance mode
                            //
                            commsState = CommsStateEnum.SerialOpenInit1;
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenInit1:
                    {
                        // SerialOpenInit1 is shared by first open and reconnect; it checks the
                        // ping, then writes the control register before normal operation starts.
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // NOTE: DO NOT ALSO SEND PING WATCHDOG HERE!
                            //   Gets into a big mess! (overlapping responses...)

                            // Ping needed here!
                            //
                            bool success = Ping_QueryAndResponseWithTimeout();
                            
                            // Ping fail means pipe communication fail ONLY, loop around again
                            //
                            if (!success)
                            {
                                // A ping failure has already marked comms interrupted and the port
                                // closed, so the teardown that follows keeps the device name for
                                // reopening.
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Write CtrlReg
                            //
                            bool b3 = WriteCtrlReg_QueryAndResponseWithTimeout();
                            // WriteCtrlReg_QueryAndResponseWithTimeout always sends the value 3;
                            // by Display_CtrlReg's labels that sets CR0 and CR1.
                            if (!b3)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Printed as four hex digits, so a reply value of 3 shows as "0003".
                            MainTextInfo = "writectrlreg= " + WriteCtrlReg_Response.ToString("X4");

                            // NEXT: Normal operation
                            //
                            commsState = CommsStateEnum.SerialOpen;
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpen:
                    {
                        // SerialOpen is the resting state: one ping per tick, a wiper write when
                        // the value has changed, then at most one user request.
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                // This branch does not break, but the else part is skipped, so no
                                // wiper write or request handling happens on a failed ping tick.
                                commsState = CommsStateEnum.DestroyBackEnd;
                            }
                            else
                            {
                                // Only a change of WiperValue costs a WriteRDAC round trip.
                                // prevWiperValue is updated before the write, and a failed write
                                // sends the machine to DestroyBackEnd.
                                if (WiperValue != prevWiperValue)
                                {
                                    prevWiperValue = WiperValue;
                                    bool b1 = WriteRDAC_QueryAndResponseWithTimeout(WiperValue);
                                    if (!b1)
                                    {
                                        commsState = CommsStateEnum.DestroyBackEnd;
                                        break;
                                    }
                                }

                                // The request flags are read through this tick's snapshot; if
                                // several are set, the later ones stay pending until the machine
                                // returns to SerialOpen.
                                if (syncCloseComPortRequest)
                                {
                                    // The close path turns the watchdog off with "PWDG OFF" before
                                    // clearing state and closing. Neither of those two queries'
                                    // results is checked.
                                    CloseComPortRequest = false;

                                    // Cancel watchdog first
                                    //
                                    ConsoleCommand_QueryAndResponseWithTimeout("PWDG OFF");

                                    // Update COM Port interface state
                                    //
                                    IsComPortOpen = false;

                                    // Clear these flags as part of COM Port close hygiene
                                    //
                                    IsRDACInitialized = false;
                                    // Clearing the remembered device name stops SerialClosed from
                                    // reopening the port the user just closed.
                                    IsCtrlRegInitialized = false;

                                    // Clear current connection user memory
                                    //
                                    CurrentConnectionDeviceComPort = string.Empty;
                                    CurrentConnectionDeviceName = string.Empty;

                                    // Close the COM Port and release it
                                    //
                                    CloseComPort_QueryAndResponseWithTimeout();

                                    // NEXT: Directive handling
                                    //
                                    commsState = CommsStateEnum.SerialClosed;
                                }
                                else if (syncReadSettingsRequest)
                                {
                                    // Needs to be cleared in all Request handlers
                                    ReadSettingsRequest = false;

                                    // NEXT: Read Settings handling from EEPROM
                                    //
                                    commsState = CommsStateEnum.SerialOpenReadSettings0;
                                }
                                else if (syncWriteMemorySettingsRequest)
                                {
                                    // Needs to be cleared in all Request handlers
                                    WriteMemorySettingsRequest = false;

                                    // NEXT: Write Settings handling to EEPROM
                                    //
                                    commsState = CommsStateEnum.SerialOpenWriteMemorySettings0;
                                }
                                else if (syncWriteNameSettingsRequest)
                                {
                                    // Needs to be cleared in all Request handlers
                                    WriteNameSettingsRequest = false;

                                    // NEXT: Write Name Settings handling to Backend
                                    //
                                    commsState = CommsStateEnum.SerialOpenWriteNameSettings0;
                                }
                                else
                                {
                                    // NEXT: Drop through to with comms open indefinitely
                                    //
                                    // WAIT FOR USER DIRECTIVES, LIKE A GOOD PROTOCOL............
                                }
                            }
                        }
                        break;
                    }
                // The read-settings chain is: name, address 20, address 21, the last programmed
                // memory cell, version. Each step pings first and tears everything down on any
                // timeout.
                case CommsStateEnum.SerialOpenReadSettings0:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Use Console Command = "name" to get device name
                            //
                            string cmd = "name";
                            // The reply text lands in ConsoleCommand_Response before the event is
                            // set, so it is ready when the wait returns true.
                            bool b1 = ConsoleCommand_QueryAndResponseWithTimeout(cmd);

                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }
                            else
                            {
                                // Extract the "=" part
                                //
                                string response = ConsoleCommand_Response;
                                // Trace: "NAME=ABC" gives index 4, Substring "ABC". With no "="
                                // the index is -1, so the whole reply is kept; Trim then removes
                                // surrounding spaces and line ends.
                                int idx0 = response.IndexOf("=");
                                string name = response.Substring(idx0 + 1);
                                name = name.Trim();
                                DevName = name;

                                // NEXT: Get memory 14
                                //
                                commsState = CommsStateEnum.SerialOpenReadSettings1;
                                break;
                            }
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenReadSettings1:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Address 20 is the one whose value goes into Memory14Value;
                            // SerialOpenReadSettings2 reads address 21 into Memory15Value.
                            bool b1 = ReadMemory_QueryAndResponseWithTimeout(20); // Memory14
                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }
                            else
                            {
                                // ReadMemory_Response is copied at once, because the next
                                // ReadMemory query overwrites the shared slot.
                                Memory14Value = ReadMemory_Response;

                                // NEXT: Get memory 15
                                //
                                commsState = CommsStateEnum.SerialOpenReadSettings2;
                            }
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenReadSettings2:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            bool b1 = ReadMemory_QueryAndResponseWithTimeout(21); // Memory15
                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }
                            else
                            {
                                Memory15Value = ReadMemory_Response;

                                // Calculate index of last written value
                                //
                                uint val = Calculate_20TPMemory();

                                // Remember, memory count was moved from Read to Write
                                //
                                LastProgrammedAddress = (int)val - 1;
                                MainTextInfo = "Last written 20-TP Memory Address: " + LastProgrammedAddress;

                                // NEXT: Read memory for last value written
                                //
                                commsState = CommsStateEnum.SerialOpenReadSettings3;
                                break;
                            }
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenReadSettings3:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Read the last-stored 20-TP memory value
                            //
                            if (LastProgrammedAddress >= 0 && LastProgrammedAddress < 20)
                            {
                                // The range check keeps the byte cast in 0..19; otherwise no query
                                // is sent and the value is recorded as -1.
                                bool b1 = ReadMemory_QueryAndResponseWithTimeout((byte)LastProgrammedAddress);
                                if (!b1)
                                {
                                    commsState = CommsStateEnum.DestroyBackEnd;
                                    break;
                                }
                                LastProgrammedValue = (int)ReadMemory_Response;
                            }
                            else
                            {
                                LastProgrammedValue = -1;
                            }

                            MainTextInfo = "Last written 20-TP Memory Value: " + LastProgrammedValue;

                            // NEXT: Get firmware version
                            //
                            commsState = CommsStateEnum.SerialOpenReadSettings4;
                            break;
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenReadSettings4:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Use Console Command = "version"
                            //
                            string cmd = "version";
                            // The version string is read last, and its success ends the chain back
                            // in SerialOpen.
                            bool b1 = ConsoleCommand_QueryAndResponseWithTimeout(cmd);

                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }
                            else
                            {
                                // Keep the whole trimmed response
                                //
                                string response = ConsoleCommand_Response;
                                int idx0 = response.IndexOf("=");
                                // The index found above is not used in the result: the whole
                                // reply, trimmed, becomes DevFwVersion, so " X\r\n" is stored as
                                // "X".
                                string version = response.Trim();
                                DevFwVersion = version;

                                // NEXT: Return to comms maintenance mode
                                //
                                commsState = CommsStateEnum.SerialOpen;
                                // IsSettingsBusy is cleared only at this final step, so a failure
                                // earlier in the chain leaves it set until the next Start.
                                IsSettingsBusy = false;
                                break;
                            }
                        }
                        break;
                    }

                case CommsStateEnum.SerialOpenWriteNameSettings0:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Use Console Command = "name <newname>" to write new device name
                            // NOTE: Type 2 device will restart ASAP, before comms are finished!
                            //
                            string cmd = "name " + DevName;
                            // DevName is sent as typed, with one space after "name"; the reply
                            // decides below whether the device accepted it.
                            bool b1 = ConsoleCommand_QueryAndResponseWithTimeout(cmd);
                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Any reply that contains "OK" anywhere counts as accepted; every
                            // other reply sends the machine back to SerialOpen without a reset.
                            if (ConsoleCommand_Response.Contains("OK"))
                            {
                                MainTextInfo = "NAME OK - RESTARTING DEVICE...";
                                UserTextInfo = "Name OK - restarting device...";

                                // NEXT: Master reset
                                //
                                commsState = CommsStateEnum.SerialOpenWriteNameSettings1;
                                // The reset is sent on the next tick, after a fresh ping, as its
                                // own console command.
                                break;
                            }
                            else
                            {
                                MainTextInfo = "NAME FAILED!";
                                UserTextInfo = "Name REJECTED - no change made";

                                // NEXT: Go back
                                //
                                commsState = CommsStateEnum.SerialOpen;
                            }
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenWriteNameSettings1:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Use Console Command = "reset"
                            //
                            string cmd = "reset";
                            bool b1 = ConsoleCommand_QueryAndResponseWithTimeout(cmd);

                            // On success the remembered connection name becomes DevName
                            // upper-cased, so that after the device restarts the reopen search in
                            // SerialClosed looks for the new name.
                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }
                            else
                            {
                                // Update the Current Connection info
                                //
                                CurrentConnectionDeviceName = DevName.ToUpper();


                                // NEXT: Go back
                                //
                                commsState = CommsStateEnum.SerialOpen;
                                break;
                            }
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenWriteMemorySettings0:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // StoreRDAC and the following control-register read confirm a new
                            // default wiper value; the user sees the result through
                            // Display_CtrlReg's CR3 message.
                            UserTextInfo = "Write new default wiper value to memory...";

                            // Use SetDefaultRDAC for loading EEPROM 1 TIME WON'T GET LOADED ON STARTUP
                            //
                            bool b1 = StoreRDAC_QueryAndResponseWithTimeout();

                            // StoreRDAC_Response is the full 16-bit reply value, not masked,
                            // unless the reply was the 0xFFFF error marker.
                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }
                            else
                            {
                                MainTextInfo = "StoreRDAC returned=" + StoreRDAC_Response.ToString("X4");

                                // NEXT: Read control register to confirm programming
                                //
                                commsState = CommsStateEnum.SerialOpenWriteMemorySettings1;
                                break;
                            }
                        }
                        break;
                    }
                case CommsStateEnum.SerialOpenWriteMemorySettings1:
                    {
                        if (!syncIsComPortOpen)
                        {
                            commsState = CommsStateEnum.SerialClosed;
                        }
                        else
                        {
                            // Ping needed here!
                            //
                            bool b0 = Ping_QueryAndResponseWithTimeout();

                            // Ping fail above means DestroyBackEnd
                            //
                            if (!b0)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }

                            // Read control register
                            //
                            bool b1 = ReadCtrlReg_QueryAndResponseWithTimeout();
                            // The next tick reads the control register, and its CR3 bit decides
                            // which success or failure popup Display_CtrlReg shows.
                            if (!b1)
                            {
                                commsState = CommsStateEnum.DestroyBackEnd;
                                break;
                            }
                            else
                            {
                                // ReadCtrlReg_Response holds only the low 4 bits, which are
                                // exactly the CR0..CR3 flags Display_CtrlReg decodes.
                                MainTextInfo = "ReadCtrlReg returned=" + ReadCtrlReg_Response;

                                // 2) Configure the user display
                                //
                                Display_CtrlReg(ReadCtrlReg_Response);

                                // NEXT: Return to normal communciations
                                //
                                commsState = CommsStateEnum.SerialOpen;
                                break;
                            }
                        }
                        break;
                    }
                // Recovery chain: DestroyBackEnd kills the process, StopPipe tears down the pipe,
                // Wait0..Wait3 idle one tick each (about 1 s), then Start begins again.
                // CurrentConnectionDeviceName survives the chain, so SerialClosed can reopen the
                // same device.
                case CommsStateEnum.DestroyBackEnd:
                    {
                        // Re-Initialize FrontEnd timers
                        //
                        PingState_Initialize();

                        // Kill the BackEnd process
                        //
                        KillProcessAction();

                        // NEXT: Stop the Pipe timer
                        //
                        commsState = CommsStateEnum.StopPipe;
                        break;
                    }
                // Stopping the pipe in its own tick, after the kill, gives the process one tick to
                // exit before the server side goes away.
                case CommsStateEnum.StopPipe:
                    {
                        // Stop the pipes
                        //
                        PipeServer_Stop();

                        // NEXT: Wait
                        //
                        commsState = CommsStateEnum.Wait0;
                        break;
                    }
                // Wait0 through Wait3 do nothing but advance the state, one tick apiece.
                case CommsStateEnum.Wait0:
                    {
                        // NEXT: Wait
                        //
                        commsState = CommsStateEnum.Wait1;
                        break;
                    }
                case CommsStateEnum.Wait1:
                    {
                        // NEXT: Wait
                        //
                        commsState = CommsStateEnum.Wait2;
                        break;
                    }
                case CommsStateEnum.Wait2:
                    {
                        // NEXT: Wait
                        //
                        commsState = CommsStateEnum.Wait3;
                        break;
                    }
                case CommsStateEnum.Wait3:
                    {
                        // NEXT: Create the back end
                        //
                        commsState = CommsStateEnum.Start;
                        break;
                    }
                // Any value outside the handled cases is treated like a failure and sent into the
                // teardown chain.
                default:
                    {
                        MainTextInfo = "STATE= UNKNOWN -> goto DestroyBackEnd";
                        commsState = CommsStateEnum.DestroyBackEnd;
                        break;
                    }
            }

            
            // Update counters and control outputs
            //

            counter0++;
            // counter0 counts ticks 0..3; when the increment reaches 4 it wraps to 0 and counter1
            // steps.
            if (counter0 > 3)
            {
                // Zero has overflowed
                counter0 = 0;
                counter1++;

                // Update the user countdown
                //
                if (secondCountdown != 0)
                {
                    // secondCountdown counts down once per counter1 step (about 1 s). When it
                    // reaches 0 the popup text is cleared; a value of 0 means no countdown is
                    // running.
                    secondCountdown--;
                    if (secondCountdown == 0)
                    {
                        // Remove user message
                        UserTextInfo = String.Empty;
                    }
                }
            }

            // One has overflowed
            if (counter1 > 9)
            {
                // counter1 wraps from 10 back to 0, keeping SequenceOne within 0..9.
                counter1 = 0;
            }

            // Advertise the current counter states
            //
            if (counter0 > 3)
            {
                counter0 = 0;
                counter1++;
            }

            // The monitor is released before rearming, so a waiting ReadCtrlRegAction can run
            // between ticks.
            Monitor.Exit(pipeCommandEvent);

            // Measure the tmr-thread execution time
            //
            tmrThreadTime = tmrThreadStopwatch.ElapsedMilliseconds;
            // Trace: a 40 ms tick gives a 210 ms interval. A tick that waited out a 1000 ms
            // timeout gives -750, which is raised to 1 so the timer still fires.
            int t = 250 - (int)tmrThreadTime;
            if (t <= 0) { t = 1; }
            // AutoReset is false, so the timer fires only once per Start; rearming here means
            // ticks never overlap.
            tmr.Interval = t;

            // Start the timer.
            //
            tmr.Start();
        }

        // Close COM Port with timeout
        //
        private bool CloseComPort_QueryAndResponseWithTimeout()
        {
            // REQUEST: BackEnd close the COM Port (final)
            //
            pipeCommandEvent.Reset();
            // All the query helpers follow this pattern: clear the shared event, start the
            // stopwatch, send, then block up to PIPE_COMMAND_TIMEOUT. Without the Reset, a Set
            // left by an earlier reply would release the wait at once.
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_CloseComPort();
            // WaitOne returns true once any handler sets the event, and false after 1000 ms. The
            // second argument only controls the synchronization-context exit and has no effect on
            // the timing.
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;
            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "CloseComPort: 'Signaled', time=" + pipeCommandTime + "ms";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "CloseComPort: timeout (Pipe), time=" + pipeCommandTime + "ms";
                // The two assignments raise two separate notifications, so a listener sees both
                // the timing line and the failure line.
                MainTextInfo = "CloseComPort failure (Pipe) - INTERRUPTION DETECTED!";
                // Marking the comms interrupted and the port closed makes the restart path reopen
                // by device name and skip the RDAC read.
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        // Ping Pipe Queries and Responses with timeout
        //
        private bool Ping_QueryAndResponseWithTimeout()
        {
            // The Reset must come before SendPipeQuery_Ping; a reply that arrived before the wait
            // would otherwise be lost or mixed up with an older one.
            pipeCommandEvent.Reset();

            // Inform state monitor
            //
            PingState_Send(SequenceZero);

            // REQUEST: BackEnd responds with ping response
            //
            stopwatch.Reset();
            // The stopwatch spans the send and the wait, so a timeout records about 1000 ms as
            // this ping's time.
            stopwatch.Start();
            SendPipeQuery_Ping(SequenceZero);
            // Every response handler (but a ReadRDAC error) sets this one shared event, whatever
            // command it answers. So only one query may be in flight at a time: a second
            // outstanding query could release this wait with the other query's reply. If the pipe
            // is not connected the send is dropped, and this wait returns false after
            // PIPE_COMMAND_TIMEOUT (1000 ms).
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            // The sample goes into the statistics even on a timeout, so a 1000 ms wait raises the
            // mean and the maximum.
            pipePingTime = stopwatch.ElapsedMilliseconds;

            // Update Ping Time stats
            //
            Calculate_PingTimeStats(pipePingTime);

            // Inform state monitor
            //
            PingState_Recv(SequenceZero);

            // If this is the 1st ping response, don't factor it into the statistics
            //
            if (isFirstPing)
            {
                // The first ping always reports failure; its statistics were already cleared
                // inside Calculate_PingTimeStats.
                return false;
            }

            if (isPipeCommandSignaled)
            {
                // Pipe responds, but with what time?
                //
                // If the COM Port is shut down the response will be 1s
                //
                if (BackEndPingTime < 900)
                {
                    // The ping handler sets BackEndPingTime before it sets the event, so the value
                    // tested here comes from this reply. A value of 900 or more counts as a
                    // serial-side failure even though the pipe answered.
                    return true;
                }
                else
                {
                    MainTextInfo = "Ping acknowledge failure (Serial) - INTERRUPTION DETECTED!";
                    IsCommsInterrupted = true;
                    IsComPortOpen = false;
                    return false;
                }
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "Ping acknowledge failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }
        }

        // Engage or Kill Watchdog timer commands with timeout
        //
        private bool PingWatchdog_QueryAndResponseWithTimeout(byte state)
        {
            // REQUEST: BackEnd engage or cancel watchdog timer
            //
            pipeCommandEvent.Reset();
            // Used with state 1 to engage and 0 to cancel, matching the values
            // StartPingWatchdogAction and StopPingWatchdogAction send.
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_PingWatchdog(state);
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;
            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "PingWatchdog: 'Signaled', time=" + pipeCommandTime + "ms";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "PingWatchdog: timeout (Pipe), time=" + pipeCommandTime + "ms";
                MainTextInfo = "PingWatchdog failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        // Write RDAC Pipe Queries and Responses with timeout
        //
        private bool WriteRDAC_QueryAndResponseWithTimeout(int wiperValue)
        {
            // The wiper value is sent as given; SendPipeQuery_WriteRDAC does the clamping to 1023
            // and the byte split.
            pipeCommandEvent.Reset();

            // REQUEST: BackEnd responds to WriteRDAC command
            //
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_WriteRDAC(wiperValue);
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;

            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "WriteRDAC: 'Signaled', time=" + pipeCommandTime + "ms";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "WriteRDAC: timeout (Pipe), time=" + pipeCommandTime + "ms";
                MainTextInfo = "WriteRDAC failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        // Read RDAC Pipe Queries and Responses with timeout
        //
        private bool ReadRDAC_QueryAndResponseWithTimeout()
        {
            // The RDAC value is not returned; on success the handler has stored the masked value
            // in ReadRDAC_Response before setting the event.
            pipeCommandEvent.Reset();

            // REQUEST: BackEnd responds to ReadRDAC command
            //
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_ReadRDAC();
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;

            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "ReadRDAC: 'Signaled', time=" + pipeCommandTime + "ms";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "ReadRDAC: timeout (Pipe), time=" + pipeCommandTime + "ms";
                MainTextInfo = "ReadRDAC failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        // Store RDAC Pipe Queries and Responses with timeout
        //
        private bool StoreRDAC_QueryAndResponseWithTimeout()
        {
            // Used once per write-memory request; the reply value is left in StoreRDAC_Response.
            pipeCommandEvent.Reset();

            // REQUEST: BackEnd responds to StoreRDAC command
            //
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_StoreRDAC();
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;

            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "StoreRDAC: 'Signaled', time=" + pipeCommandTime + "ms";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "StoreRDAC: timeout (Pipe), time=" + pipeCommandTime + "ms";
                MainTextInfo = "StoreRDAC failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        // Write Ctrl Reg Pipe Queries and Responses with timeout
        //
        private bool WriteCtrlReg_QueryAndResponseWithTimeout()
        {
            // The register value 3 is fixed here, unlike WriteCtrlRegAction, which takes its value
            // from the command parameter.
            pipeCommandEvent.Reset();

            // REQUEST: BackEnd responds to WriteCtrlReg command
            //
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_WriteCtrlReg(3);
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;

            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "WriteCtrlReg: 'Signaled', time=" + pipeCommandTime + "ms";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "WriteCtrlReg: timeout (Pipe), time=" + pipeCommandTime + "ms";
                MainTextInfo = "WriteCtrlReg failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        // Read Ctrl Reg Pipe Queries and Responses with timeout
        //
        private bool ReadCtrlReg_QueryAndResponseWithTimeout()
        {
            // Called from the write-memory chain on the tick thread, and from ReadCtrlRegAction on
            // a pool thread while it holds the same monitor.
            pipeCommandEvent.Reset();

            // REQUEST: BackEnd responds to ReadCtrlReg command
            //
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_ReadCtrlReg();
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;

            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "ReadCtrlReg: 'Signaled', time=" + pipeCommandTime + "ms";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "ReadCtrlReg: timeout (Pipe), time=" + pipeCommandTime + "ms";
                MainTextInfo = "ReadCtrlReg failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        // Console Command Queries and Responses with timeout
        //
        private bool ConsoleCommand_QueryAndResponseWithTimeout(string cmdLine)
        {
            // The command text is sent as hex-encoded ASCII; the reply text is in
            // ConsoleCommand_Response when the wait returns true.
            pipeCommandEvent.Reset();

            // REQUEST: BackEnd responds to ConsoleCommand
            //
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_ConsoleCommand(cmdLine);
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;

            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "ConsoleCommand: 'Signaled', time=" + pipeCommandTime + "ms";
                // The request and the reply are shown together on one line, which makes mismatched
                // replies easy to spot.
                MainTextInfo = "REQUEST>>>'" + cmdLine + "', RESPONSE>>>'" + ConsoleCommand_Response + "'";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "ConsoleCommand: timeout (Pipe), time=" + pipeCommandTime + "ms";
                MainTextInfo = "ConsoleCommand failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        // ReadMemory with timeout
        //
        private bool ReadMemory_QueryAndResponseWithTimeout(byte addrOffset)
        {
            // addrOffset is the memory address byte: 20 and 21 for the two counter words, 0..19
            // for the cells themselves.
            pipeCommandEvent.Reset();

            // REQUEST: BackEnd responds to ReadMemory command
            //
            stopwatch.Reset();
            stopwatch.Start();
            SendPipeQuery_ReadMemory(addrOffset);
            isPipeCommandSignaled = pipeCommandEvent.WaitOne(PIPE_COMMAND_TIMEOUT, false);
            stopwatch.Stop();
            pipeCommandTime = stopwatch.ElapsedMilliseconds;

            if (isPipeCommandSignaled)
            {
                // Pipe responds as signaled -> continue
                //
                MainTextInfo = "ReadMemory: 'Signaled', time=" + pipeCommandTime + "ms";
            }
            else
            {
                // timeout here means a failure!
                //
                MainTextInfo = "ReadMemory: timeout (Pipe), time=" + pipeCommandTime + "ms";
                MainTextInfo = "ReadMemory failure (Pipe) - INTERRUPTION DETECTED!";
                IsCommsInterrupted = true;
                IsComPortOpen = false;
                return false;
            }

            // All OK
            //
            return true;
        }

        #endregion


        #region PRIVATE FUNCTIONS

        // Initialize MainViewModel
        //
        private void StateMachine_Initialize()
        {
            // Called from the Start state; zeroing the counter gives PipeWaitForConnection a fresh
            // budget of 20 ticks.
            pipeConnectCounter = 0;

            // Re-Initialize unrequested events and directives
            //
            isComPortListInitialized = false;
            // User requests made before a restart are dropped, not carried into the new
            // connection.
            ReadSettingsRequest = false;
            WriteNameSettingsRequest = false;
            WriteMemorySettingsRequest = false;
            IsSettingsBusy = false;
        }

        // Clear the ping time testing state machine
        //
        private void PingState_Initialize()
        {
            // All four indicators go to 0, which shows no ping outstanding.
            PingStateA = 0;
            PingStateB = 0;
            PingStateC = 0;
            PingStateD = 0;
        }

        // Ping time testing state machine
        //
        private void PingState_Send(int sequenceZero)
        {
            // Trace: SequenceZero 0, 1 and 2 light A, B and C; 3, the largest value counter0
            // reaches, takes the default and lights D.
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

        // Ping time testing state machine
        //
        private void PingState_Recv(int sequenceZero)
        {
            // Called after every ping wait, whether or not it timed out, so a 2 only means the
            // wait ended, not that a reply came.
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
                default:
                    {
                        PingStateA = 0;
                        PingStateB = 0;
                        PingStateC = 0;
                        PingStateD = 2;
                        break;
                    }
            }
        }

        // Clear the ping time statistics
        //
        public void Clear_PingTimeStats()
        {
            // Public so the view can reset the statistics; it zeroes the window, the accumulator
            // and the displayed times, including both maxima.
            FrontEndPingTime = 0;
            BackEndPingTime = 0;
            FrontEndPingTimeMean = 0.0;
            FrontEndPingTimeMax = 0;
            BackEndPingTimeMax = 0;
            this.frontendPingTime15 = 0;
            this.frontendPingTime14 = 0;
            this.frontendPingTime13 = 0;
            this.frontendPingTime12 = 0;
            this.frontendPingTime11 = 0;
            this.frontendPingTime10 = 0;
            this.frontendPingTime9 = 0;
            this.frontendPingTime8 = 0;
            this.frontendPingTime7 = 0;
            this.frontendPingTime6 = 0;
            this.frontendPingTime5 = 0;
            this.frontendPingTime4 = 0;
            this.frontendPingTime3 = 0;
            this.frontendPingTime2 = 0;
            this.frontendPingTime1 = 0;
            this.frontendPingTime0 = 0;
            this.frontendPingTimeACCUMULATOR = 0;
        }

        // Ping time statistics
        //
        private void Calculate_PingTimeStats(long param_FrontEndPingTime)
        {
            // Each call shifts slots 14..0 up by one and puts the new sample in slot 0, so the
            // oldest sample in slot 15 drops out. The window therefore always covers the last 16
            // pings.
            FrontEndPingTime = param_FrontEndPingTime;
            this.frontendPingTime15 = this.frontendPingTime14;
            this.frontendPingTime14 = this.frontendPingTime13;
            this.frontendPingTime13 = this.frontendPingTime12;
            this.frontendPingTime12 = this.frontendPingTime11;
            this.frontendPingTime11 = this.frontendPingTime10;
            this.frontendPingTime10 = this.frontendPingTime9;
            this.frontendPingTime9 = this.frontendPingTime8;
            this.frontendPingTime8 = this.frontendPingTime7;
            this.frontendPingTime7 = this.frontendPingTime6;
            this.frontendPingTime6 = this.frontendPingTime5;
            this.frontendPingTime5 = this.frontendPingTime4;
            this.frontendPingTime4 = this.frontendPingTime3;
            this.frontendPingTime3 = this.frontendPingTime2;
            this.frontendPingTime2 = this.frontendPingTime1;
            this.frontendPingTime1 = this.frontendPingTime0;
            this.frontendPingTime0 = FrontEndPingTime;

            // The sum is recomputed from all 16 slots each time, not updated incrementally, so it
            // cannot drift away from the window's contents.
            this.frontendPingTimeACCUMULATOR = this.frontendPingTime0 +
                                               this.frontendPingTime1 +
                                               this.frontendPingTime2 +
                                               this.frontendPingTime3 +
                                               this.frontendPingTime4 +
                                               this.frontendPingTime5 +
                                               this.frontendPingTime6 +
                                               this.frontendPingTime7 +
                                               this.frontendPingTime8 +
                                               this.frontendPingTime9 +
                                               this.frontendPingTime10 +
                                               this.frontendPingTime11 +
                                               this.frontendPingTime12 +
                                               this.frontendPingTime13 +
                                               this.frontendPingTime14 +
                                               this.frontendPingTime15;

            // Trace: samples of 10 ms in 4 slots and 0 in the other 12 give 40 / 16 = 2.5.
            FrontEndPingTimeMean = (double)this.frontendPingTimeACCUMULATOR / 16.0;

            if (FrontEndPingTime > FrontEndPingTimeMax)
            {
                // The maximum is only raised, never lowered, until Clear_PingTimeStats resets it.
                FrontEndPingTimeMax = (int)FrontEndPingTime;
            }

            // Ignore first ping response
            if (isFirstPing == true)
            {
                // The first ping's sample has already been stored and counted above; clearing
                // afterwards removes it from the window, the mean and the maxima.
                Clear_PingTimeStats();
            }
        }

        // Use memory values to calculate the address index of last written memory address
        //
        private uint Calculate_20TPMemory()
        {
            // Counts the set bits among the low 10 bits of Memory14Value and of Memory15Value, so
            // the result is in 0..20.
            uint mask = 0x0001;
            uint idx = 0;

            mask = (uint)0x0001;
            for (int i = 0; i < 10; i++)
            {
                if ((mask & Memory14Value) != 0)
                {
                    idx++;
                }
                mask <<= 1;
            }

            // The mask restarts at bit 0 for the second word, so both words contribute in the same
            // way.
            mask = 0x0001;          
            for (int i = 0; i < 10; i++)
            {
                if ((mask & Memory15Value) != 0)
                {
                    idx++;
                }
                mask <<= 1;
            }

            return idx;
        }

        // StartPipeTimer
        //
        public void PipeServer_Start()
        {
            // Called again on every restart cycle; the handlers are added here and removed in
            // PipeServer_Stop, so each cycle ends with the same set of handlers it started with.
            MainTextInfo = "Start PipeServer listening...";

            pipeServer.ConnectionStatus += new EventHandler<bool>(pipeserver_ConnectionStatus);
            pipeServer.TextInfo += new EventHandler<TextInfoEventArgs>(pipeserver_TextInfo);
            pipeServer.LineReceived += new EventHandler<LineReceivedEventArgs>(pipeserver_LineReceived);
            // Listening runs asynchronously; the connection is reported later through
            // ConnectionStatus, which sets IsPipeServerConnected.
            pipeServer.PipeListenAsync();
        }

        // StopPipeTimer
        //
        public void PipeServer_Stop()
        {
            // Returns early when there is no server, so StopVM and StopPipe can call it without
            // checking.
            if (pipeServer == null) return;

            MainTextInfo = "Teardown PipeServer...";

            // A fresh delegate to the same method on the same instance compares equal to the one
            // added, so these removals undo the additions in PipeServer_Start.
            pipeServer.ConnectionStatus -= new EventHandler<bool>(pipeserver_ConnectionStatus);
            pipeServer.TextInfo -= new EventHandler<TextInfoEventArgs>(pipeserver_TextInfo);
            pipeServer.LineReceived -= new EventHandler<LineReceivedEventArgs>(pipeserver_LineReceived);
            // The flag is cleared before teardown, so the next tick sees a disconnected pipe
            // whether or not the server raises a final event.
            IsPipeServerConnected = false;
            pipeServer.PipeTeardown();
        }

        // Pipe Event: Connect or Disconnect
        //
        private void pipeserver_ConnectionStatus(object sender, bool status)
        {
            // Copies the event's flag into the bound property, raising a notification either way.
            if (status)
            {
                IsPipeServerConnected = true;
            }
            else
            {
                IsPipeServerConnected = false;
            }
        }

        // Pipe Event: Text Info message
        //
        private void pipeserver_TextInfo(object sender, TextInfoEventArgs e)
        {
            // Messages from the pipe server are shown in the same MainTextInfo stream as this
            // class's own messages.
            MainTextInfo = e.Text;
        }

        // Pipe Receive Event
        //
        private void pipeserver_LineReceived(object sender, LineReceivedEventArgs e)
        {
            // Each line is handled on its own pool thread. The pipe reader is not held up while
            // handlers run, and the handlers run alongside the tick thread. One line at a time:
            // the handlers read the shared protocol message, which the next line would overwrite.
            Task task = Task.Run(() =>
            {
                lock (protocol)
                {
                    Pipe_ProcessLine(e.Line);
                }
            });
        }

        // PROCESS PIPE DATA
        //
        // PIPE Protocol Definitions
        //
        // DirectionEnum:
        // 'Q' - Query: FrontEnd->BackEnd
        // 'R' - Response: BackEnd->FrontEnd
        // 'U' - UnsolicitedInfo: BackEnd->FrontEnd
        //
        // CmdCodeEnum:
        //   1,  Ping request & response
        //       USB device change info (backend -> frontend) unsolicited: DirectionEnum.U
        //   3,  GetComPortList request & response
        //   4,  OpenComPort request & response, put device i/o port into ready state
        //   5,  CloseComPort (response)
        //   6,  WriteRDAC (response)
        //   7,  ReadRDAC (response)
        //   8,  StoreRDAC (response)
        //   9,  WriteCtrlReg (response)
        //   10, ReadCtrlReg (response)
        //   11, ReadMemory (response)
        //   12, Console Command (response)
        //   13, Ping Watchdog (response)
        //
        // CheckCode:	
        // The check code is a simple summation, modulo 256, of all of the characters in the line between the "$" and the "*".
        //
        public void Pipe_ProcessLine(string line)
        {
            string strTimeNow = String.Empty;
            // Keeps everything after the first space of the local date-time text; with a
            // date-then-time format that is the time of day.
            string strDateTimeNow = DateTime.Now.ToString();
            if (strDateTimeNow.Length > 0)
            {
                int index = strDateTimeNow.IndexOf(" ") + 1;
                strTimeNow = strDateTimeNow.Substring(index);
            }

            // protocol.Process fills protocol.PipeMessage, which every handler below reads; a
            // parse failure drops the line before any handler runs.
            if (!protocol.Process(line))
            {
                // Protocol decoder parse failure
                //
                MainTextInfo = "[RX: INVALID MESSAGE]";
                return;
            }

            // A line that parses but lacks "$PIPE" is rejected the same way, so only pipe-protocol
            // messages reach the dispatch.
            if (!line.Contains("$PIPE"))
            {
                MainTextInfo = "[RX: INVALID MESSAGE]";
                return;
            }

            // Routing depends only on the command code, not on the direction letter or the
            // sequence number, so a reply is matched to whatever query is waiting.
            switch (protocol.PipeMessage.CmdCode)
            {
                case CmdCodeEnum.Ping:
                    {
                        RecvPipeResponse_Ping(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.UsbDeviceChange:
                    {
                        RecvPipeUnsolicited_UsbDeviceChange(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.GetComPortList:
                    {
                        RecvPipeResponse_GetComPortList(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.OpenComPort:
                    {
                        RecvPipeResponse_OpenComPort(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.CloseComPort:
                    {
                        RecvPipeResponse_CloseComPort(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.WriteRDAC:
                    {
                        RecvPipeResponse_WriteRDAC(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.ReadRDAC:
                    {
                        RecvPipeResponse_ReadRDAC(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.StoreRDAC:
                    {
                        RecvPipeResponse_StoreRDAC(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.WriteCtrlReg:
                    {
                        RecvPipeResponse_WriteCtrlReg(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.ReadCtrlReg:
                    {
                        RecvPipeResponse_ReadCtrlReg(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.ReadMemory:
                    {
                        RecvPipeResponse_ReadMemory(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.ConsoleCommand:
                    {
                        RecvPipeResponse_ConsoleCommand(strTimeNow, line);
                        break;
                    }
                case CmdCodeEnum.PingWatchdog:
                    {
                        RecvPipeResponse_PingWatchdog(strTimeNow, line);
                        break;
                    }
                default:
                    {
                        MainTextInfo = "[RX: Unknown $PIPE message]";
                        break;
                    }
            }
        }

        // Process a Ping response from BackEnd
        //
        private void RecvPipeResponse_Ping(string strTimeNow, string line)
        {
            // Trace: payload [0x2C, 0x01] gives 1*256 + 44 = 300. Any other length leaves 0. The
            // event is set in every case, so even a malformed ping reply counts as an answer.
            byte[] pingArray = protocol.PipeMessage.Payload;
            int backEndPingTime = 0;
            if (pingArray != null && pingArray.Length == 2)
            {
                backEndPingTime = (((int)pingArray[1]) * 256) + ((int)pingArray[0]);
            }

            // Update publicly displayed BackEnd Ping Time
            //
            BackEndPingTime = backEndPingTime;

            // Update publicly displayed BackEnd Ping Time Max
            //
            if (BackEndPingTime > BackEndPingTimeMax)
            {
                BackEndPingTimeMax = BackEndPingTime;
            }
            pipeCommandEvent.Set();
        }

        // Process a GetComPortList response from BackEnd
        //
        private void RecvPipeResponse_GetComPortList(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            // GetComPortList replies never set pipeCommandEvent; these queries are sent without
            // waiting, and the new list simply replaces the bound one.
            byte[] requestArray = protocol.PipeMessage.Payload;

            // Convert binary-to-string to update the list
            //
            List<string> sl = new List<string>();
            string comListString = string.Empty;
            if ( requestArray != null )
            {
                // Trace: ASCII payload "A (COM3),B (COM4)" splits at the comma into two entries. A
                // payload with no comma gives a single entry.
                comListString = System.Text.Encoding.ASCII.GetString(requestArray);
                char[] charSeparators = new char[] { ',' };
                string[] tokens = comListString.Split(charSeparators);
                foreach (string s in tokens)
                {
                    sl.Add(s);
                }
            }
            else
            {
                sl.Add("None");
            }

            // A "BUSY" first token leaves ComPortList as it was; otherwise the reply replaces the
            // whole list.
            if (sl[0] == "BUSY")
            {
                // BackEnd busy: keep the current list
            }
            else
            {
                // Drive the view with the refreshed COM list
                //
                ComPortList = sl;
            }

            MainTextInfo = "[RX: PIPE 'R' GetComPortList: " + comListString + "]";
        }

        // Process a OpenComPort response from BackEnd
        //
        private void RecvPipeResponse_OpenComPort(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            // OpenComPort replies do not set pipeCommandEvent; the result reaches tmr_Tick only
            // through IsComPortOpen.
            byte[] openComArray = protocol.PipeMessage.Payload;
            
            int comPortState = 0;
            
            if (openComArray != null)
            {
                // Only the first payload byte is read as the port state; a null payload leaves
                // state 0, which is handled as a failure below.
                comPortState = openComArray[0];
            }

            // Success and OpenAlready are only the cases in which ComPort becomes open
            //
            if(comPortState == 1 || comPortState == 2)
            {
                // States 1 and 2 both open the port; every other value takes the failure path.
                IsComPortOpen = true;
            }
            else
            {
                MainTextInfo = "OpenComPort failure!****";
                // OpenComPort Failure: Re-initialize comport list and ports if timeout or not found
                //
                List<string> sl = new List<string>();
                string blankPortSelect = "None";
                sl.Add(blankPortSelect);
                // On failure the list falls back to the single "None" entry, so a remembered
                // device cannot match until a fresh list arrives.
                ComPortList = sl;

                // Indicate that there is no comport to manage
                //
                IsComPortOpen = false;
            }

            MainTextInfo = "[RX: PIPE 'R' OpenComPort: comPortState=" + comPortState + "]";
        }

        // Process a CloseComPort response from BackEnd
        //
        private void RecvPipeResponse_CloseComPort(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            // The payload state is only displayed; closing does not depend on it.
            byte[] closeComArray = protocol.PipeMessage.Payload;

            int comPortState = 0;

            if (closeComArray != null)
            {
                comPortState = closeComArray[0];
            }

            MainTextInfo = "[RX: PIPE 'R' CloseComPort, comPortState=" + comPortState + "]";

            // This releases CloseComPort_QueryAndResponseWithTimeout. When the close came from
            // CloseComPortAction nothing is waiting, and the next helper's Reset clears the event.
            pipeCommandEvent.Set();
        }

        // Process a PingWatchdog response from BackEnd
        //
        private void RecvPipeResponse_PingWatchdog(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            byte[] pingWatchdogArray = protocol.PipeMessage.Payload;

            int state = 0;

            // Only a one-byte payload is read; any other length leaves state 0 and is treated as
            // "off".
            if (pingWatchdogArray != null && pingWatchdogArray.Length == 1)
            {
                state = pingWatchdogArray[0];
            }


            if (state == 0)
            {
                IsPingWatchdog = false;
                MainTextInfo = "[RX: PIPE 'R' PingWatchdog: 0]";
            }
            else if (state == 1)
            {
                // PingWatchdog_Response records states 1 and error values; a state 0 reply leaves
                // its previous value.
                PingWatchdog_Response = (uint)state;
                IsPingWatchdog = true;
                MainTextInfo = "[RX: PIPE 'R' PingWatchdog: 1]";
            }
            else
            {
                PingWatchdog_Response = (uint)state;
                IsPingWatchdog = false;
                MainTextInfo = "[RX: PIPE 'R' PingWatchdog: ERROR]";
            }

            pipeCommandEvent.Set();
        }

        // Process a WriteRDAC response from BackEnd
        //
        private void RecvPipeResponse_WriteRDAC(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            byte[] writeRdacArray = protocol.PipeMessage.Payload;

            int writeRdacValue = 0;
            bool writeRdacSuccess = false;

            if (writeRdacArray != null && writeRdacArray.Length == 2)
            {
                // LSB transmitted first
                //
                writeRdacValue = (((int)writeRdacArray[1]) * 256) + ((int)writeRdacArray[0]);

                // Test for error
                //
                if (writeRdacValue == 0xFFFF)
                {
                    // 0xFFFF is the reply's error marker; every other 16-bit value counts as
                    // success.
                    writeRdacSuccess = false;
                }
                else
                {
                    writeRdacSuccess = true;
                }
            }

            // Display in user window
            //
            if (writeRdacSuccess)
            {
                UInt32 rawValue = (UInt32)writeRdacValue;
                UInt32 mask = 0x3FF;
                // Only the low 10 bits are displayed, the same range SendPipeQuery_WriteRDAC
                // clamps to. Nothing is stored.
                UInt32 maskValue = rawValue & mask;
                MainTextInfo = "[RX: PIPE 'R' WriteRDAC: OK, value=" + maskValue + "]";
            }
            else
            {
                MainTextInfo = "[RX: PIPE 'R' WriteRDAC: ERROR]";
            }

            // Set on success and on error alike, so a WriteRDAC error still lets the waiting query
            // return true.
            pipeCommandEvent.Set();
        }

        // Process a ReadRDAC response from BackEnd
        //
        private void RecvPipeResponse_ReadRDAC(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            byte[] readRdacArray = protocol.PipeMessage.Payload;

            int readRdacValue = 0;
            bool readRdacSuccess = false;

            if (readRdacArray != null && readRdacArray.Length == 2)
            {
                // LSB transmitted first
                //
                readRdacValue = (((int)readRdacArray[1]) * 256) + ((int)readRdacArray[0]);

                // Test for error
                //
                if (readRdacValue == 0xFFFF)
                {
                    readRdacSuccess = false;
                }
                else
                {
                    readRdacSuccess = true;
                }
            }

            // Display in user window
            //
            if (readRdacSuccess)
            {
                MainTextInfo = "[RX: PIPE 'R' ReadRDAC: OK, value=" + readRdacValue + "]";

                UInt32 rawValue = (UInt32)readRdacValue;
                UInt32 mask = 0x3ff;
                UInt32 maskValue = rawValue & mask;
                // Trace: raw 0x07BC masked with 0x3FF gives 0x3BC (956), the value the Init0 state
                // copies into WiperValue.
                ReadRDAC_Response = maskValue;

            }
            else
            {
                // The error value releases no wait, so the query fails on its timeout and no
                // stale value is taken as the wiper's.
                MainTextInfo = "[RX: PIPE 'R' ReadRDAC: ERROR]";
                return;
            }

            pipeCommandEvent.Set();
        }

        // Process a StoreRDAC response from BackEnd
        //
        private void RecvPipeResponse_StoreRDAC(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            byte[] storeRdacArray = protocol.PipeMessage.Payload;

            int storeRdacValue = 0;
            bool storeRdacSuccess = false;

            if (storeRdacArray != null && storeRdacArray.Length == 2)
            {
                // LSB transmitted first
                //
                storeRdacValue = (((int)storeRdacArray[1]) * 256) + ((int)storeRdacArray[0]);

                // Test for error
                //
                if (storeRdacValue == 0xFFFF)
                {
                    storeRdacSuccess = false;
                }
                else
                {
                    storeRdacSuccess = true;
                }
            }

            // Display in user window
            //
            if (storeRdacSuccess)
            {
                // Stored unmasked, as the full 16-bit reply, and only on success; an error leaves
                // the previous StoreRDAC_Response.
                StoreRDAC_Response = (uint)storeRdacValue;
                MainTextInfo = "[RX: PIPE 'R' StoreRDAC: OK, value=" + StoreRDAC_Response + "]";
            }
            else
            {
                MainTextInfo = "[RX: PIPE 'R' StoreRDAC: ERROR]";
            }

            // The event is set on error as well, so the store query reports success and the
            // control-register read that follows shows the outcome.
            pipeCommandEvent.Set();
        }

        // Process a WriteCtrlReg response from BackEnd
        //
        private void RecvPipeResponse_WriteCtrlReg(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            byte[] writeCtrlRegArray = protocol.PipeMessage.Payload;

            int writeCtrlRegValue = 0;
            bool writeCtrlRegSuccess = false;

            if (writeCtrlRegArray != null && writeCtrlRegArray.Length == 2)
            {
                // LSB transmitted first
                //
                writeCtrlRegValue = (((int)writeCtrlRegArray[1]) * 256) + ((int)writeCtrlRegArray[0]);

                // Test for error
                //
                if (writeCtrlRegValue == 0xFFFF)
                {
                    writeCtrlRegSuccess = false;
                }
                else
                {
                    writeCtrlRegSuccess = true;
                }
            }

            // Display in user window
            //
            if (writeCtrlRegSuccess)
            {
                IsCtrlRegInitialized = true;
                MainTextInfo = "[RX: PIPE 'R' WriteCtrlReg: OK, value=" + writeCtrlRegValue + "]";

                uint rawValue = (UInt32)writeCtrlRegValue;
                uint mask = 0x0F;
                uint maskValue = rawValue & mask;
                // The stored value is the full reply, so WriteCtrlReg_Response can carry bits
                // above the 4 low ones.
                WriteCtrlReg_Response = (uint)writeCtrlRegValue;

            }
            else
            {
                MainTextInfo = "[RX: PIPE 'R' WriteCtrlReg: ERROR]";
            }

            pipeCommandEvent.Set();
        }

        // Process a ReadCtrlReg response from BackEnd
        //
        private void RecvPipeResponse_ReadCtrlReg(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;
            MainTextInfo = "[RX: PIPE 'R' ReadCtrlReg]";

            byte[] readCtrlRegArray = protocol.PipeMessage.Payload;

            int readCtrlRegValue = 0;
            bool readCtrlRegSuccess = false;

            if (readCtrlRegArray != null && readCtrlRegArray.Length == 2)
            {
                // LSB transmitted first
                //
                readCtrlRegValue = (((int)readCtrlRegArray[1]) * 256) + ((int)readCtrlRegArray[0]);


                // Test for error
                //
                if (readCtrlRegValue == 0xFFFF)
                {
                    readCtrlRegSuccess = false;
                }
                else
                {
                    readCtrlRegSuccess = true;
                }
            }

            // Display in user window
            //
            if (readCtrlRegSuccess)
            {
                uint rawValue = (UInt32)readCtrlRegValue;
                uint mask = 0x0F;
                uint maskValue = rawValue & mask;
                // Trace: raw 0x000B masked with 0x0F gives 0xB, meaning CR0, CR1 and CR3 set.
                ReadCtrlReg_Response = maskValue;
            }
            else
            {
                // On error ReadCtrlReg_Response keeps its previous value and the event is still
                // set, so the waiting query returns true.
                MainTextInfo = "ReadCtrlReg Error";
            }

            pipeCommandEvent.Set();
        }

        // Process a ReadMemory response from BackEnd
        //
        private void RecvPipeResponse_ReadMemory(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            byte[] readMemoryArray = protocol.PipeMessage.Payload;

            int readMemoryValue = 0;
            bool readMemorySuccess = false;

            if (readMemoryArray != null && readMemoryArray.Length == 2)
            {
                // LSB transmitted first
                //
                readMemoryValue = (((int)readMemoryArray[1]) * 256) + ((int)readMemoryArray[0]);


                // Test for error
                //
                if (readMemoryValue == 0xFFFF)
                {
                    readMemorySuccess = false;
                }
                else
                {
                    readMemorySuccess = true;
                }
            }

            // Display in user window
            //
            if (readMemorySuccess)
            {
                UInt32 rawValue = (UInt32)readMemoryValue;
                UInt32 mask = 0x3FF;
                UInt32 maskValue = rawValue & mask;
                // Masked to 10 bits; on an error reply the previous ReadMemory_Response stays, and
                // the event below is set either way.
                ReadMemory_Response = maskValue;
                MainTextInfo = "[RX: PIPE 'R' ReadMemory: OK, value=" + ReadMemory_Response + "]";
            }
            else
            {
                MainTextInfo = "[RX: PIPE 'R' ReadMemory: ERROR]";
            }

            pipeCommandEvent.Set();
        }

        // Process a ConsoleCommand response from BackEnd
        //
        private void RecvPipeResponse_ConsoleCommand(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;
            MainTextInfo = "[RX: PIPE 'R' ConsoleCommand]";

            byte[] readConsoleArray = protocol.PipeMessage.Payload;

            // Convert binary-to-string
            //
            string consoleCommandString = string.Empty;
            if (readConsoleArray != null)
            {
                // Bytes are decoded as ASCII; a null payload yields the empty string, which still
                // releases the wait.
                consoleCommandString = System.Text.Encoding.ASCII.GetString(readConsoleArray);
            }

            // The reply is stored before the event is set, so the waiting query always reads the
            // text that belongs to this reply.
            ConsoleCommand_Response = consoleCommandString;

            pipeCommandEvent.Set();
        }

        // Process an USB Device Change unsolicited message from BackEnd
        //
        private void RecvPipeUnsolicited_UsbDeviceChange(string strTimeNow, string line)
        {
            // Overwrite the MainTextInfo
            //
            MainTextInfo = "RX @" + strTimeNow + " << " + line;

            byte[] usbDeviceChangeArray = protocol.PipeMessage.Payload;

            string usbDeviceChangeString = string.Empty;
            if (usbDeviceChangeArray != null)
            {
                // Unsolicited status message of success or fail
                //
            }

            // A device plug or unplug notice triggers a fresh GetComPortList query, so the list
            // follows USB changes without waiting for the timed refresh.
            MainTextInfo = "[RX: PIPE 'U' UsbDeviceChange]";

            // UPDATE THE COM PORT LIST
            //
            SendPipeQuery_GetComPortList();
        }

        // Display_CtrlReg
        //
        private void Display_CtrlReg(uint ctrlReg)
        {
            // CR0..CR3 are bits 0..3 of the register. Trace: 0xB gives CR0=1, CR1=1, CR2=0, CR3=1.
            byte CR0 = 1;
            byte CR1 = 2;
            byte CR2 = 4;
            byte CR3 = 8;

            byte cr0Result = (byte)(CR0 & ctrlReg);
            string cr0string = String.Empty;
            if (cr0Result == 0)
            {
                cr0string = "CR0 = 0, 20-TP program disabled (default)";
            }
            else
            {
                cr0string = "CR0 = 1, enable device for 20-TP program";
            }

            byte cr1Result = (byte)(CR1 & ctrlReg);
            // Each masked bit is shifted down to 0 or 1 before it is tested; testing the unshifted
            // masked value against zero would give the same result.
            cr1Result >>= 1;
            string cr1string = String.Empty;
            if (cr1Result == 0)
            {
                cr1string = "CR1 = 0, wiper position frozen to value in memory (default)";
            }
            else
            {
                cr1string = "CR1 = 1, allow update of wiper position through digital Interface";
            }

            byte cr2Result = (byte)(CR2 & ctrlReg);
            cr2Result >>= 2;
            string cr2string = String.Empty;
            if (cr2Result == 0)
            {
                cr2string = "CR2 = 0, (Calibration) resistor performance mode enabled (default)";
            }
            else
            {
                cr2string = "CR2 = 1, (Calibration) normal mode enabled";
            }

            byte cr3Result = (byte)(CR3 & ctrlReg);
            cr3Result >>= 3;
            string cr3string = String.Empty;
            if (cr3Result == 0)
            {
                cr3string = "CR3 = 0, fuse program command unsuccessful (default)";
                // The popup text depends only on CR3, so any caller of Display_CtrlReg replaces
                // UserTextInfo with a store-result message.
                UserTextInfo = "New default wiper value write unsuccessful";
            }
            else
            {
                cr3string = "CR3 = 1, fuse program command successful";
                UserTextInfo = "New default wiper value write successful";
            }

            // The header and the four bit lines go out as five separate notifications.
            MainTextInfo = "ControlRegister: 0x" + ctrlReg.ToString("X4");
            MainTextInfo = "  " + cr0string;
            MainTextInfo = "  " + cr1string;
            MainTextInfo = "  " + cr2string;
            MainTextInfo = "  " + cr3string;
        }

        // FrontEnd Pipe Send Queries to Backend
        //
        private void SendPipeQuery_Ping(int pingSequence)
        {
            // Every query uses the frame "$PIPE,Q,<seq>,<code>,<payload>*<check>\r\n"; the payload
            // field is empty for queries that carry no data.
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.Ping).ToString();

            // The ping payload is the tick's SequenceZero as two hex digits; for example 3 becomes
            // "03".
            string strPingSequence = pingSequence.ToString("X2");

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + strPingSequence + "*";
            // The checksum comes from ProtocolProcessor.GenerateChecksum on the text up to and
            // including "*", and is appended as uppercase hex with at least two digits.
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            // When the pipe is down the query is dropped without an error; the caller's wait then
            // times out.
            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage, false);
            }
        }

        // OpenComPort
        //
        private void SendPipeQuery_OpenComPort(string comPort)
        {
            // Sent without waiting for a reply; the OpenComPort handler sets IsComPortOpen when
            // the answer comes.
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.OpenComPort).ToString();

            byte[] portNumberArray = new byte[1];
            
            string comPortNumberString = String.Empty;
            int comPortNumber = 0;

            try
            {
                // comPortNumberString has the "COMx" string
                //
                comPortNumberString = comPort.Substring(3);
                // Trace: "COM7" gives Substring(3) "7", which parses to 7. A string shorter than
                // three characters or with a non-numeric tail lands in the catch and sends
                // nothing.
                comPortNumber = int.Parse(comPortNumberString);
            }
            catch
            {
                // Convert Failed
                //
                MainTextInfo = "ERROR: Bad COM Port number format";
                return;
            }

            // The port number travels as a single byte, hex-encoded by HexHelper.BytesToHexString.
            portNumberArray[0] = (byte)comPortNumber;

            // Convert binary-to-string
            //
            string openComString = HexHelper.BytesToHexString(portNumberArray);
            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + openComString + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // CloseComPort
        //
        private void SendPipeQuery_CloseComPort()
        {
            // An empty payload still gets its comma and "*", so the frame keeps the same field
            // count as the others.
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.CloseComPort).ToString();
            string strPayload = string.Empty;

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + strPayload + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // GetComPortList
        //
        private void SendPipeQuery_GetComPortList()
        {
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.GetComPortList).ToString();

            string strPayload = string.Empty;

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + strPayload + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            // This sender alone also checks pipeServer for null before sending; otherwise the
            // pattern is the same as the other senders.
            if ((pipeServer != null) && (pipeServer.IsConnected))
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // PingWatchdog
        //
        private void SendPipeQuery_PingWatchdog(byte state)
        {
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.PingWatchdog).ToString();

            byte[] stateArray = new byte[1];
            // One byte: 1 engages the watchdog and 0 cancels it, as the two watchdog commands
            // send.
            stateArray[0] = (byte)state;
            string stateString = HexHelper.BytesToHexString(stateArray);

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + stateString + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // WriteRDAC
        //
        private void SendPipeQuery_WriteRDAC(int rdacValue)
        {
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.WriteRDAC).ToString();

            byte[] rdacValueArray = new byte[2];

            // CLAMP to 10 bits
            //
            if(rdacValue > 1023) rdacValue = 1023;

            // Format the 16-bit rdacValue as two bytes, LSB transmitted first
            //
            byte lsb = (byte)(rdacValue & 0xFF);
            // Trace: 700 = 0x2BC gives lsb 0xBC and msb 0x02, sent in that order and matching the
            // LSB-first decoding of replies.
            byte msb = (byte)((rdacValue >> 8) & 0xFF);
            rdacValueArray[0] = lsb;
            rdacValueArray[1] = msb;

            // Convert binary-to-string
            //
            string rdacValueString = HexHelper.BytesToHexString(rdacValueArray);
            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + rdacValueString + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // ReadRDAC
        //
        private void SendPipeQuery_ReadRDAC()
        {
            // No payload; the reply is handled by RecvPipeResponse_ReadRDAC, which sets the event
            // only for a valid value.
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.ReadRDAC).ToString();

            string strPayload = string.Empty;

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + strPayload + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // StoreRDAC
        //
        private void SendPipeQuery_StoreRDAC()
        {
            // No payload; the store has no argument, and the reply handler records its 16-bit
            // result.
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.StoreRDAC).ToString();

            string strPayload = string.Empty;

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + strPayload + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // WriteCtrlReg
        //
        private void SendPipeQuery_WriteCtrlReg(byte ctrlReg)
        {
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.WriteCtrlReg).ToString();
            // The register byte is sent as given, without masking to the 4 bits that
            // Display_CtrlReg decodes.
            byte[] ctrlRegWriteArray = new byte[1];
            ctrlRegWriteArray[0] = ctrlReg;
            string ctrlRegWriteString = HexHelper.BytesToHexString(ctrlRegWriteArray);

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + ctrlRegWriteString + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // ReadCtrlReg
        //
        private void SendPipeQuery_ReadCtrlReg()
        {
            // No payload; the reply is masked to 4 bits by RecvPipeResponse_ReadCtrlReg.
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.ReadCtrlReg).ToString();

            string strPayload = string.Empty;

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + strPayload + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // ReadMemory
        //
        private void SendPipeQuery_ReadMemory(byte addrOffset)
        {
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.ReadMemory).ToString();

            byte[] addrMemArray = new byte[1];
            // The address goes out as one hex-encoded byte.
            addrMemArray[0] = addrOffset;
            string addrMemString = HexHelper.BytesToHexString(addrMemArray);

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + addrMemString + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }

        // ConsoleCommand
        //
        private void SendPipeQuery_ConsoleCommand(string consoleCommandLine)
        {
            string strQ = "$PIPE,Q";
            string strSeqNumber = SeqNumberValue.ToString();
            string strCommandCode = ((int)CmdCodeEnum.ConsoleCommand).ToString();

            // Encoding.ASCII turns any character outside ASCII into '?'. For example "name"
            // becomes four bytes, then eight hex characters.
            byte[] consoleCommandArray = System.Text.Encoding.ASCII.GetBytes(consoleCommandLine);
            string consoleCommandString = HexHelper.BytesToHexString(consoleCommandArray);

            string strBaseMessage = strQ + "," + strSeqNumber + "," + strCommandCode + ",";
            strBaseMessage = strBaseMessage + consoleCommandString + "*";
            int checksum = ProtocolProcessor.GenerateChecksum(strBaseMessage);
            string strChecksum = checksum.ToString("X2");
            string strMessage = strBaseMessage + strChecksum + "\r\n";

            if (pipeServer.IsConnected)
            {
                // Send to back end
                //
                pipeServer.PipeWriteAsync(strMessage);
            }
        }
        #endregion

        #region COMMAND HANDLERS

        // Command #0: Change Title
        //
        public RelayCommand ChangeTitleCommand
        {
            get
            {
                if (changeTitleCommand == null)
                {
                    // Created once and reused; the lambda calls the action every time it runs.
                    changeTitleCommand = new RelayCommand(() => ChangeTitleAction());
                }

                return changeTitleCommand;
            }
        }

        // Action for Change Title command
        //
        private void ChangeTitleAction()
        {
            // Sets the fixed title "DEMO"; StartVM sets TITLE_TEXT again on each start.
            Title = "DEMO";
        }

        // Command #1: Start Watchdog
        //
        public RelayCommand StartPingWatchdogCommand
        {
            get
            {
                if (startPingWatchdogCommand == null)
                {
                    startPingWatchdogCommand = new RelayCommand(() => StartPingWatchdogAction());
                }

                return startPingWatchdogCommand;
            }
        }

        // Action for Start Watchdog command
        //
        private void StartPingWatchdogAction()
        {
            // Sends straight from the UI thread without waiting or taking the monitor; the reply
            // still sets the shared pipeCommandEvent.
            SendPipeQuery_PingWatchdog(1);
        }

        // Command #2: Stop Watchdog
        //
        public RelayCommand StopPingWatchdogCommand
        {
            get
            {
                if (stopPingWatchdogCommand == null)
                {
                    stopPingWatchdogCommand = new RelayCommand(() => StopPingWatchdogAction());
                }

                return stopPingWatchdogCommand;
            }
        }

        // Action for Stop Watchdog command
        //
        private void StopPingWatchdogAction()
        {
            // Same as the start action but with state 0.
            SendPipeQuery_PingWatchdog(0);
        }

        // Command #3: GetComPortList
        //
        public RelayCommand GetComPortListCommand
        {
            get
            {
                if (getComPortListCommand == null)
                {
                    getComPortListCommand = new RelayCommand(() => GetComPortListAction());
                }

                return getComPortListCommand;
            }
        }

        // Action for GetComPortList command
        //
        private void GetComPortListAction()
        {
            // Fire-and-forget; the reply replaces ComPortList unless it starts with "BUSY".
            SendPipeQuery_GetComPortList();
        }

        // OpenComPort (command #4)
        //
        public RelayCommand<string> OpenComPortCommand
        {
            get
            {
                if (openComPortCommand == null)
                {
                    // The command parameter is the port text such as "COM5", passed straight to
                    // SendPipeQuery_OpenComPort.
                    openComPortCommand = new RelayCommand<string>((comPort) => OpenComPortAction(comPort));
                }

                return openComPortCommand;
            }
        }

        // Action for Send-Query-OpenComPort command
        //
        private void OpenComPortAction(string comPort)
        {
            // This is the same query SerialClosed sends for a remembered device; either way the
            // reply decides IsComPortOpen.
            SendPipeQuery_OpenComPort(comPort);
        }

        // CloseComPort (command #5)
        //
        public RelayCommand CloseComPortCommand
        {
            get
            {
                if (closeComPortCommand == null)
                {
                    closeComPortCommand = new RelayCommand(() => CloseComPortAction());
                }

                return closeComPortCommand;
            }
        }

        // Action for Send-Query-CloseComPort command
        //
        private void CloseComPortAction()
        {
            // Clearing the remembered device here keeps SerialClosed from reopening it; setting
            // IsComPortOpen false makes the next tick leave SerialOpen.
            IsRDACInitialized = false;
            IsCtrlRegInitialized = false;

            CurrentConnectionDeviceComPort = string.Empty;
            CurrentConnectionDeviceName = string.Empty;

            // Cancelling the PingWatchdog on shutdown of the COM port
            // caused problems with an unrelated operation.
            // SO JUST SHUT DOWN THE PORT WITHOUT CANCELLING THE WATCHDOG.
            //
            IsComPortOpen = false;

            // Then close the port
            //
            SendPipeQuery_CloseComPort();
        }

        // Start Process (command #7)
        //
        public RelayCommand StartProcessCommand
        {
            get
            {
                if (startProcessCommand == null)
                {
                    // Also run by the CreateBackEnd state; the view can start a back end by hand
                    // through the same action.
                    startProcessCommand = new RelayCommand(() => StartProcessAction());
                }

                return startProcessCommand;
            }
        }

        // Action for Start Process command
        //
        private void StartProcessAction()
        {
            // The launch runs on a pool thread, so neither the tick nor the UI thread waits for
            // it.
            Task task = Task.Run(() =>
            {
                MainTextInfo = "Start BackEnd process...";
                // With an empty path nothing starts, and PipeWaitForConnection eventually gives up
                // and restarts the cycle.
                if (BackEndExePath != String.Empty)
                {
                    try
                    {
                        Process p = StartProcess(BackEndExePath);
                        // StartProcess returns null on failure, so backendProcess may be null
                        // afterwards, and KillProcess then skips it.
                        backendProcess = p;
                    }
                    catch (Exception e)
                    {
                        // ****DEBUG
                        //
                        string e0 = e.Message;
                    }
                }
            });
        }

        // Kill Process (command #8)
        //
        public RelayCommand KillProcessCommand
        {
            get
            {
                if (killProcessCommand == null)
                {
                    killProcessCommand = new RelayCommand(() => KillProcessAction());
                }

                return killProcessCommand;
            }
        }

        // Action for Kill Process command
        //
        private void KillProcessAction()
        {
            MainTextInfo = "Kill BackEnd process...";
            // After the kill the port is considered closed and the list falls back to "None",
            // whether or not the process was running.
            KillProcess();
            IsComPortOpen = false;
            IsCtrlRegInitialized = false;
            IsRDACInitialized = false;
            InitializeComPortList();
        }


        // ReadRdac (command #9)
        //
        public RelayCommand ReadRDACCommand
        {
            get
            {
                if (readRDACCommand == null)
                {
                    readRDACCommand = new RelayCommand(() => ReadRDACAction());
                }

                return readRDACCommand;
            }
        }

        // Action for ReadRdac command
        //
        private void ReadRDACAction()
        {
            // Fire-and-forget; the reply updates ReadRDAC_Response and sets the shared event.
            SendPipeQuery_ReadRDAC();
        }

        // ReadCtrlReg (command #10)
        //
        public RelayCommand ReadCtrlRegCommand
        {
            get
            {
                if (readCtrlRegCommand == null)
                {
                    readCtrlRegCommand = new RelayCommand(() => ReadCtrlRegAction());
                }

                return readCtrlRegCommand;
            }
        }

        // Action for ReadCtrlReg command
        //
        private void ReadCtrlRegAction()
        {
            // Runs on a pool thread so that the UI does not block for up to PIPE_COMMAND_TIMEOUT.
            Task task = Task.Run(() =>
            {
                // Taking the same monitor as tmr_Tick makes this query wait for any tick in
                // progress, so the two never wait on pipeCommandEvent at the same time.
                Monitor.Enter(pipeCommandEvent);
                bool b3 = ReadCtrlReg_QueryAndResponseWithTimeout();
                if (b3)
                {
                    MainTextInfo = "ReadCtrlReg returned=" + ReadCtrlReg_Response;
                    Display_CtrlReg(ReadCtrlReg_Response);

                    // Normal operation
                    //
                    commsState = CommsStateEnum.SerialOpen;
                }
                else
                {
                    // The result overwrites commsState whatever state the machine was in:
                    // SerialOpen on success, DestroyBackEnd on timeout.
                    commsState = CommsStateEnum.DestroyBackEnd;
                }
                Monitor.Exit(pipeCommandEvent);

            });
        }

        // WriteCtrlReg (command #11)
        //
        public RelayCommand<byte> WriteCtrlRegCommand
        {
            get
            {
                if (writeCtrlRegCommand == null)
                {
                    writeCtrlRegCommand = new RelayCommand<byte>((ctrlReg) => WriteCtrlRegAction(ctrlReg));
                }

                return writeCtrlRegCommand;
            }
        }

        // Action for WriteCtrlReg command
        //
        private void WriteCtrlRegAction(byte ctrlReg)
        {
            // Fire-and-forget; the reply handler stores the result and sets IsCtrlRegInitialized
            // on success.
            SendPipeQuery_WriteCtrlReg(ctrlReg);
        }

        // ReadMem0 (command #12)
        //
        public RelayCommand ReadMem0Command
        {
            get
            {
                if (readMem0Command == null)
                {
                    readMem0Command = new RelayCommand(() => ReadMem0Action());
                }

                return readMem0Command;
            }
        }

        // Action for ReadMem0 command
        //
        private void ReadMem0Action()
        {
            // Each of these read actions only sends; the value arrives later in
            // ReadMemory_Response.
            SendPipeQuery_ReadMemory(0);
        }

        // ReadMem14 (command #13)
        //
        public RelayCommand ReadMem14Command
        {
            get
            {
                if (readMem14Command == null)
                {
                    readMem14Command = new RelayCommand(() => ReadMem14Action());
                }

                return readMem14Command;
            }
        }

        // Action for ReadMem14 command
        //
        private void ReadMem14Action()
        {
            // Address 20 is the one the state machine stores as Memory14Value.
            SendPipeQuery_ReadMemory(20);
        }

        // ReadMem15 (command #14)
        //
        public RelayCommand ReadMem15Command
        {
            get
            {
                if (readMem15Command == null)
                {
                    readMem15Command = new RelayCommand(() => ReadMem15Action());
                }

                return readMem15Command;
            }
        }

        // Action for ReadMem15 command
        //
        private void ReadMem15Action()
        {
            // Address 21 is the one the state machine stores as Memory15Value.
            SendPipeQuery_ReadMemory(21);
        }
        #endregion

        #region PROCESS_CONTROL

        // StartProcess
        //
        private Process StartProcess(string processFileName)
        {
            // Create p outside try so it's in scope at return.
            Process p = new Process();
            try
            {
                // The front end's GUID is the first argument, so the back end receives the same
                // text the pipe server uses as its name.
                string strGuid = frontEndGuid.ToString();
                // "42" is passed unchanged as the second argument.
                string strBaud = "42";
                p.StartInfo.Arguments = strGuid + " " + strBaud;
                p.StartInfo.FileName = processFileName;
                // Start throws if the file cannot be started; the catch returns null, so callers
                // get either a started process or null.
                p.Start();
            }
            catch (Exception exc)
            {
                // Debug code
                //
                string test = exc.Message; // view exc in debugger
                return null;
            }
            return p;
        }

        // KillProcess
        //
        private void KillProcess()
        {
            try
            {
                // With no tracked process the kill is a no-op, so repeated teardowns are harmless.
                if (backendProcess != null)
                {
                    // If not exited, then kill it
                    //
                    if (!backendProcess.HasExited)
                    {
                        // Only a process that is still running is killed; one that has already
                        // exited is just forgotten.
                        backendProcess.Kill();
                    }

                    MainTextInfo = "****BackEnd process has exited.";
                    // Dropping the reference makes a second call skip this block.
                    backendProcess = null;
                }
            }
            catch
            {
                // Any failure while checking or killing is reported, and backendProcess keeps its
                // old reference.
                MainTextInfo = "****Kill BackEnd exception!";
            }
        }

        #endregion
    }
}
