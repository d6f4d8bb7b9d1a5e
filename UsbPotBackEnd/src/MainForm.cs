/*
 * Mirrors the state of a MainViewModel onto a window that is kept hidden, and forwards the two
 * pipe buttons to the view model's commands. The view model raises PropertyChanged.
 * vm_PropertyChanged picks the matching UpdateForm method by property name, and that method reads
 * the new value from the view model. Each UpdateForm method re-queues itself on the UI thread with
 * BeginInvoke when it is called from another thread, so the view model may raise events from any
 * thread. The lifecycle has a fixed order: the constructor stores the view model, Load subscribes
 * and starts it, and FormClosing unsubscribes, stops it and waits one second.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UsbPotBackEndLib;

namespace UsbPotBackEnd
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set once in the constructor and read by every handler and UpdateForm method. The form
        /// only listens to it between Load and FormClosing, so changes raised outside that span are
        /// not shown.
        /// </summary>
        private MainViewModel vm;


        public MainForm(MainViewModel mainViewModel)
        {
            this.InitializeComponent();

            // Borderless, not in the taskbar, minimized, invisible and fully transparent, so the
            // window stays out of sight even when something tries to show it. Load and Activated
            // call Hide as well.
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.WindowState = FormWindowState.Minimized;
            this.Visible = false;
            this.Opacity = 0;

            vm = mainViewModel;

            // The window handle does not exist yet, so InvokeRequired is false and the label is
            // set directly on the constructing thread.
            this.UpdateFormTimeLabel(System.DateTime.Now.ToString());
        }


        /// <summary>
        /// Any activation, for example from Alt+Tab or a forced Show, hides the window again at
        /// once.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            this.Hide();
        }


        private void MainForm_Load(object sender, EventArgs e)
        {
            this.Hide();
            // The form subscribes before StartVM, so property changes raised while the view model
            // starts still reach the labels.
            vm.PropertyChanged += vm_PropertyChanged;
            vm.StartVM();  //ViewModel
        }


        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosing already runs on the UI thread, so Invoke runs HideForm right away,
            // before the rest of the shutdown.
            this.Invoke(new Action(this.HideForm));

            this.UpdateFormConsoleText("*** SYSTEM FAILURE");

            // The form unsubscribes before StopVM, so property changes raised during shutdown do
            // not update controls that are being closed. The Sleep then blocks the UI thread for
            // one second before the close goes on.
            vm.PropertyChanged -= vm_PropertyChanged;
            vm.StopVM();
            System.Threading.Thread.Sleep(1000);
        }


        private void HideForm()
        {
            this.Hide();
        }



        private void ButtonClearClicked(object sender, EventArgs e)
        {
            this.txtConsole.Clear();
        }

        private void ButtonConnectClicked(object sender, EventArgs e)
        {
            vm.ConnectPipeCommand.Execute(null);
        }

        private void ButtonDisconnectClicked(object sender, EventArgs e)
        {
            vm.TeardownPipeCommand.Execute(null);
        }


        /// <summary>
        /// Appends one line ending in CRLF, then moves the caret to the end and scrolls there, so
        /// the newest line stays visible. BeginInvoke posts the call and returns without waiting.
        /// Posted lines keep their order in the message queue.
        /// </summary>
        private void UpdateFormConsoleText(string txt)
        {
            if (txtConsole.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(this.UpdateFormConsoleText), txt);
            }
            else
            {
                txtConsole.AppendText(txt + "\r\n");
                txtConsole.SelectionStart = txtConsole.Text.Length;
                this.txtConsole.ScrollToCaret();
            }
        }

        private void UpdateFormTimeLabel(string txt)
        {
            // This tests txtConsole rather than lblTime. Both belong to this form, so they share
            // its UI thread.
            if (txtConsole.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(this.UpdateFormTimeLabel), txt);
            }
            else
            {
                lblTime.Text = "Time: " + txt;
            }
        }


        private void UpdateFormTitleText(string txt)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(this.UpdateFormTitleText), txt);
            }
            else
            {
                this.Text = txt;
            }
        }


        /// <summary>
        /// True shows the port name with "OPENED" on green, and false shows CLOSED on gray.
        /// SelectedComPort is read when the UI thread runs this method, not when the event was
        /// raised. On close, all four sequence cells and all four ping cells are also reset to the
        /// default color, because their last values no longer apply.
        /// </summary>
        private void UpdateFormComConnectionStateLabel(bool state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(this.UpdateFormComConnectionStateLabel), state);
            }
            else
            {
                string cps = vm.SelectedComPort;
                if (state == true)
                {
                    lblComConnectionState.Text = cps + " - OPENED";
                    lblComConnectionState.BackColor = Color.LimeGreen;
                }
                else
                {
                    lblComConnectionState.Text = "CLOSED";
                    lblComConnectionState.BackColor = Color.Gray;

                    lblSeq0.BackColor = SystemColors.Control;
                    lblSeq1.BackColor = SystemColors.Control;
                    lblSeq2.BackColor = SystemColors.Control;
                    lblSeq3.BackColor = SystemColors.Control;
                    lblPingA.BackColor = SystemColors.Control;
                    lblPingB.BackColor = SystemColors.Control;
                    lblPingC.BackColor = SystemColors.Control;
                    lblPingD.BackColor = SystemColors.Control;
                }
            }
        }


        /// <summary>
        /// True shows "PipeClientStream" on orange, and false shows "PipeServerStream" on red.
        /// </summary>
        private void UpdateFormPipeClientConnectionStateLabel(bool state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(this.UpdateFormPipeClientConnectionStateLabel), state);
            }
            else
            {
                if (state == true)
                {
                    lblPipeClientConnectionState.Text = "PipeClientStream";
                    lblPipeClientConnectionState.BackColor = Color.Orange;
                }
                else
                {
                    lblPipeClientConnectionState.Text = "PipeServerStream";
                    lblPipeClientConnectionState.BackColor = Color.Red;
                }
            }
        }


        /// <summary>
        /// Highlights exactly one of the four sequence cells. For example, 2 turns lblSeq2 silver
        /// and sets 0, 1 and 3 to the default color. Any value outside 0 to 3 clears all four
        /// cells.
        /// </summary>
        private void UpdateFormSequenceZero(int sequence)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(this.UpdateFormSequenceZero), sequence);
            }
            else
            {
                switch (sequence)
                {
                    case 0:
                        lblSeq0.BackColor = Color.Silver;
                        lblSeq1.BackColor = SystemColors.Control;
                        lblSeq2.BackColor = SystemColors.Control;
                        lblSeq3.BackColor = SystemColors.Control;
                        break;

                    case 1:
                        lblSeq0.BackColor = SystemColors.Control;
                        lblSeq1.BackColor = Color.Silver;
                        lblSeq2.BackColor = SystemColors.Control;
                        lblSeq3.BackColor = SystemColors.Control;
                        break;

                    case 2:
                        lblSeq0.BackColor = SystemColors.Control;
                        lblSeq1.BackColor = SystemColors.Control;
                        lblSeq2.BackColor = Color.Silver;
                        lblSeq3.BackColor = SystemColors.Control;
                        break;

                    case 3:
                        lblSeq0.BackColor = SystemColors.Control;
                        lblSeq1.BackColor = SystemColors.Control;
                        lblSeq2.BackColor = SystemColors.Control;
                        lblSeq3.BackColor = Color.Silver;
                        break;

                    default:
                        lblSeq0.BackColor = SystemColors.Control;
                        lblSeq1.BackColor = SystemColors.Control;
                        lblSeq2.BackColor = SystemColors.Control;
                        lblSeq3.BackColor = SystemColors.Control;
                        break;
                }
            }
        }


        /// <summary>
        /// Maps the ping state to a color: 1 gives red, 2 gives LimeGreen, and 0 or any other value
        /// gives the default control color. The B, C and D methods below use the same mapping on
        /// their own label.
        /// </summary>
        private void UpdateFormPingALabel(int state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(this.UpdateFormPingALabel), state);
            }
            else
            {
                switch (state)
                {
                    case 0:
                        this.lblPingA.BackColor = SystemColors.Control;
                        break;

                    case 1:
                        this.lblPingA.BackColor = Color.Red;
                        break;

                    case 2:
                        this.lblPingA.BackColor = Color.LimeGreen;
                        break;

                    default:
                        this.lblPingA.BackColor = SystemColors.Control;
                        break;
                }
            }
        }

        private void UpdateFormPingBLabel(int state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(this.UpdateFormPingBLabel), state);
            }
            else
            {
                switch (state)
                {
                    case 0:
                        this.lblPingB.BackColor = SystemColors.Control;
                        break;

                    case 1:
                        this.lblPingB.BackColor = Color.Red;
                        break;

                    case 2:
                        this.lblPingB.BackColor = Color.LimeGreen;
                        break;

                    default:
                        this.lblPingB.BackColor = SystemColors.Control;
                        break;
                }
            }
        }

        private void UpdateFormPingCLabel(int state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(this.UpdateFormPingCLabel), state);
            }
            else
            {
                switch (state)
                {
                    case 0:
                        this.lblPingC.BackColor = SystemColors.Control;
                        break;

                    case 1:
                        this.lblPingC.BackColor = Color.Red;
                        break;

                    case 2:
                        this.lblPingC.BackColor = Color.LimeGreen;
                        break;

                    default:
                        this.lblPingC.BackColor = SystemColors.Control;
                        break;
                }
            }
        }

        private void UpdateFormPingDLabel(int state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(this.UpdateFormPingDLabel), state);
            }
            else
            {
                switch (state)
                {
                    case 0:
                        this.lblPingD.BackColor = SystemColors.Control;
                        break;

                    case 1:
                        this.lblPingD.BackColor = Color.Red;
                        break;

                    case 2:
                        this.lblPingD.BackColor = Color.LimeGreen;
                        break;

                    default:
                        this.lblPingD.BackColor = SystemColors.Control;
                        break;
                }
            }
        }


        /// <summary>
        /// Shows the raw millisecond count with no unit or formatting, for example 42 becomes "42".
        /// </summary>
        private void UpdateFormBackEndPingTime(Int64 ms)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<Int64>(this.UpdateFormBackEndPingTime), ms);
            }
            else
            {
                this.lblBackEndPingTime.Text = ms.ToString();
            }
        }


        /// <summary>
        /// True shows the watchdog cell in yellow, and false sets it back to silver.
        /// </summary>
        private void UpdateFormPingWatchdog(bool state)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(this.UpdateFormPingWatchdog), state);
            }
            else
            {
                if (state == true)
                {
                    lblPingWatchdog.BackColor = Color.Yellow;
                }
                else
                {
                    lblPingWatchdog.BackColor = Color.Silver;
                }
            }
        }


        /// <summary>
        /// The case strings must match the view model's property names exactly. A renamed property
        /// falls through silently, and any name not listed is ignored. Each case reads the current
        /// value from vm instead of the event arguments, so a value that changes again before the
        /// UI thread runs is shown at its latest state.
        /// </summary>
        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Title":
                    this.UpdateFormTitleText(vm.Title);
                    break;

                case "TimeString":
                    this.UpdateFormTimeLabel(vm.TimeString);
                    break;

                case "MainTextInfo":
                    this.UpdateFormConsoleText(vm.MainTextInfo);
                    break;

                case "IsComPortOpen":
                    this.UpdateFormComConnectionStateLabel(vm.IsComPortOpen);
                    break;

                // The log line and the label update are posted one after the other, so the console
                // entry is queued before the color change.
                case "IsPipeClientConnected":
                    if (vm.IsPipeClientConnected == true)
                    {
                        this.UpdateFormConsoleText("PipeClient CONNECTED");
                        this.UpdateFormPipeClientConnectionStateLabel(true);
                    }
                    else
                    {
                        this.UpdateFormConsoleText("PipeClient DISCONNECTED");
                        this.UpdateFormPipeClientConnectionStateLabel(false);
                    }
                    break;

                case "IsSystemFailure":
                    // Application.Exit raises FormClosing on this form, and FormClosing stops the
                    // view model.
                    if (vm.IsSystemFailure == true)
                    {
                        Application.Exit();
                    }
                    break;

                case "IsSaveConsoleTextToFile":
                    break;

                case "SequenceZero":
                    this.UpdateFormSequenceZero(vm.SequenceZero);
                    break;

                case "PingStateA":
                    this.UpdateFormPingALabel(vm.PingStateA);
                    break;

                case "PingStateB":
                    this.UpdateFormPingBLabel(vm.PingStateB);
                    break;

                case "PingStateC":
                    this.UpdateFormPingCLabel(vm.PingStateC);
                    break;

                case "PingStateD":
                    this.UpdateFormPingDLabel(vm.PingStateD);
                    break;

                case "BackEndPingAckTime":
                    this.UpdateFormBackEndPingTime(vm.BackEndPingAckTime);
                    break;
                case "IsPingWatchdog":
                    this.UpdateFormPingWatchdog(vm.IsPingWatchdog);
                    break;
            }
        }

    }
}
