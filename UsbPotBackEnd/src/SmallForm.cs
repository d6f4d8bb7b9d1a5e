/*
 * Runs a hidden, borderless WinForms window that mirrors a MainViewModel's state into labels and a
 * console text box, and starts and stops that view model with the form's lifetime. On Load it
 * attaches vm_PropertyChanged and only then calls StartVM; on FormClosing it detaches the handler
 * before calling StopVM. vm_PropertyChanged maps each property name to an UpdateForm_ method,
 * which reads the view model's current value and updates one control. Each UpdateForm_ method
 * re-posts itself through BeginInvoke when called off the UI thread, so the view model may raise
 * events from any thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using UsbPotBackEndLib;

namespace UsbPotBackEnd {

    /// <summary>
    /// The form is built only around the view model passed in, and it keeps no display state of its
    /// own beyond the controls' current text and colours.
    /// </summary>
    public class SmallForm : Form {

        /// <summary>
        /// Set once in the constructor; it is the source of every displayed value and command,
        /// subscribed to in Load and unsubscribed from in FormClosing.
        /// </summary>
        MainViewModel               vm;
        private TextBox             txtConsole;
        private Label               lblTime;
        private Button              btnClear;
        private Label               lblComConnectionState;
        private Label               lblPipeClientConnectionState;
        private Label               lblBackEndPingTime;
        private Label               label5;
        private Label               label4;
        private Label               label3;
        /// <summary>
        /// lblPingA to lblPingD are coloured by their matching UpdateForm_Ping*Label method from an
        /// integer state, and they are reset when the COM port reports closed.
        /// </summary>
        private Label               lblPingD;
        private Label               lblPingC;
        private Label               lblPingB;
        private Label               lblPingA;
        /// <summary>
        /// lblSeq0 to lblSeq3 form a four-slot indicator in which at most one label is highlighted
        /// at a time by UpdateForm_SequenceZero.
        /// </summary>
        private Label               lblSeq3;
        private Label               lblSeq2;
        private Label               lblSeq1;
        private Label               lblSeq0;
        /// <summary>
        /// InitializeComponent does not assign this, so it stays null and the null check in Dispose
        /// skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// SmallForm Constructor
        /// </summary>
        /// <param name="mainViewModel"></param>
        public SmallForm(MainViewModel mainViewModel) {
            //---------------------------------------------------
            // constructors, etc
            //---------------------------------------------------
            InitializeComponent();

            //---------------------------------------------------
            // set display parameters
            //---------------------------------------------------
            this.FormBorderStyle    = FormBorderStyle.None;
            // Together with the lines below, these settings keep the window out of sight: no entry
            // in the taskbar, started minimized, not visible and fully transparent.
            this.ShowInTaskbar      = false;
            this.WindowState        = FormWindowState.Minimized;
            this.Visible            = false;
            this.Opacity            = 0;

            //---------------------------------------------------
            // MVVM related logic
            //---------------------------------------------------
            vm = mainViewModel;            
            // Seeds the time label with the current local time, so the designer placeholder text
            // is replaced before the first TimeString change arrives.
            UpdateForm_TimeLabel(DateTime.Now.ToString());
        }


        //---------------------------------------------------
        //                 F O R M
        //---------------------------------------------------

        private void SmallForm_Activated(object sender, EventArgs e){
            // Hides the window again whenever it is activated, so it stays out of view even if
            // something brings it forward.
            Hide();
        }


        /// <summary>
        /// load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmallForm_Load(object sender, EventArgs e) {
            Hide();
            // The handler is attached before StartVM, so property changes raised while the view
            // model starts up are not missed.
            vm.PropertyChanged += vm_PropertyChanged;
            vm.StartVM();
        }


        /// <summary>
        /// Clean up on closing shop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SmallForm_FormClosing(object sender, FormClosingEventArgs e) {
            // FormClosing already runs on the UI thread, so Invoke runs HideForm right away rather
            // than queueing it.
            this.Invoke(new Action(HideForm));
            // This is written while the handler is still attached, so it reaches the console
            // before shutdown continues.
            UpdateForm_ConsoleText("*** SYSTEM FAILURE");
            // Detaching before StopVM means property changes raised while the view model stops no
            // longer post updates to a form that is closing.
            vm.PropertyChanged -= vm_PropertyChanged;
            vm.StopVM();
            // The UI thread is blocked for this second, so no BeginInvoke updates queued in the
            // meantime are processed during the wait.
            Thread.Sleep(1000);
        }


        /// <summary>
        /// Hide
        /// </summary>
        private void HideForm() {
            // Parameterless target for the Invoke call in SmallForm_FormClosing.
            Hide();
        }


        /// <summary>
        /// Clear Console button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClear_Click(object sender, EventArgs e) {
            // Only the displayed text is cleared; the view model and its MainTextInfo are left
            // untouched.
            txtConsole.Clear();
        }


        /// <summary>
        /// Manual make connection with GUI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnectPipe_Click(object sender, EventArgs e) {
            // Passes null as the command parameter, so the command must not rely on one.
            vm.ConnectPipeCommand.Execute(null);
        }


        /// <summary>
        /// Manual Press Teardown button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTeardownPipe_Click(object sender, EventArgs e) {
            // Like the connect handler, this passes null as the command parameter and leaves all
            // state changes to the view model.
            vm.TeardownPipeCommand.Execute(null);
        }


        //---------------------------------------------------
        //              V I E W  M O D E L
        //---------------------------------------------------

        /// <summary>
        /// Update Console text box
        /// </summary>
        /// <param name="txt"></param>
        private void UpdateForm_ConsoleText(string txt) {
            // When called from a worker thread, the method posts itself with the same text and
            // returns at once. BeginInvoke does not wait, and posted calls run in the order they
            // were queued, so console lines keep their order.
            if (txtConsole.InvokeRequired) {
                BeginInvoke(new Action<string>(UpdateForm_ConsoleText), txt);
            } else {
                // A CRLF is appended after each message so that every call produces exactly one
                // line in the multiline box.
                txtConsole.AppendText(txt + "\r\n");
                // Moving the caret to the end and scrolling to it keeps the newest line in view
                // even while the box is read-only.
                txtConsole.SelectionStart = txtConsole.Text.Length;
                txtConsole.ScrollToCaret();
            }
        }


        /// <summary>
        /// Update time label
        /// </summary>
        /// <param name="txt"></param>
        private void UpdateForm_TimeLabel(string txt) {
            // The test uses txtConsole, but lblTime belongs to the same form thread, so the answer
            // is the same as testing lblTime.
            if (txtConsole.InvokeRequired) {
                BeginInvoke(new Action<string>(UpdateForm_TimeLabel), txt);
            } else {
                // Shows the string exactly as the view model formatted it, after a "Time: "
                // prefix.
                lblTime.Text = "Time: " + txt;
            }
        }


        /// <summary>
        /// Update Title Text
        /// </summary>
        /// <param name="txt"></param>
        private void UpdateForm_TitleText(string txt) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<string>(UpdateForm_TitleText), txt);
            } else {
                // Sets the form's caption; because the form stays hidden, this mainly affects the
                // window title as reported to the system.
                this.Text = txt;
            }
        }


        /// <summary>
        /// Update label with Connection status
        /// </summary>
        /// <param name="state"></param>
        private void UpdateForm_ComConnectionStateLabel(bool state) {
            string  s;
            // s is read only inside the UI-thread branch, so SelectedComPort is sampled when the
            // update actually runs, not when it was posted.
            if (this.InvokeRequired) {
                BeginInvoke(new Action<bool>(UpdateForm_ComConnectionStateLabel), state);
            } else {
                s = vm.SelectedComPort;
                // On close the port label turns grey and all sequence and ping labels are reset to
                // the default colour, so no stale indicator remains from the previous connection.
                if (state == false) {
                    lblComConnectionState.Text      = "CLOSED";
                    lblComConnectionState.BackColor = Color.Gray;

                    //---------------------------------------------------
                    // clear sequence labels when closed
                    //---------------------------------------------------
                    lblSeq0.BackColor       = SystemColors.Control;
                    lblSeq1.BackColor       = SystemColors.Control;
                    lblSeq2.BackColor       = SystemColors.Control;
                    lblSeq3.BackColor       = SystemColors.Control;

                    //---------------------------------------------------
                    // clear Ping ACK labels
                    //---------------------------------------------------
                    lblPingA.BackColor      = SystemColors.Control;
                    lblPingB.BackColor      = SystemColors.Control;
                    lblPingC.BackColor      = SystemColors.Control;
                    lblPingD.BackColor      = SystemColors.Control;
                } else {
                    // Shows the selected port name; for example, a SelectedComPort of "COM3" gives
                    // "COM3 - OPENED" on a lime-green background.
                    lblComConnectionState.Text      = s + " - OPENED";
                    lblComConnectionState.BackColor = Color.LimeGreen;
                }
            }
        }


        /// <summary>
        /// Update label with PipeClient connection State
        /// </summary>
        /// <param name="state"></param>
        private void UpdateForm_PipeClientConnectionStateLabel(bool state) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<bool>(UpdateForm_PipeClientConnectionStateLabel), state);
            } else {
                // True shows "PipeClientStream" in orange; false shows "PipeServerStream" in red.
                // The designer starts the label red while showing the client text.
                if (state == true) {
                    lblPipeClientConnectionState.Text       = "PipeClientStream";
                    lblPipeClientConnectionState.BackColor  = Color.Orange;
                } else {
                    lblPipeClientConnectionState.Text       = "PipeServerStream";
                    lblPipeClientConnectionState.BackColor  = Color.Red;
                }
            }
        }


        /// <summary>
        /// Sequence zero Busylight
        /// </summary>
        /// <param name="sequence"></param>
        private void UpdateForm_SequenceZero(int sequence) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<int>(UpdateForm_SequenceZero), sequence);
            } else {
                // Values 0 to 3 highlight only the matching label in silver and reset the other
                // three. For example, 2 lights lblSeq2 alone, while any other value, such as -1 or
                // 7, clears all four.
                switch(sequence){
                    case 0:
                        lblSeq0.BackColor   = Color.Silver;
                        lblSeq1.BackColor   = SystemColors.Control;
                        lblSeq2.BackColor   = SystemColors.Control;
                        lblSeq3.BackColor   = SystemColors.Control;
                        break;
                    case 1:
                        lblSeq0.BackColor   = SystemColors.Control;
                        lblSeq1.BackColor   = Color.Silver;
                        lblSeq2.BackColor   = SystemColors.Control;
                        lblSeq3.BackColor   = SystemColors.Control;
                        break;
                    case 2:
                        lblSeq0.BackColor   = SystemColors.Control;
                        lblSeq1.BackColor   = SystemColors.Control;
                        lblSeq2.BackColor   = Color.Silver;
                        lblSeq3.BackColor   = SystemColors.Control;
                        break;
                    case 3:
                        lblSeq0.BackColor   = SystemColors.Control;
                        lblSeq1.BackColor   = SystemColors.Control;
                        lblSeq2.BackColor   = SystemColors.Control;
                        lblSeq3.BackColor   = Color.Silver;
                        break;
                    default:
                        lblSeq0.BackColor   = SystemColors.Control;
                        lblSeq1.BackColor   = SystemColors.Control;
                        lblSeq2.BackColor   = SystemColors.Control;
                        lblSeq3.BackColor   = SystemColors.Control;
                        break;
                }
            }
        }


        /// <summary>
        /// State mapping, shared by the B, C and D methods: 1 is red, 2 is lime green, and 0 or any
        /// unlisted value returns the default control colour.
        /// </summary>
        private void UpdateForm_PingALabel(int state) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<int>(UpdateForm_PingALabel), state);
            } else {
                switch(state) {
                    case 0:
                        lblPingA.BackColor  = SystemColors.Control;
                        break;
                    case 1:
                        lblPingA.BackColor  = Color.Red;
                        break;
                    case 2:
                        lblPingA.BackColor  = Color.LimeGreen;
                        break;
                    default:
                        lblPingA.BackColor  = SystemColors.Control;
                        break;
                }
            }
        }


        /// <summary>
        /// Same mapping as PingA, applied to lblPingB.
        /// </summary>
        private void UpdateForm_PingBLabel(int state) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<int>(UpdateForm_PingBLabel), state);
            } else {
                switch(state) {
                    case 0:
                        lblPingB.BackColor  = SystemColors.Control;
                        break;
                    case 1:
                        lblPingB.BackColor  = Color.Red;
                        break;
                    case 2:
                        lblPingB.BackColor  = Color.LimeGreen;
                        break;
                    default:
                        lblPingB.BackColor  = SystemColors.Control;
                        break;
                }
            }
        }


        /// <summary>
        /// Same mapping as PingA, applied to lblPingC.
        /// </summary>
        private void UpdateForm_PingCLabel(int state) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<int>(UpdateForm_PingCLabel), state);
            } else {
                switch(state) {
                    case 0:
                        lblPingC.BackColor  = SystemColors.Control;
                        break;
                    case 1:
                        lblPingC.BackColor  = Color.Red;
                        break;
                    case 2:
                        lblPingC.BackColor  = Color.LimeGreen;
                        break;
                    default:
                        lblPingC.BackColor  = SystemColors.Control;
                        break;
                }
            }
        }


        /// <summary>
        /// Same mapping as PingA, applied to lblPingD.
        /// </summary>
        private void UpdateForm_PingDLabel(int state) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<int>(UpdateForm_PingDLabel), state);
            } else {
                switch(state) {
                    case 0:
                        lblPingD.BackColor  = SystemColors.Control;
                        break;
                    case 1:
                        lblPingD.BackColor  = Color.Red;
                        break;
                    case 2:
                        lblPingD.BackColor  = Color.LimeGreen;
                        break;
                    default:
                        lblPingD.BackColor  = SystemColors.Control;
                        break;
                }
            }
        }



        private void UpdateForm_BackEndPingTime(long ms) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<long>(UpdateForm_BackEndPingTime), ms);
            } else {
                // Shows the bare number with no unit; the "(ms)" text comes from the neighbouring
                // static label5.
                lblBackEndPingTime.Text = ms.ToString();
            }
        }


        private void UpdateForm_PingWatchdog(bool state) {
            if (this.InvokeRequired) {
                BeginInvoke(new Action<bool>(UpdateForm_PingWatchdog), state);
            } else {
                if (state == true) {
                } else {
                }
            }
        }



        /// <summary>
        /// Handle all actions (PropertyChanges) incoming from the ViewModel
        /// The strings are automagically created from the ViemModel names. 
        /// Are used to call appropriate Update.. methods for each property.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The case strings must match the view model's property names exactly. Any unmatched
            // name is ignored, and each case reads the view model's current value rather than a
            // value carried in the event.
            switch (e.PropertyName) {
                case "Title":
                    UpdateForm_TitleText(vm.Title);
                    break;
                case "TimeString":
                    UpdateForm_TimeLabel(vm.TimeString);
                    break;
                case "MainTextInfo":
                    UpdateForm_ConsoleText(vm.MainTextInfo);
                    break;
                case "IsComPortOpen":
                    UpdateForm_ComConnectionStateLabel(vm.IsComPortOpen);
                    break;
                case "IsPipeClientConnected":
                    // A connection change both logs a console line and recolours the pipe label,
                    // so each transition is visible in both places.
                    if (vm.IsPipeClientConnected == true) {
                        UpdateForm_ConsoleText("PipeClient CONNECTED");
                        UpdateForm_PipeClientConnectionStateLabel(true);
                    } else {
                        UpdateForm_ConsoleText("PipeClient DISCONNECTED");
                        UpdateForm_PipeClientConnectionStateLabel(false);
                    }
                    break;
                case "IsSystemFailure":
                    // Only a true value acts. Application.Exit makes open forms close, which runs
                    // SmallForm_FormClosing and so detaches the handler and calls StopVM.
                    if (vm.IsSystemFailure == true) {
                        UpdateForm_ConsoleText("System failure - terminating...");
                        System.Windows.Forms.Application.Exit();
                    }
                    break;
                // This name is recognised but causes no change to the display.
                case "IsSaveConsoleTextToFile":
                    break;
                case "SequenceZero":
                    UpdateForm_SequenceZero(vm.SequenceZero);
                    break;
                case "PingStateA":
                    UpdateForm_PingALabel(vm.PingStateA);
                    break;
                case "PingStateB":
                    UpdateForm_PingBLabel(vm.PingStateB);
                    break;
                case "PingStateC":
                    UpdateForm_PingCLabel(vm.PingStateC);
                    break;
                case "PingStateD":
                    UpdateForm_PingDLabel(vm.PingStateD);
                    break;
                case "BackEndPingAckTime":
                    UpdateForm_BackEndPingTime(vm.BackEndPingAckTime);
                    break;
                case "IsPingWatchdog":
                    UpdateForm_PingWatchdog(vm.IsPingWatchdog);
                    break;
            }
        }



        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // The standard designer disposal pattern; because components is null here, only
            // base.Dispose does any work.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.txtConsole = new System.Windows.Forms.TextBox();
            this.lblTime = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.lblComConnectionState = new System.Windows.Forms.Label();
            this.lblPipeClientConnectionState = new System.Windows.Forms.Label();
            this.lblBackEndPingTime = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblPingD = new System.Windows.Forms.Label();
            this.lblPingC = new System.Windows.Forms.Label();
            this.lblPingB = new System.Windows.Forms.Label();
            this.lblPingA = new System.Windows.Forms.Label();
            this.lblSeq3 = new System.Windows.Forms.Label();
            this.lblSeq2 = new System.Windows.Forms.Label();
            this.lblSeq1 = new System.Windows.Forms.Label();
            this.lblSeq0 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtConsole
            // 
            this.txtConsole.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConsole.BackColor = System.Drawing.Color.Black;
            this.txtConsole.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtConsole.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtConsole.ForeColor = System.Drawing.Color.LimeGreen;
            this.txtConsole.Location = new System.Drawing.Point(0, 80);
            this.txtConsole.Multiline = true;
            this.txtConsole.Name = "txtConsole";
            this.txtConsole.ReadOnly = true;
            this.txtConsole.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtConsole.Size = new System.Drawing.Size(484, 180);
            this.txtConsole.TabIndex = 0;
            this.txtConsole.WordWrap = false;
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(9, 15);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(139, 13);
            this.lblTime.TabIndex = 1;
            this.lblTime.Text = "Time: 17/09/2017 11:11:11";
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(410, 52);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(62, 23);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // lblComConnectionState
            // 
            this.lblComConnectionState.BackColor = System.Drawing.Color.Gray;
            this.lblComConnectionState.Location = new System.Drawing.Point(156, 5);
            this.lblComConnectionState.Name = "lblComConnectionState";
            this.lblComConnectionState.Size = new System.Drawing.Size(146, 32);
            this.lblComConnectionState.TabIndex = 4;
            this.lblComConnectionState.Text = "CLOSED";
            this.lblComConnectionState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPipeClientConnectionState
            // 
            this.lblPipeClientConnectionState.BackColor = System.Drawing.Color.Red;
            this.lblPipeClientConnectionState.Location = new System.Drawing.Point(372, 5);
            this.lblPipeClientConnectionState.Name = "lblPipeClientConnectionState";
            this.lblPipeClientConnectionState.Size = new System.Drawing.Size(100, 32);
            this.lblPipeClientConnectionState.TabIndex = 8;
            this.lblPipeClientConnectionState.Text = "PipeClientStream";
            this.lblPipeClientConnectionState.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblBackEndPingTime
            // 
            this.lblBackEndPingTime.AutoSize = true;
            this.lblBackEndPingTime.BackColor = System.Drawing.SystemColors.Control;
            this.lblBackEndPingTime.ForeColor = System.Drawing.Color.Blue;
            this.lblBackEndPingTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBackEndPingTime.Location = new System.Drawing.Point(308, 62);
            this.lblBackEndPingTime.Name = "lblBackEndPingTime";
            this.lblBackEndPingTime.Size = new System.Drawing.Size(42, 13);
            this.lblBackEndPingTime.TabIndex = 42;
            this.lblBackEndPingTime.Text = "timeMS";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Blue;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(188, 62);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(117, 13);
            this.label5.TabIndex = 41;
            this.label5.Text = "B.E. SERIAL Ping (ms):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(33, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 40;
            this.label4.Text = "Ping+Ack:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(8, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 13);
            this.label3.TabIndex = 39;
            this.label3.Text = "SequenceZero:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPingD
            // 
            this.lblPingD.BackColor = System.Drawing.SystemColors.Control;
            this.lblPingD.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPingD.Location = new System.Drawing.Point(158, 62);
            this.lblPingD.Name = "lblPingD";
            this.lblPingD.Size = new System.Drawing.Size(20, 13);
            this.lblPingD.TabIndex = 38;
            this.lblPingD.Text = "D";
            this.lblPingD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPingC
            // 
            this.lblPingC.BackColor = System.Drawing.SystemColors.Control;
            this.lblPingC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPingC.Location = new System.Drawing.Point(136, 62);
            this.lblPingC.Name = "lblPingC";
            this.lblPingC.Size = new System.Drawing.Size(20, 13);
            this.lblPingC.TabIndex = 37;
            this.lblPingC.Text = "C";
            this.lblPingC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPingB
            // 
            this.lblPingB.BackColor = System.Drawing.SystemColors.Control;
            this.lblPingB.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPingB.Location = new System.Drawing.Point(114, 62);
            this.lblPingB.Name = "lblPingB";
            this.lblPingB.Size = new System.Drawing.Size(20, 13);
            this.lblPingB.TabIndex = 36;
            this.lblPingB.Text = "B";
            this.lblPingB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblPingA
            // 
            this.lblPingA.BackColor = System.Drawing.SystemColors.Control;
            this.lblPingA.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPingA.Location = new System.Drawing.Point(92, 62);
            this.lblPingA.Name = "lblPingA";
            this.lblPingA.Size = new System.Drawing.Size(20, 13);
            this.lblPingA.TabIndex = 35;
            this.lblPingA.Text = "A";
            this.lblPingA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSeq3
            // 
            this.lblSeq3.BackColor = System.Drawing.SystemColors.Control;
            this.lblSeq3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSeq3.Location = new System.Drawing.Point(158, 47);
            this.lblSeq3.Name = "lblSeq3";
            this.lblSeq3.Size = new System.Drawing.Size(20, 13);
            this.lblSeq3.TabIndex = 34;
            this.lblSeq3.Text = "3";
            this.lblSeq3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSeq2
            // 
            this.lblSeq2.BackColor = System.Drawing.SystemColors.Control;
            this.lblSeq2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSeq2.Location = new System.Drawing.Point(136, 47);
            this.lblSeq2.Name = "lblSeq2";
            this.lblSeq2.Size = new System.Drawing.Size(20, 13);
            this.lblSeq2.TabIndex = 33;
            this.lblSeq2.Text = "2";
            this.lblSeq2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSeq1
            // 
            this.lblSeq1.BackColor = System.Drawing.SystemColors.Control;
            this.lblSeq1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSeq1.Location = new System.Drawing.Point(114, 47);
            this.lblSeq1.Name = "lblSeq1";
            this.lblSeq1.Size = new System.Drawing.Size(20, 13);
            this.lblSeq1.TabIndex = 32;
            this.lblSeq1.Text = "1";
            this.lblSeq1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSeq0
            // 
            this.lblSeq0.BackColor = System.Drawing.SystemColors.Control;
            this.lblSeq0.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSeq0.Location = new System.Drawing.Point(92, 47);
            this.lblSeq0.Name = "lblSeq0";
            this.lblSeq0.Size = new System.Drawing.Size(20, 13);
            this.lblSeq0.TabIndex = 31;
            this.lblSeq0.Text = "0";
            this.lblSeq0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SmallForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 261);
            this.Controls.Add(this.lblBackEndPingTime);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblPingD);
            this.Controls.Add(this.lblPingC);
            this.Controls.Add(this.lblPingB);
            this.Controls.Add(this.lblPingA);
            this.Controls.Add(this.lblSeq3);
            this.Controls.Add(this.lblSeq2);
            this.Controls.Add(this.lblSeq1);
            this.Controls.Add(this.lblSeq0);
            this.Controls.Add(this.lblPipeClientConnectionState);
            this.Controls.Add(this.lblComConnectionState);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.txtConsole);
            this.MinimumSize = new System.Drawing.Size(500, 240);
            this.Name = "SmallForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "USB Potentiometer BackEnd";
            this.Activated += new System.EventHandler(this.SmallForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SmallForm_FormClosing);
            this.Load += new System.EventHandler(this.SmallForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
