/*
 * Runs a Windows Forms developer window over a MainViewModel. Buttons, the COM port combo box, the
 * trackbar and the wiper text box set view model properties or execute its commands. The view
 * model's PropertyChanged events come back through vm_PropertyChanged, which hands each known
 * property to its own UpdateForm_ method. Form_Load sets the back-end executable path, subscribes
 * to PropertyChanged and only then calls StartVM. Form_FormClosing asks for the serial port to
 * close, waits briefly, unsubscribes and calls StopVM. The settings dialog is kept in a field
 * while it is shown, so a reported loss of the COM connection can close it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using UsbPotLib;
using System.Threading;

namespace UsbPot
{
    /// <summary>
    /// The developer window (UsbPot.exe /dev). It shows view model state and forwards user actions
    /// to the view model. The view model raises PropertyChanged from other threads, so every
    /// UpdateForm_ method marshals itself onto the UI thread.
    /// </summary>
    public class DevMainForm : Form
    {
        /// <summary>
        /// Assigned once in the constructor and used by every handler. Form_Load subscribes to its
        /// PropertyChanged, and Form_FormClosing removes that subscription before calling StopVM.
        /// </summary>
        private MainViewModel vm;
        /// <summary>
        /// Holds the settings dialog only while btnSettings_Click is showing it.
        /// UpdateForm_ComConnectionState closes it when the port is reported closed.
        /// btnSettings_Click disposes it afterwards and sets the field back to null.
        /// </summary>
        private SettingsDialog dlg = null;
        /// <summary>
        /// Designer component container, released by Dispose(bool) when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Read-only log. UpdateForm_ConsoleText appends one line per message to it, and
        /// btnClear_Click empties it.
        /// </summary>
        private System.Windows.Forms.TextBox txtConsole;
        private System.Windows.Forms.Button btnStartServer;
        private System.Windows.Forms.Button btnStopServer;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnGetComPortList;
        private System.Windows.Forms.Button btnStartProcess;
        private System.Windows.Forms.Button btnKillProcess;
        private System.Windows.Forms.ComboBox cmbComPort;
        private System.Windows.Forms.Button btnOpenComPort;
        private System.Windows.Forms.Button btnCloseComPort;
        private System.Windows.Forms.Label lblComConnectionState;
        /// <summary>
        /// Wiper position control. InitializeTrackbar gives it the range 0 to 1023, and its
        /// ValueChanged handler writes each new position into vm.WiperValue.
        /// </summary>
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.GroupBox grpDigPotValue;
        private System.Windows.Forms.Label lblPipeServerConnectionState;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpPing;
        private System.Windows.Forms.Label lblFrontEndPingAckTime;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Four indicators driven by PingStateA to PingStateD through UpdateForm_PingA to
        /// UpdateForm_PingD. The designer starts them red, and ResetGui returns them to the default
        /// control colour.
        /// </summary>
        private System.Windows.Forms.Label lblPingD;
        private System.Windows.Forms.Label lblPingC;
        private System.Windows.Forms.Label lblPingB;
        private System.Windows.Forms.Label lblPingA;
        /// <summary>
        /// One-of-four indicator for SequenceZero. UpdateForm_SequenceZero turns the label whose
        /// index equals the value silver and all others the default colour.
        /// </summary>
        private System.Windows.Forms.Label lblSeqZero3;
        private System.Windows.Forms.Label lblSeqZero2;
        private System.Windows.Forms.Label lblSeqZero1;
        private System.Windows.Forms.Label lblSeqZero0;
        private System.Windows.Forms.Label lblBackEndPingAckTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSetMax;
        private System.Windows.Forms.Button btnSetCentre;
        private System.Windows.Forms.Button btnSetMin;
        private System.Windows.Forms.Button btnSettings;
        private System.Windows.Forms.Label lblSeqOne;
        private System.Windows.Forms.Label lblCurrentConnectionMsg;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label lblFrontEndHighestTime;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblBackEndHighestTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblFrontEndMeanTime;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Aqua while vm.IsSettingsBusy is reported true, and the darker control colour once it
        /// clears.
        /// </summary>
        private System.Windows.Forms.Label lblSettingsDialogBusy;
        /// <summary>
        /// Editable wiper value. Only the Enter key commits it, through txtWiperValue_KeyUp, and
        /// UpdateForm_WiperValue overwrites it whenever the view model reports a new WiperValue.
        /// </summary>
        private System.Windows.Forms.TextBox txtWiperValue;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label10;
        /// <summary>
        /// Yellow while the view model reports IsPingWatchdog true, silver when it reports false.
        /// </summary>
        private System.Windows.Forms.Label lblPingWatchdog;
        private System.Windows.Forms.Button btnStopPingWatchdog;
        private System.Windows.Forms.Button btnStartPingWatchdog;
        /// <summary>
        /// Shows the device name reported by the view model. It turns gray while comms are
        /// interrupted and black otherwise.
        /// </summary>
        private System.Windows.Forms.Label lblCurrentConnectionName;

        #region One time InitializeComponent

        // ----------------------------------------------------------------------------------
        public DevMainForm(MainViewModel mainViewModel)   // constructor
        {           
            // Must run first. It creates every control that the lines below and all handlers
            // touch, and it wires Load and FormClosing to Form_Load and Form_FormClosing.
            InitializeComponent();

            // Misc                      
            this.Icon = Properties.Resources.MyNewAppIcon;  // Use app icon resource.
            this.StartPosition = FormStartPosition.CenterScreen;

            // Cleared so the label shows nothing until the view model reports a connected device
            // name.
            lblCurrentConnectionName.Text = "";

            // ----------------------------            
            // Obtain reference to MainViewModel instance.
            vm = mainViewModel;
        }

        #endregion

        #region Event Handling

        // ----------------------------------------------------------------------------------
        private void Form_Load(Object sender, EventArgs e)
        {
            // Initialize Wiper value
            txtWiperValue.Text = trackBar1.Value.ToString();

            // just allow starting
            btnStartServer.Enabled = true;
            // Both server buttons are left enabled, and nothing else in this form changes their
            // Enabled state.
            btnStopServer.Enabled = true;

            // Runs before PropertyChanged is subscribed below. Any ValueChanged it triggers still
            // writes to vm.WiperValue, but no UpdateForm_WiperValue call results from it here.
            InitializeTrackbar();

            // Obtain the UsbPotBackEnd full executable path.
            string currentDirectoryPath = Directory.GetCurrentDirectory();

            // Set MVVM BackEndExePath string, the full path to the UsbPotBackEnd executable
            // located in the current directory.
            vm.BackEndExePath = Path.Combine(currentDirectoryPath, "UsbPotBackEnd.exe");

            // ----------------
            // Register handler for MVVM notify property changed events.
            // (e.g data changed in VM, so read VM instance property data and update UI).
            vm.PropertyChanged += vm_PropertyChanged;

            //--------------
            // Now prepare MVVM viewmodel
            vm.StartVM();
        }

        // ----------------------------------------------------------------------------------
        private void Form_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // The loop checks the state before each sleep, at 0, 100, …, 1900 ms, so it waits at
            // most 20 × 100 ms = 2 s and ends early once the comms task reports SerialClosed. It
            // sleeps on the UI thread. Any UpdateForm_ call that a worker posts with BeginInvoke
            // during the wait only runs after this handler returns.
            int totalMsWaiting = 0;

            // Determine if still connected to serial port   
            if (vm.IsComPortOpen)
            {
                // close connection                
                vm.CloseComPortRequest = true;

                // give time to complete (max 2 secs)
                for (; totalMsWaiting < 2000; Thread.Sleep(100), totalMsWaiting += 100)
                {
                    // test VM state waiting for Comms task to
                    // complete                    
                    if (vm.commsState == CommsStateEnum.SerialClosed)
                        break;
                }
            }

            // reset Form controls if needed
            ResetGui();

            // Unregister MVVM notify property changed events.
            vm.PropertyChanged -= vm_PropertyChanged;
            // The handler is removed before StopVM, so PropertyChanged events raised during StopVM
            // are no longer routed to vm_PropertyChanged.
            vm.StopVM();

            // Allow time for FormClosing logic to completes
            Thread.Sleep(100);
        }

        // -------------------------------------------------------------
        private void ResetGui()
        {
            // reset form here where necessary
            lblPipeServerConnectionState.BackColor = Color.Red;
            // Gray matches the closed state that UpdateForm_ComConnectionState uses. Red above
            // matches the disconnected pipe state in UpdateForm_PipeServerConnectionState.
            lblComConnectionState.BackColor = Color.Gray;

            // reset Ping UI as well
            lblPingA.BackColor = System.Drawing.SystemColors.Control;
            // The default control colour is the same one UpdateForm_PingA to UpdateForm_PingD use
            // for state 0.
            lblPingB.BackColor = System.Drawing.SystemColors.Control;
            lblPingC.BackColor = System.Drawing.SystemColors.Control;
            lblPingD.BackColor = System.Drawing.SystemColors.Control;

            // Refresh repaints at once, so the reset colours are drawn even though the UI thread
            // is about to sleep and the form is closing.
            this.Refresh();
        }

        // ---------------------------------------------------------
        private void InitializeTrackbar()
        {
            trackBar1.Minimum = 0;    // 0 ohm
            trackBar1.Maximum = 1023; // nominal 10K DigPot
            // With the range 0 to 1023, one tick every 64 steps gives 16 intervals (1024 / 64).
            trackBar1.TickFrequency = 64;
            // Page Up/Down and clicks on the track move the wiper by 10. Arrow keys move it by 1.
            trackBar1.LargeChange = 10;
            trackBar1.SmallChange = 1;
            // Setting Value raises ValueChanged only if the position actually changes. In that
            // case 0 is written to vm.WiperValue through trackBar1_ValueChanged.
            trackBar1.Value = 0;
        }

        // ----------------------------------------------------------------------------------
        private void txtWiperValue_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release. All keys except Enter fall through untouched, so typing
            // only edits the text, and nothing reaches the view model until Enter is pressed.
            string wiperStr = string.Empty;
            bool valueOk = false;
            int value = 0;
            // Captured before parsing, so a rejected entry can be replaced by the last value the
            // view model held.
            int prev_wiperValue = vm.WiperValue;

            if (e.KeyCode == Keys.Return)
            {

                // Obtain numeric equivalent of the textbox field.
                wiperStr = txtWiperValue.Text;
                // int.Parse throws for empty text, non-digits or numbers outside the int range.
                // The catch turns each of these into a rejected entry rather than a clamp. For
                // example, '99999999999' restores the previous value instead of becoming 1023.
                try
                {
                    value = int.Parse(wiperStr);
                    valueOk = true;
                }
                catch
                {
                    value = 0;
                    valueOk = false;
                }

                // Numbers that parse but lie out of range are clamped rather than rejected. '2000'
                // becomes 1023, '-5' becomes 0, and the clamped value is written back into the box
                // below.
                if (valueOk)
                {
                    // check range
                    if (value > 1023)
                    {
                        value = 1023;
                    }

                    if (value < 0)
                    {
                        value = 0;
                    }

                    // Now set the wiper value.                    
                    vm.WiperValue = value;

                    // Set text value (in case we normalized the value to max or min values)
                    txtWiperValue.Text = value.ToString();
                }
                else
                {
                    // Puts back the view model's value from before the edit. For example, typing
                    // 'abc' over 300 shows 300 again.
                    txtWiperValue.Text = prev_wiperValue.ToString();
                }

                // Remove the focus from the TextBox control. This will allow the user to
                // always know that the <Enter> key has been detected and processed.
                this.ActiveControl = null;
            }
        }

        // ----------------------------------------------------------------------------------
        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // Simply update the MVVM wiper value and let the 
            // vm_NotifyPropertyChanged() event update the 
            // UI WiperValue text.
            vm.WiperValue = trackBar1.Value;
        }

        // ----------------------------------------------------------------------------------
        private void cmbComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Format is 'Nice Name (COM#)'
            string optionText = Convert.ToString(cmbComPort.SelectedItem);
            // Split with no arguments splits on white space, so 'Pot1 (COM3)' gives 'Pot1' and
            // '(COM3)', and a name containing spaces keeps only its first word. A null selection
            // becomes an empty string through Convert.ToString, and that still splits into one
            // element, so index 0 exists.
            string[] splitText = optionText.Split();

            // Use Nice Name
            string selectedDeviceName = splitText[0];
            // For the 'None' entry the device name stored is also 'None'.
            vm.SelectedDeviceName = selectedDeviceName;

            // e.g 'Pot1 (COM3)' becomes 'COM3'
            string selectedDeviceComPort = "";
            // LastIndexOf takes the final occurrence, so a name that itself contains 'COM', such
            // as 'COMX (COM4)', still yields 'COM4'.
            int subStrIndex = optionText.LastIndexOf("COM");

            // Null or None both mean None
            if (optionText == "None" || subStrIndex < 0)
            {
                // Also reached for an empty selection or any text with no 'COM' in it, so the view
                // model never receives an empty port name from here.
                selectedDeviceComPort = "None";
            }
            else
            {
                // look for COM
                string comString = optionText.Substring(subStrIndex);
                // The COM part runs from the last "COM" to the end, with ')' removed. For
                // example, 'Pot1 (COM12)' becomes 'COM12)' and then 'COM12'.
                selectedDeviceComPort = comString.Replace(")", string.Empty);
            }

            // Set VM COM port.
            vm.SelectedDeviceComPort = selectedDeviceComPort;
        }

        // ----------------------------------------------------------------------------------
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clear UI contents
            txtConsole.Clear();

            // VM should clear any rolling stats like Ping data.
            vm.Clear_PingTimeStats();
        }

        // ----------------------------------------------------------------------------------
        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Data changed in VM, read VM property data and update UI.
            switch (e.PropertyName)
            {
                // Each case reads the property's current value from the view model on the thread
                // that raised the event and passes it on. Property names not listed here are
                // ignored.
                case "Title":
                    UpdateForm_Title(vm.Title);
                    break;

                case "MainTextInfo":
                    UpdateForm_ConsoleText(vm.MainTextInfo);
                    break;

                case "CurrentConnectionDeviceComPort":
                    UpdateForm_CurrentConnectionComPort(vm.CurrentConnectionDeviceComPort);
                    break;

                case "CurrentConnectionDeviceName":
                    UpdateForm_CurrentConnectionName(vm.CurrentConnectionDeviceName);
                    break;

                case "IsSettingsBusy":
                    UpdateForm_SettingsBusy(vm.IsSettingsBusy);
                    break;

                case "StateInfo":
                    UpdateForm_StateInfo(vm.StateInfo);
                    break;

                case "ComPortList":
                    UpdateForm_ComPortList(vm.ComPortList);
                    break;

                case "IsComPortOpen":
                    UpdateForm_ComConnectionState(vm.IsComPortOpen);
                    break;

                case "IsCommsInterrupted":
                    UpdateForm_CommsInterrupted(vm.IsCommsInterrupted);
                    break;

                case "IsRDACInitialized":
                    UpdateForm_RDACInitializeState(vm.IsRDACInitialized);
                    break;

                case "WiperValue":
                    UpdateForm_WiperValue(vm.WiperValue);
                    break;

                case "IsPipeServerConnected":
                    // A disconnect also shows the COM port as closed, whatever vm.IsComPortOpen
                    // holds. Through UpdateForm_ComConnectionState that closes an open settings
                    // dialog as well.
                    if (vm.IsPipeServerConnected)
                    {
                        UpdateForm_ConsoleText("PipeServer CONNECTED");
                        UpdateForm_PipeServerConnectionState(true);
                    }
                    else
                    {
                        UpdateForm_ConsoleText("PipeServer DISCONNECTED");
                        UpdateForm_PipeServerConnectionState(false);
                        UpdateForm_ComConnectionState(false);
                    }
                    break;

                case "BackEndPingTime":
                    UpdateForm_BackEndPingTime(vm.BackEndPingTime);
                    break;

                case "FrontEndPingTime":
                    UpdateForm_FrontEndPingTime(vm.FrontEndPingTime);
                    break;

                case "BackEndPingTimeMax":
                    UpdateForm_BackEndMaxPingTime(vm.BackEndPingTimeMax);
                    break;

                case "FrontEndPingTimeMax":
                    UpdateForm_FrontEndMaxPingTime(vm.FrontEndPingTimeMax);
                    break;

                case "FrontEndPingTimeMean":
                    UpdateForm_FrontEndMeanPingTime(vm.FrontEndPingTimeMean);
                    break;

                case "SequenceZero":
                    UpdateForm_SequenceZero(vm.SequenceZero);
                    break;

                case "SequenceOne":
                    UpdateForm_SequenceOne(vm.SequenceOne);
                    break;

                case "PingStateA":
                    UpdateForm_PingA(vm.PingStateA);
                    break;

                case "PingStateB":
                    UpdateForm_PingB(vm.PingStateB);
                    break;

                case "PingStateC":
                    UpdateForm_PingC(vm.PingStateC);
                    break;

                case "PingStateD":
                    UpdateForm_PingD(vm.PingStateD);
                    break;

                case "IsPingWatchdog":
                    UpdateForm_PingWatchdog(vm.IsPingWatchdog);
                    break;
            }
        }

        #endregion

        #region Miscellaneous UI methods

        /// <summary>
        /// Pattern used by the UpdateForm_ methods below. Called off the UI thread, the method
        /// posts itself with the same argument through BeginInvoke and returns at once. Called on
        /// the UI thread, it writes the control directly. The posted argument is the value read in
        /// vm_PropertyChanged, not whatever the view model holds when the call runs.
        /// </summary>
        private void UpdateForm_Title(string txt)
        {
            //  This code is being invoked from a separate STA worker
            //  thread. So before updating the UI, check to see
            //  if we can marshall the call onto the UI thread.
            if (this.InvokeRequired)
            {
                // BeginInvoke does not wait, so the raising thread is never blocked by the UI. The
                // re-posted call sees InvokeRequired as false and sets the caption.
                this.BeginInvoke(new Action<string>(UpdateForm_Title), new object[] { txt });
            }
            else
                this.Text = txt;
        }

        // ------------------------------------------------------------------
        private void UpdateForm_ConsoleText(string txt)
        {
            //  This code is being invoked from a separate STA worker
            //  thread. So before updating the UI, check to see
            //  if we can marshall the call onto the UI thread.
            if (txtConsole.InvokeRequired)
            {
                // Checks the text box but posts through the form. Both belong to the UI thread, so
                // the second call takes the else branch. Calls from btnSettings_Click and
                // ValidateDeviceName already run on the UI thread and append directly.
                this.BeginInvoke(new Action<string>(UpdateForm_ConsoleText), new object[] { txt });
            }
            else
            {
                // CRLF ends each entry, so consecutive messages occupy separate lines.
                txtConsole.AppendText(txt + "\r\n");

                // move to the end bottom of the text box
                txtConsole.SelectionStart = txtConsole.Text.Length;
                // Moving the caret to the end and scrolling to it keeps the newest line in view
                // after each append.
                txtConsole.ScrollToCaret();
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_ComPortList(List<string> portList)
        {
            // Assigning DataSource replaces all items in the combo box. With a non-empty list the
            // first entry normally becomes selected, which raises SelectedIndexChanged and stores
            // that entry's device name and COM port in the view model.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<List<string>>(UpdateForm_ComPortList), new object[] { portList });
            }
            else
                cmbComPort.DataSource = portList;
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_SettingsBusy(bool state)
        {

            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_SettingsBusy), new object[] { state });
            }
            else if (state)
            {
                lblSettingsDialogBusy.BackColor = Color.Aqua;               
            }
            else  // clear
            {
                lblSettingsDialogBusy.BackColor = SystemColors.ControlDark;               
            }           
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_ComConnectionState(bool state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_ComConnectionState), new object[] { state });
            }
            else
            {
                // The port name comes from vm.SelectedDeviceComPort, the value stored by the last
                // combo box selection. It is read when this runs on the UI thread, not passed with
                // the event.
                string comPortName = vm.SelectedDeviceComPort;

                if (state)
                {
                    // connection open                    
                    lblComConnectionState.Text = comPortName + " - OPENED";
                    lblComConnectionState.BackColor = Color.LimeGreen;
                }
                else
                {
                    // connection closed
                    lblComConnectionState.Text = "CLOSED";
                    lblComConnectionState.BackColor = Color.Gray;
                }

                // if we lose the comport connection whilst running the
                // settings dialog, we HAVE to close the dialog.
                if (!state)
                {
                    // Get reference to the settings dialog
                    // if it is not null, force close it.
                    if (dlg != null)
                    {
                        // BeginInvoke posts are processed by the dialog's modal message loop, so
                        // this can run while ShowDialog is blocked in btnSettings_Click. Closing a
                        // modal dialog ends ShowDialog with DialogResult.Cancel, so
                        // btnSettings_Click skips its OK branch and goes straight to disposal.
                        dlg.Close();
                    }
                }
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_CurrentConnectionComPort(string txt)
        {
            // not used
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(UpdateForm_CurrentConnectionComPort), new object[] { txt });
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_CommsInterrupted(bool interruptedState)
        {           
           // Greyout device name if USB comms interrupted
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_CommsInterrupted), new object[] { interruptedState });
            }
            else
            {
                if (interruptedState)
                {
                    // Greyout device name, no longer valid due to USB cable removal.           
                    lblCurrentConnectionName.ForeColor = Color.Gray;
                }
                else
                {
                    // Black restores the normal look whenever IsCommsInterrupted is reported
                    // false.
                    lblCurrentConnectionName.ForeColor = Color.Black;
                }
            }
        }
        
        // ----------------------------------------------------------------------------------
        private void UpdateForm_CurrentConnectionName(string txt)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(UpdateForm_CurrentConnectionName), new object[] { txt });
            }
            else
                lblCurrentConnectionName.Text = txt;
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_StateInfo(string txt)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(UpdateForm_StateInfo), new object[] { txt });
            }
            else
                lblState.Text = "STATE: " + txt;
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_RDACInitializeState(bool state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_RDACInitializeState), new object[] { state });
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_WiperValue(int val)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_WiperValue), new object[] { val });
            }
            else
            {
                // protection
                if (val > 1023)
                    val = 1023;
                // Clamping is needed because assigning a TrackBar Value outside Minimum..Maximum
                // throws ArgumentOutOfRangeException. For example, 1500 is shown as 1023 and -3 as
                // 0.
                if (val < 0)
                    val = 0;
                // If the position changes, this raises ValueChanged, and trackBar1_ValueChanged
                // writes the same value back to vm.WiperValue. If it is equal, no event fires.
                trackBar1.Value = val;
                txtWiperValue.Text = val.ToString();
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_PipeServerConnectionState(bool state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_PipeServerConnectionState), new object[] { state });
            }
            else
            {
                if (state)
                {
                    // connection open
                    lblPipeServerConnectionState.Text = "PipeServerStream";
                    // Orange marks a connected pipe and red a disconnected one. The label text is
                    // the same in both states.
                    lblPipeServerConnectionState.BackColor = Color.Orange;

                }
                else
                {
                    // connection closed
                    lblPipeServerConnectionState.Text = "PipeServerStream";
                    lblPipeServerConnectionState.BackColor = Color.Red;
                }

                // bring back to top
                if (!this.Focused)
                {
                    // Setting TopMost and activating brings the form in front of other windows
                    // when the pipe state changes. Clearing TopMost straight after means it does
                    // not stay above them.
                    this.TopMost = true;
                    this.Activate();
                    this.TopMost = false;
                }
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_BackEndPingTime(int ms)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_BackEndPingTime), new object[] { ms });
            }
            else
            {
                // 500 ms is the threshold for the last back-end time. Below it the default
                // background is restored along with the text.
                if (ms < 500)
                {
                    lblBackEndPingAckTime.Text = ms.ToString();
                    lblBackEndPingAckTime.BackColor = SystemColors.Control;
                }
               
                else
                {
                    // excess ping time
                    lblBackEndPingAckTime.Text = ms.ToString();

                }
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_FrontEndPingTime(long ms)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<long>(UpdateForm_FrontEndPingTime), new object[] { ms });
            }
            else
                lblFrontEndPingAckTime.Text = ms.ToString();
        }

        // ----------------------------------------------------------------------------------     
        private void UpdateForm_BackEndMaxPingTime(int ms)
        {
            // ms => max time Arduino took to send an 'R' msg to the UI driver,
            // which then forwards the 'R' msg to the BackEndDriver.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_BackEndMaxPingTime), new object[] { ms });
            }
            else
            {
                // 800 ms is the threshold for the back-end maximum, compared with 500 ms for the
                // last back-end time and 1000 ms for the front-end maximum.
                if (ms < 800)
                {
                    // High ping time
                    lblBackEndHighestTime.Text = ms.ToString();
                    lblBackEndHighestTime.BackColor = SystemColors.Control;
                }              
                else
                {
                    // Very High ping time
                    lblBackEndHighestTime.Text = ms.ToString();

                }
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_FrontEndMaxPingTime(int ms)
        {
            // ms = max time FrontEnd process took to send 1 'P' msg to Arduino
            // and receive 1 'R' msg from Arduino.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_FrontEndMaxPingTime), new object[] { ms });
            }
            else
            {

                // Three bands: under 1000 ms, 1000 to 1999 ms, and 2000 ms or more. Only the first
                // band resets the background to the default colour.
                if (ms < 1000)
                    {
                        // Okay FrontEnd ping time
                        lblFrontEndHighestTime.Text = ms.ToString();
                        lblFrontEndHighestTime.BackColor = SystemColors.Control;
                    }
                    else if (ms < 2000)
                    {
                        // Somewhat High FrontEnd ping time
                        // keep no color
                        lblFrontEndHighestTime.Text = ms.ToString();                        
                    }
                    else
                    {
                        // Very High FrontEnd ping time
                        lblFrontEndHighestTime.Text = ms.ToString();                        
                    }
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_FrontEndMeanPingTime(double ms)
        {
            // No rounding is applied, so the label shows the full double formatted with the
            // current culture's decimal separator.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<double>(UpdateForm_FrontEndMeanPingTime), new object[] { ms });
            }
            else
                lblFrontEndMeanTime.Text = ms.ToString();
        }

        // ----------------------------------------------------------------------------------     
        private void UpdateForm_SequenceZero(int sequence0)
        {
            // sequence0 values from 0-3 only
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_SequenceZero), new object[] { sequence0 });
            }
            else
            {
                // Exactly one label turns silver for values 0 to 3. Any other value, such as 4 or
                // -1, leaves all four at the default colour.
                switch (sequence0)
                {
                    case 0:
                        {
                            lblSeqZero0.BackColor = Color.Silver;
                            lblSeqZero1.BackColor = SystemColors.Control;
                            lblSeqZero2.BackColor = SystemColors.Control;
                            lblSeqZero3.BackColor = SystemColors.Control;
                        }
                        break;

                    case 1:
                        {
                            lblSeqZero0.BackColor = SystemColors.Control;
                            lblSeqZero1.BackColor = Color.Silver;
                            lblSeqZero2.BackColor = SystemColors.Control;
                            lblSeqZero3.BackColor = SystemColors.Control;

                        }
                        break;

                    case 2:
                        {
                            lblSeqZero0.BackColor = SystemColors.Control;
                            lblSeqZero1.BackColor = SystemColors.Control;
                            lblSeqZero2.BackColor = Color.Silver;
                            lblSeqZero3.BackColor = SystemColors.Control;

                        }
                        break;

                    case 3:
                        {
                            lblSeqZero0.BackColor = SystemColors.Control;
                            lblSeqZero1.BackColor = SystemColors.Control;
                            lblSeqZero2.BackColor = SystemColors.Control;
                            lblSeqZero3.BackColor = Color.Silver;
                        }
                        break;

                    default:

                        {
                            lblSeqZero0.BackColor = SystemColors.Control;
                            lblSeqZero1.BackColor = SystemColors.Control;
                            lblSeqZero2.BackColor = SystemColors.Control;
                            lblSeqZero3.BackColor = SystemColors.Control;
                        }
                        break;
                }
            }
        }

        // ----------------------------------------------------------------------------------  
        private void UpdateForm_SequenceOne(int sequence1)
        {
            // non blocking flag (can be any number)
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_SequenceOne), new object[] { sequence1 });
            }
            else

                lblSeqOne.Text = "SequenceOne: " + sequence1.ToString();
        }

        // ----------------------------------------------------------------------------------    
        private void UpdateForm_PingA(int state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_PingA), new object[] { state });
            }
            else
            {
                // 0 gives the default colour, 1 red and 2 lime green. Any other value falls back
                // to the default colour.
                switch (state)
                {
                    case 0:
                        {
                            lblPingA.BackColor = SystemColors.Control;
                        }
                        break;

                    case 1:
                        {
                            lblPingA.BackColor = Color.Red;
                        }
                        break;

                    case 2:
                        {
                            lblPingA.BackColor = Color.LimeGreen;
                        }
                        break;

                    default:
                        {
                            lblPingA.BackColor = SystemColors.Control;
                        }
                        break;
                }
            }
        }

        // ----------------------------------------------------------------------------------     
        private void UpdateForm_PingB(int state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_PingB), new object[] { state });
            }
            else
            {
                // Same mapping as UpdateForm_PingA, applied to lblPingB.
                switch (state)
                {
                    case 0:
                        {
                            lblPingB.BackColor = SystemColors.Control;
                        }
                        break;

                    case 1:
                        {
                            lblPingB.BackColor = Color.Red;
                        }
                        break;
                    case 2:
                        {
                            lblPingB.BackColor = Color.LimeGreen;
                        }
                        break;

                    default:
                        {
                            lblPingB.BackColor = SystemColors.Control;
                        }
                        break;
                }
            }
        }

        // ----------------------------------------------------------------------------------     
        private void UpdateForm_PingC(int state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_PingC), new object[] { state });
            }
            else
            {
                // Same mapping as UpdateForm_PingA, applied to lblPingC.
                switch (state)
                {
                    case 0:
                        {
                            lblPingC.BackColor = SystemColors.Control;
                        }
                        break;

                    case 1:
                        {
                            lblPingC.BackColor = Color.Red;
                        }
                        break;
                    case 2:
                        {
                            lblPingC.BackColor = Color.LimeGreen;
                        }
                        break;

                    default:
                        {
                            lblPingC.BackColor = SystemColors.Control;
                        }
                        break;
                }
            }
        }

        // ----------------------------------------------------------------------------------     
        private void UpdateForm_PingD(int state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_PingD), new object[] { state });
            }
            else
            {
                // Same mapping as UpdateForm_PingA, applied to lblPingD.
                switch (state)
                {
                    case 0:
                        {
                            lblPingD.BackColor = SystemColors.Control;
                        }
                        break;

                    case 1:
                        {
                            lblPingD.BackColor = Color.Red;
                        }
                        break;
                    case 2:
                        {
                            lblPingD.BackColor = Color.LimeGreen;
                        }
                        break;
                    default:
                        {
                            lblPingD.BackColor = SystemColors.Control;
                        }
                        break;
                }
            }
        }

        // ----------------------------------------------------------------------------------
        private void UpdateForm_PingWatchdog(bool state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_PingWatchdog), new object[] { state });
            }
            else if (state)
            {
                lblPingWatchdog.BackColor = Color.Yellow;
            }
            else  // clear
            {
                lblPingWatchdog.BackColor = Color.Silver;
            }
        }


        #endregion

        #region Main UI Buttons

        // ----------------------------------------------------------------------------------
        private void btnStartProcess_Click(object sender, EventArgs e)
        {
            // Start named pipe server console process in order to launch
            // named pipe server (which will then service the interconnecting 
            // DigiPot.Net console program to CDC driver comms).
            vm.StartProcessCommand.Execute(null);
        }

        // ----------------------------------------------------------------------------------
        private void btnKillProcess_Click(object sender, EventArgs e)
        {
            // Kills the associated process.
            vm.KillProcessCommand.Execute(null);
        }

        // ----------------------------------------------------------------------------------
        private void btnStartServer_Click(object sender, EventArgs e)
        {
            // Start named pipe server
            vm.PipeServer_Start();
        }

        // ----------------------------------------------------------------------------------
        private void btnStopServer_Click(object sender, EventArgs e)
        {
            // Stop named pipe server.
            vm.PipeServer_Stop();
        }

        // ----------------------------------------------------------------------------------
        private void btnGetComPortList_Click(object sender, EventArgs e)
        {
            // Get COM ports names.
            vm.GetComPortListCommand.Execute(null);
        }

        // ----------------------------------------------------------------------------------
        private void btnOpenComPort_Click(object sender, EventArgs e)
        {
            // Format is 'Nice Name (COM#)'
            // If "None" found, ignore.
            vm.IsCommsInterrupted = false;

            // IsCommsInterrupted was already cleared above, even when this returns early for
            // 'None'. The port passed to the command is the one cmbComPort_SelectedIndexChanged
            // last stored, not one parsed from optionText here.
            string optionText = Convert.ToString(cmbComPort.SelectedItem);
          
            // None found.
            if (optionText == "None")
                return;

            // Obtain selected COM port from the combo box control.
            vm.OpenComPortCommand.Execute(vm.SelectedDeviceComPort);
        }

        // ----------------------------------------------------------------------------------
        private void btnCloseComPort_Click(object sender, EventArgs e)
        {

            // close connection              
            if (vm.IsComPortOpen)
            {
                // The view model acts on the request flag. The connection fields below are cleared
                // whether or not the port was open.
                vm.CloseComPortRequest = true;
            }

            // Reset to NULL all the connection data.
            vm.CurrentConnectionDeviceComPort = string.Empty;
            vm.CurrentConnectionDeviceName = string.Empty;
            vm.IsCommsInterrupted = false;
        }

        // ----------------------------------------------------------------------------------
        private void btnSetMin_Click(object sender, EventArgs e)
        {
            // Simply update the MVVM wiper value and let the 
            // vm_NotifyPropertyChanged() event update the 
            // UI WiperValue text.
            trackBar1.Value = 0;
        }

        // ----------------------------------------------------------------------------------
        private void btnSetCentre_Click(object sender, EventArgs e)
        {
            // Simply update the MVVM wiper value and let the 
            // vm_NotifyPropertyChanged() event update the 
            // UI WiperValue text.
            trackBar1.Value = 512;
        }

        // ----------------------------------------------------------------------------------
        private void btnSetMax_Click(object sender, EventArgs e)
        {
            // Simply update the MVVM wiper value and let the 
            // vm_NotifyPropertyChanged() event update the 
            // UI WiperValue text.
            trackBar1.Value = 1023;
        }

        // ----------------------------------------------------------------------------------
        private void btnReadRDAC_Click(object sender, EventArgs e)
        {
            // Read the DigPot RDAC-0 register.
            vm.ReadRDACCommand.Execute(null);
        }

        #endregion

        #region Settings Dialog

        // ----------------------------------------------------------------------------------
        private void btnSettings_Click(object sender, EventArgs e)
        {
            // Only an open port leads to a settings read request. When the port is closed the
            // dialog still opens, but with the busy flag cleared.
            if (vm.IsComPortOpen)
            {
                // Send request to read memory settings
                this.vm.IsSettingsBusy = true;  // make UI aware that dialog is open
                this.vm.ReadSettingsRequest = true;
            }
            else
            {
                // cannot use dialog unless connected.
                vm.IsSettingsBusy = false;
            }

            // start settings UI
            dlg = new SettingsDialog(vm);

            // init the wiper value text in case
            dlg.WiperValue = vm.WiperValue.ToString();

            // show
            DialogResult dlgResult = dlg.ShowDialog();
            // ShowDialog blocks here while the dialog runs its own message loop. Meanwhile the dlg
            // field lets UpdateForm_ComConnectionState close it.
            if (dlgResult == DialogResult.OK)
            {
                // Runs on the UI thread, so each UpdateForm_ConsoleText call appends at once and
                // in this order.
                UpdateForm_ConsoleText("++DIALOG_OUTPUT++");
                UpdateForm_ConsoleText("DeviceName=" + dlg.DeviceName);
                if (dlg.CommitWiperValueToMemory)
                {
                    UpdateForm_ConsoleText("Commit wiper value");
                }
                UpdateForm_ConsoleText("--DIALOG_OUTPUT--");

                // always commit wiper value to MEMORY on system, regardless of 
                // it has changed or not from last value.
                if (dlg.CommitWiperValueToMemory)
                {
                    vm.WriteMemorySettingsRequest = true;
                }

                // Handle Name
                string devName = dlg.DeviceName.ToUpper();
                // Upper-casing and trimming come before validation and comparison. For example, '
                // pot1 ' becomes 'POT1', which is what ValidateDeviceName checks and what is
                // compared with CurrentConnectionDeviceName.
                devName = devName.Trim();

                // Check if name vaild
                bool validName = ValidateDeviceName(devName);
                // validName is computed before this test, so ValidateDeviceName has already logged
                // its verdict. An empty name has length 0 and no characters, so it logs 'Name OK'
                // and returns true, yet the empty-string test here stops any write.
                if ((devName != string.Empty) & validName)
                {
                    // Check if name has changed from original current connection
                    // name before updating and sending to device.
                    if (vm.CurrentConnectionDeviceName != devName)
                    {
                        // Update MVVM class DevName property
                        vm.DevName = devName;

                        // Send request to write name data to memory.
                        vm.WriteNameSettingsRequest = true;                        
                    }
                }
            }

            // Terminate dlg regardless, clean up reference
            dlg.Dispose();   // clean up
            // With the field null again, a later closed-port update does not call Close on the
            // disposed dialog.
            dlg = null;      // prevent further usage           
        }

        // --------------------------------------------------------------------------------
        private bool ValidateDeviceName(string devNameUpper)
        {
            // Restrict length                        
            if (devNameUpper.Length > 20)
            {
                // Length is checked first. A 25-character name containing symbols reports only the
                // length message.
                UpdateForm_ConsoleText("Name REJECTED: 20 alphanumeric characters max!");
                return false;
            }

            foreach (char s in devNameUpper)
            {
                // must be alphanumeric characters only
                if (!Char.IsLetterOrDigit(s))
                {
                    // Char.IsLetterOrDigit accepts any Unicode letter or digit, so accented
                    // letters pass while spaces and punctuation fail. Leading and trailing spaces
                    // were already trimmed by btnSettings_Click.
                    UpdateForm_ConsoleText("Name REJECTED: alphanumeric characters only!");
                    return false;
                }
            }

            UpdateForm_ConsoleText("Name OK");
            return true;
        }

        #endregion

        #region Miscellaneous

        // ----------------------------------------------------------------------------------
        private void btnStartPingWatchdog_Click(object sender, EventArgs e)
        {
            // NOTE: Ping Watchdog flag is set after receipt of valid responses.
            if (vm.IsComPortOpen)
            {
                // sends 'W' msg to Arduino
                vm.StartPingWatchdogCommand.Execute(null);
            }
        }

        // ----------------------------------------------------------------------------------
        private void btnStopPingWatchdog_Click(object sender, EventArgs e)
        {
            // Both watchdog buttons do nothing while the port is closed. The 'W' and 'X' messages
            // are sent only through the view model commands.
            if (vm.IsComPortOpen)
            {
                // sends 'X' msg to Arduino
                vm.StopPingWatchdogCommand.Execute(null);
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Releases the designer container when disposing, then lets the base Form dispose its
        /// child controls and window handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, taking text and geometry from the form's resources. It wires all
        /// fourteen buttons, the combo box, the trackbar, the wiper text box and the form's Load
        /// and FormClosing events to the handlers above. Layout is suspended while controls are
        /// added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevMainForm));
            this.txtConsole = new System.Windows.Forms.TextBox();
            this.btnStartServer = new System.Windows.Forms.Button();
            this.btnStopServer = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnGetComPortList = new System.Windows.Forms.Button();
            this.btnStartProcess = new System.Windows.Forms.Button();
            this.btnKillProcess = new System.Windows.Forms.Button();
            this.cmbComPort = new System.Windows.Forms.ComboBox();
            this.btnOpenComPort = new System.Windows.Forms.Button();
            this.btnCloseComPort = new System.Windows.Forms.Button();
            this.lblComConnectionState = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.grpDigPotValue = new System.Windows.Forms.GroupBox();
            this.btnStopPingWatchdog = new System.Windows.Forms.Button();
            this.btnStartPingWatchdog = new System.Windows.Forms.Button();
            this.lblPingWatchdog = new System.Windows.Forms.Label();
            this.txtWiperValue = new System.Windows.Forms.TextBox();
            this.lblFrontEndMeanTime = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.btnSetMax = new System.Windows.Forms.Button();
            this.btnSetCentre = new System.Windows.Forms.Button();
            this.btnSetMin = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblCurrentConnectionMsg = new System.Windows.Forms.Label();
            this.lblPipeServerConnectionState = new System.Windows.Forms.Label();
            this.grpPing = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblBackEndHighestTime = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblFrontEndHighestTime = new System.Windows.Forms.Label();
            this.lblState = new System.Windows.Forms.Label();
            this.lblSeqOne = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblBackEndPingAckTime = new System.Windows.Forms.Label();
            this.lblFrontEndPingAckTime = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblPingD = new System.Windows.Forms.Label();
            this.lblPingC = new System.Windows.Forms.Label();
            this.lblPingB = new System.Windows.Forms.Label();
            this.lblPingA = new System.Windows.Forms.Label();
            this.lblSeqZero3 = new System.Windows.Forms.Label();
            this.lblSeqZero2 = new System.Windows.Forms.Label();
            this.lblSeqZero1 = new System.Windows.Forms.Label();
            this.lblSeqZero0 = new System.Windows.Forms.Label();
            this.btnSettings = new System.Windows.Forms.Button();
            this.lblSettingsDialogBusy = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblCurrentConnectionName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.grpDigPotValue.SuspendLayout();
            this.grpPing.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtConsole
            // 
            resources.ApplyResources(this.txtConsole, "txtConsole");
            this.txtConsole.BackColor = System.Drawing.SystemColors.Info;
            this.txtConsole.Name = "txtConsole";
            this.txtConsole.ReadOnly = true;
            // 
            // btnStartServer
            // 
            resources.ApplyResources(this.btnStartServer, "btnStartServer");
            this.btnStartServer.Name = "btnStartServer";
            this.btnStartServer.UseVisualStyleBackColor = true;
            this.btnStartServer.Click += new System.EventHandler(this.btnStartServer_Click);
            // 
            // btnStopServer
            // 
            resources.ApplyResources(this.btnStopServer, "btnStopServer");
            this.btnStopServer.Name = "btnStopServer";
            this.btnStopServer.UseVisualStyleBackColor = true;
            this.btnStopServer.Click += new System.EventHandler(this.btnStopServer_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnGetComPortList
            // 
            resources.ApplyResources(this.btnGetComPortList, "btnGetComPortList");
            this.btnGetComPortList.Name = "btnGetComPortList";
            this.btnGetComPortList.UseVisualStyleBackColor = true;
            this.btnGetComPortList.Click += new System.EventHandler(this.btnGetComPortList_Click);
            // 
            // btnStartProcess
            // 
            resources.ApplyResources(this.btnStartProcess, "btnStartProcess");
            this.btnStartProcess.Name = "btnStartProcess";
            this.btnStartProcess.UseVisualStyleBackColor = true;
            this.btnStartProcess.Click += new System.EventHandler(this.btnStartProcess_Click);
            // 
            // btnKillProcess
            // 
            resources.ApplyResources(this.btnKillProcess, "btnKillProcess");
            this.btnKillProcess.Name = "btnKillProcess";
            this.btnKillProcess.UseVisualStyleBackColor = true;
            this.btnKillProcess.Click += new System.EventHandler(this.btnKillProcess_Click);
            // 
            // cmbComPort
            // 
            this.cmbComPort.BackColor = System.Drawing.SystemColors.Window;
            this.cmbComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbComPort.FormattingEnabled = true;
            resources.ApplyResources(this.cmbComPort, "cmbComPort");
            this.cmbComPort.Name = "cmbComPort";
            this.cmbComPort.SelectedIndexChanged += new System.EventHandler(this.cmbComPort_SelectedIndexChanged);
            // 
            // btnOpenComPort
            // 
            resources.ApplyResources(this.btnOpenComPort, "btnOpenComPort");
            this.btnOpenComPort.Name = "btnOpenComPort";
            this.btnOpenComPort.UseVisualStyleBackColor = true;
            this.btnOpenComPort.Click += new System.EventHandler(this.btnOpenComPort_Click);
            // 
            // btnCloseComPort
            // 
            resources.ApplyResources(this.btnCloseComPort, "btnCloseComPort");
            this.btnCloseComPort.Name = "btnCloseComPort";
            this.btnCloseComPort.UseVisualStyleBackColor = true;
            this.btnCloseComPort.Click += new System.EventHandler(this.btnCloseComPort_Click);
            // 
            // lblComConnectionState
            // 
            this.lblComConnectionState.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.lblComConnectionState, "lblComConnectionState");
            this.lblComConnectionState.Name = "lblComConnectionState";
            // 
            // trackBar1
            // 
            resources.ApplyResources(this.trackBar1, "trackBar1");
            this.trackBar1.BackColor = System.Drawing.SystemColors.Control;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // grpDigPotValue
            // 
            resources.ApplyResources(this.grpDigPotValue, "grpDigPotValue");
            this.grpDigPotValue.Controls.Add(this.btnStopPingWatchdog);
            this.grpDigPotValue.Controls.Add(this.btnStartPingWatchdog);
            this.grpDigPotValue.Controls.Add(this.lblPingWatchdog);
            this.grpDigPotValue.Controls.Add(this.txtWiperValue);
            this.grpDigPotValue.Controls.Add(this.lblFrontEndMeanTime);
            this.grpDigPotValue.Controls.Add(this.label9);
            this.grpDigPotValue.Controls.Add(this.btnSetMax);
            this.grpDigPotValue.Controls.Add(this.btnSetCentre);
            this.grpDigPotValue.Controls.Add(this.btnSetMin);
            this.grpDigPotValue.Controls.Add(this.label1);
            this.grpDigPotValue.Controls.Add(this.trackBar1);
            this.grpDigPotValue.Name = "grpDigPotValue";
            this.grpDigPotValue.TabStop = false;
            // 
            // btnStopPingWatchdog
            // 
            resources.ApplyResources(this.btnStopPingWatchdog, "btnStopPingWatchdog");
            this.btnStopPingWatchdog.Name = "btnStopPingWatchdog";
            this.btnStopPingWatchdog.UseVisualStyleBackColor = true;
            this.btnStopPingWatchdog.Click += new System.EventHandler(this.btnStopPingWatchdog_Click);
            // 
            // btnStartPingWatchdog
            // 
            resources.ApplyResources(this.btnStartPingWatchdog, "btnStartPingWatchdog");
            this.btnStartPingWatchdog.Name = "btnStartPingWatchdog";
            this.btnStartPingWatchdog.UseVisualStyleBackColor = true;
            this.btnStartPingWatchdog.Click += new System.EventHandler(this.btnStartPingWatchdog_Click);
            // 
            // lblPingWatchdog
            // 
            this.lblPingWatchdog.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.lblPingWatchdog, "lblPingWatchdog");
            this.lblPingWatchdog.Name = "lblPingWatchdog";
            // 
            // txtWiperValue
            // 
            resources.ApplyResources(this.txtWiperValue, "txtWiperValue");
            this.txtWiperValue.Name = "txtWiperValue";
            this.txtWiperValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtWiperValue_KeyUp);
            // 
            // lblFrontEndMeanTime
            // 
            resources.ApplyResources(this.lblFrontEndMeanTime, "lblFrontEndMeanTime");
            this.lblFrontEndMeanTime.Name = "lblFrontEndMeanTime";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // btnSetMax
            // 
            resources.ApplyResources(this.btnSetMax, "btnSetMax");
            this.btnSetMax.Name = "btnSetMax";
            this.btnSetMax.UseVisualStyleBackColor = true;
            this.btnSetMax.Click += new System.EventHandler(this.btnSetMax_Click);
            // 
            // btnSetCentre
            // 
            resources.ApplyResources(this.btnSetCentre, "btnSetCentre");
            this.btnSetCentre.Name = "btnSetCentre";
            this.btnSetCentre.UseVisualStyleBackColor = true;
            this.btnSetCentre.Click += new System.EventHandler(this.btnSetCentre_Click);
            // 
            // btnSetMin
            // 
            resources.ApplyResources(this.btnSetMin, "btnSetMin");
            this.btnSetMin.Name = "btnSetMin";
            this.btnSetMin.UseVisualStyleBackColor = true;
            this.btnSetMin.Click += new System.EventHandler(this.btnSetMin_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblCurrentConnectionMsg
            // 
            resources.ApplyResources(this.lblCurrentConnectionMsg, "lblCurrentConnectionMsg");
            this.lblCurrentConnectionMsg.Name = "lblCurrentConnectionMsg";
            // 
            // lblPipeServerConnectionState
            // 
            this.lblPipeServerConnectionState.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.lblPipeServerConnectionState, "lblPipeServerConnectionState");
            this.lblPipeServerConnectionState.Name = "lblPipeServerConnectionState";
            // 
            // grpPing
            // 
            resources.ApplyResources(this.grpPing, "grpPing");
            this.grpPing.Controls.Add(this.label10);
            this.grpPing.Controls.Add(this.label8);
            this.grpPing.Controls.Add(this.label6);
            this.grpPing.Controls.Add(this.lblBackEndHighestTime);
            this.grpPing.Controls.Add(this.label7);
            this.grpPing.Controls.Add(this.lblFrontEndHighestTime);
            this.grpPing.Controls.Add(this.lblState);
            this.grpPing.Controls.Add(this.lblSeqOne);
            this.grpPing.Controls.Add(this.label2);
            this.grpPing.Controls.Add(this.lblBackEndPingAckTime);
            this.grpPing.Controls.Add(this.lblFrontEndPingAckTime);
            this.grpPing.Controls.Add(this.label4);
            this.grpPing.Controls.Add(this.label3);
            this.grpPing.Controls.Add(this.label5);
            this.grpPing.Controls.Add(this.lblPingD);
            this.grpPing.Controls.Add(this.lblPingC);
            this.grpPing.Controls.Add(this.lblPingB);
            this.grpPing.Controls.Add(this.lblPingA);
            this.grpPing.Controls.Add(this.lblSeqZero3);
            this.grpPing.Controls.Add(this.lblSeqZero2);
            this.grpPing.Controls.Add(this.lblSeqZero1);
            this.grpPing.Controls.Add(this.lblSeqZero0);
            this.grpPing.Name = "grpPing";
            this.grpPing.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Blue;
            this.label8.Name = "label8";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lblBackEndHighestTime
            // 
            resources.ApplyResources(this.lblBackEndHighestTime, "lblBackEndHighestTime");
            this.lblBackEndHighestTime.ForeColor = System.Drawing.Color.Blue;
            this.lblBackEndHighestTime.Name = "lblBackEndHighestTime";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblFrontEndHighestTime
            // 
            resources.ApplyResources(this.lblFrontEndHighestTime, "lblFrontEndHighestTime");
            this.lblFrontEndHighestTime.Name = "lblFrontEndHighestTime";
            // 
            // lblState
            // 
            resources.ApplyResources(this.lblState, "lblState");
            this.lblState.Name = "lblState";
            // 
            // lblSeqOne
            // 
            resources.ApplyResources(this.lblSeqOne, "lblSeqOne");
            this.lblSeqOne.Name = "lblSeqOne";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Name = "label2";
            // 
            // lblBackEndPingAckTime
            // 
            resources.ApplyResources(this.lblBackEndPingAckTime, "lblBackEndPingAckTime");
            this.lblBackEndPingAckTime.ForeColor = System.Drawing.Color.Blue;
            this.lblBackEndPingAckTime.Name = "lblBackEndPingAckTime";
            // 
            // lblFrontEndPingAckTime
            // 
            resources.ApplyResources(this.lblFrontEndPingAckTime, "lblFrontEndPingAckTime");
            this.lblFrontEndPingAckTime.Name = "lblFrontEndPingAckTime";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lblPingD
            // 
            resources.ApplyResources(this.lblPingD, "lblPingD");
            this.lblPingD.BackColor = System.Drawing.Color.Red;
            this.lblPingD.Name = "lblPingD";
            // 
            // lblPingC
            // 
            resources.ApplyResources(this.lblPingC, "lblPingC");
            this.lblPingC.BackColor = System.Drawing.Color.Red;
            this.lblPingC.Name = "lblPingC";
            // 
            // lblPingB
            // 
            resources.ApplyResources(this.lblPingB, "lblPingB");
            this.lblPingB.BackColor = System.Drawing.Color.Red;
            this.lblPingB.Name = "lblPingB";
            // 
            // lblPingA
            // 
            resources.ApplyResources(this.lblPingA, "lblPingA");
            this.lblPingA.BackColor = System.Drawing.Color.Red;
            this.lblPingA.Name = "lblPingA";
            // 
            // lblSeqZero3
            // 
            resources.ApplyResources(this.lblSeqZero3, "lblSeqZero3");
            this.lblSeqZero3.BackColor = System.Drawing.SystemColors.Control;
            this.lblSeqZero3.Name = "lblSeqZero3";
            // 
            // lblSeqZero2
            // 
            resources.ApplyResources(this.lblSeqZero2, "lblSeqZero2");
            this.lblSeqZero2.BackColor = System.Drawing.SystemColors.Control;
            this.lblSeqZero2.Name = "lblSeqZero2";
            // 
            // lblSeqZero1
            // 
            resources.ApplyResources(this.lblSeqZero1, "lblSeqZero1");
            this.lblSeqZero1.BackColor = System.Drawing.SystemColors.Control;
            this.lblSeqZero1.Name = "lblSeqZero1";
            // 
            // lblSeqZero0
            // 
            resources.ApplyResources(this.lblSeqZero0, "lblSeqZero0");
            this.lblSeqZero0.BackColor = System.Drawing.Color.Silver;
            this.lblSeqZero0.Name = "lblSeqZero0";
            // 
            // btnSettings
            // 
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // lblSettingsDialogBusy
            // 
            this.lblSettingsDialogBusy.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.lblSettingsDialogBusy, "lblSettingsDialogBusy");
            this.lblSettingsDialogBusy.Name = "lblSettingsDialogBusy";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lblCurrentConnectionName);
            this.groupBox1.Controls.Add(this.cmbComPort);
            this.groupBox1.Controls.Add(this.btnGetComPortList);
            this.groupBox1.Controls.Add(this.btnSettings);
            this.groupBox1.Controls.Add(this.btnOpenComPort);
            this.groupBox1.Controls.Add(this.lblCurrentConnectionMsg);
            this.groupBox1.Controls.Add(this.btnCloseComPort);
            this.groupBox1.Controls.Add(this.lblComConnectionState);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblCurrentConnectionName
            // 
            resources.ApplyResources(this.lblCurrentConnectionName, "lblCurrentConnectionName");
            this.lblCurrentConnectionName.Name = "lblCurrentConnectionName";
            // 
            // DevMainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblSettingsDialogBusy);
            this.Controls.Add(this.grpPing);
            this.Controls.Add(this.lblPipeServerConnectionState);
            this.Controls.Add(this.grpDigPotValue);
            this.Controls.Add(this.btnKillProcess);
            this.Controls.Add(this.btnStartProcess);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnStopServer);
            this.Controls.Add(this.btnStartServer);
            this.Controls.Add(this.txtConsole);
            this.Name = "DevMainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.grpDigPotValue.ResumeLayout(false);
            this.grpDigPotValue.PerformLayout();
            this.grpPing.ResumeLayout(false);
            this.grpPing.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
