/*
 * Runs a modal settings dialog for a connected device. It shows the device name, firmware version
 * and memory state, and collects a new name and whether to commit a wiper value to memory. The
 * constructor subscribes to the view model's PropertyChanged; vm_PropertyChanged then routes each
 * named property to an UpdateForm_* method, which re-posts itself onto the UI thread before
 * touching controls. nextAddress, set from the last programmed address, and isCommit, set by the
 * commit checkbox, feed SetCommitState and UpdateForm_NewSettingsDetected, which rebuild the
 * warning and pending-changes labels. After the dialog closes, callers read DeviceName, WiperValue
 * and CommitWiperValueToMemory; FormClosing removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace UsbPot
{
    /// <summary>
    /// The OK and Cancel buttons set DialogResult, so ShowDialog returns OK or Cancel without any
    /// click handler here; the result is what tells the caller whether to apply the properties.
    /// </summary>
    public class SettingsDialog : Form
    {
        // Main view model
        private UsbPotLib.MainViewModel vm;

        // GDI/winforms
        public string DeviceName { get { return txtDeviceName.Text; } set { txtDeviceName.Text = value; } }
        /// <summary>
        /// Returns the label's text as shown. That label is made visible only when the dialog opens
        /// while the view model is busy.
        /// </summary>
        public string WiperValue { get { return lblCurrentWiperValue.Text; } set { lblCurrentWiperValue.Text = value; } }
        /// <summary>
        /// Writing this property changes only the flag. It does not update the commit checkbox, the
        /// write warning or the pending-changes message.
        /// </summary>
        public bool CommitWiperValueToMemory { get { return isCommit; } set { isCommit = value; } }


        // Declare the busy control
        BusyUserControl busyCtrl = null;

        /// <summary>
        /// Set only through SetCommitState; UpdateForm_NewSettingsDetected reads it to decide
        /// whether "Memory" is pending.
        /// </summary>
        private bool isCommit = false;
        /// <summary>
        /// One past the last programmed address. It is 0 until the view model reports an address; a
        /// report of 4 makes it 5, and a report of 19 makes it 20.
        /// </summary>
        private int nextAddress = 0;



        /// <summary>
        /// mainViewModel is dereferenced immediately, so it must not be null.
        /// </summary>
        public SettingsDialog(UsbPotLib.MainViewModel mainViewModel)
        {
            // Must run first, because every later line reads or writes controls that it creates.
            InitializeComponent();

            this.Icon = UsbPot.Properties.Resources.MyNewAppIcon;

            // To see gdi screen layout:
            this.ClientSize = new System.Drawing.Size(600, 400);


            // Attach to main VM and register for its changes
            this.vm = mainViewModel;
            // Unsubscribed in Form_FormClosing; without that, the view model's event would keep
            // this form reachable and keep calling into its controls after close.
            this.vm.PropertyChanged += vm_PropertyChanged;


            // Reflected window caption
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            System.Version v = a.GetName().Version;
            string ver = v.ToString(3);
            this.Text = this.Text + " - UsbPot " + ver + " " + vm.ConfigInfo;

            this.ActiveControl = label1;

            // Checked already starts false, so no CheckedChanged fires here; the memory group is
            // therefore disabled explicitly on the next line.
            chkMemoryAccess.Checked = false;
            grpMemory.Enabled = false;

            // Clears the designer's placeholder texts; the view model's later property
            // notifications fill these in.
            lblNewSettingsDetected.Text = "";
            lblFirmwareVersion.Text = "";
            lblLastWrittenAddress.Text = "";
            lblLastWrittenValue.Text = "";
            lblDefaultWiperValue.Text = "";
            lblMaxNameSizeMsg.Visible = false;
            lblWriteWarning.Visible = false;
            lblCurrentWiperValue.Visible = false;
            chkCommitToMemory.Visible = false;
            lblDefaultWiperValueMessage.Visible = false;

            // The wiper value, commit checkbox and power-on message are shown only when the dialog
            // opens while the view model is busy. In that case a busy overlay is also laid over
            // panel1 until UpdateForm_SettingsBusy(false) removes it.
            if (this.vm.IsSettingsBusy)
            {

                lblCurrentWiperValue.Visible = true;
                chkCommitToMemory.Visible = true;
                lblDefaultWiperValueMessage.Visible = true;

                // Create busy control
                busyCtrl = new BusyUserControl();

                // Set the tag so we can easily find it later
                busyCtrl.Tag = "busyControlTag";

                // Add it to the panel
                panel1.Controls.Add(busyCtrl);


                // Bring the busy control to front
                foreach (Control c in panel1.Controls)
                {
                    // Find control using tag
                    if ((string)c.Tag == "busyControlTag")
                    {
                        // Bring it to front
                        c.BringToFront();
                    }
                }

            }

            // Disable panel if comport is closed
            if (vm.IsComPortOpen == false)
            {
                // Disabling panel1 makes every control inside it inert. The OK/Cancel buttons sit
                // in panel2 and stay usable.
                panel1.Enabled = false;
            }

        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        // Closing event
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches before the controls are disposed, so later view-model notifications no
            // longer reach this form.
            this.vm.PropertyChanged -= vm_PropertyChanged;
        }

        private void chkMemoryAccess_CheckedChanged(object sender, EventArgs e)
        {
            // Memory settings are editable only while this box is checked. Unchecking it also
            // drops any pending commit.
            if (chkMemoryAccess.Checked)
            {
                grpMemory.Enabled = true;
            }
            else
            {
                grpMemory.Enabled = false;
                // If the commit box was checked, setting Checked to false raises its
                // CheckedChanged, which calls SetCommitState(false) a second time with the same
                // result.
                SetCommitState(false);
                chkCommitToMemory.Checked = false;
            }
        }

        // Updates New Settings available messages
        // cant restrict length using gdi text box
        private void txtDeviceName_TextChanged(object sender, EventArgs e)
        {
            // Edits are ignored while the view model is busy. Text written by UpdateForm_DevName
            // also raises this event, so a name pushed from the view model reruns the comparison
            // too.
            if (vm.IsSettingsBusy == false)
            {
                // Show 20 char max message
                lblMaxNameSizeMsg.Visible = true;

                UpdateForm_NewSettingsDetected();
            }
        }

        private void btnReadCtrlReg_Click(object sender, EventArgs e)
        {
            // Executes the view model's command with a null parameter; whatever it reads arrives
            // back through PropertyChanged.
            vm.ReadCtrlRegCommand.Execute(null);
        }

        private void btnWriteCtrlReg_Click(object sender, EventArgs e)
        {
            // Passes a fixed byte argument of 3 to the write command.
            vm.WriteCtrlRegCommand.Execute((byte)3);
        }

        private void chkCommitToMemory_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps isCommit and the warning label in step with the checkbox.
            if (this.chkCommitToMemory.Checked)
            {
                SetCommitState(true);
            }
            else
            {
                SetCommitState(false);
            }
        }
        /// <summary>
        /// Sets the commit flag, shows or hides the write warning, and then refreshes the
        /// pending-changes message.
        /// </summary>
        private void SetCommitState(bool commitState)
        {
            if (commitState)
            {
                isCommit = true;

                // Valid targets are addresses 0 to 19, matching the twenty address labels. With a
                // last address of 7, the warning reads "WRITE TO ADDRESS: 8"; with 19, nextAddress
                // is 20 and it reads "MEMORY FULL". isCommit stays true in the invalid and full
                // cases.
                if (nextAddress < 0)
                {
                    lblWriteWarning.Text = "ADDRESS INVALID";
                }
                else if (nextAddress > 19)
                {
                    lblWriteWarning.Text = "MEMORY FULL";
                }
                else
                {
                    lblWriteWarning.Text = "WRITE TO ADDRESS: " + nextAddress.ToString();
                }

                lblWriteWarning.Visible = true;
            }
            else
            {
                isCommit = false;

                lblWriteWarning.Visible = false;
            }

            // Called on both branches, so clearing the commit also removes "Memory" from the
            // pending message.
            UpdateForm_NewSettingsDetected();
        }


        /// <summary>
        /// Recomputes the pending-changes text from the current state rather than tracking
        /// individual edits. It is called after name edits and commit toggles.
        /// </summary>
        private void UpdateForm_NewSettingsDetected()
        {
            bool nameChanged = false;
            bool commitChanged = false;
            string msg = "";

            // Exact, case-sensitive string comparison. The text box never returns null, so a null
            // DevName counts as a change even when the box is empty.
            if (DeviceName != vm.DevName)
            {
                nameChanged = true;
            }

            if (isCommit == true)
            {
                commitChanged = true;
            }

            // Example: an edited name with commit checked gives "Name, Memory"; commit alone gives
            // "Memory"; neither leaves msg empty and takes the else branch below.
            if (nameChanged && commitChanged)
            {
                msg = "Name, Memory";
            }
            else if (nameChanged)
            {
                msg = "Name";
            }
            else if (commitChanged)
            {
                msg = "Memory";
            }
            else
            {
                // None
            }

            if (nameChanged || commitChanged)
            {
                string statusMsg = "Pending modifications: " + msg + "\r\n" +
                "Click [OK] to Apply, [Cancel] to Ignore.";

                lblNewSettingsDetected.Text = statusMsg;
                lblNewSettingsDetected.ForeColor = System.Drawing.Color.Red;
                // Moves the label up from its designer position so that the two-line message fits
                // in the bottom panel. It is not moved back when the text is cleared.
                lblNewSettingsDetected.Location = new System.Drawing.Point(24, 12);
            }
            else
            {
                lblNewSettingsDetected.Text = string.Empty;
            }
        }

        private void UpdateForm_DevName(string devName)
        {
            // When called from a non-UI thread, BeginInvoke queues this same method on the UI
            // thread and returns without waiting. On that second pass InvokeRequired is false and
            // the control is written. BeginInvoke needs the form's window handle to exist.
            if (this.InvokeRequired)
            {
                // In case called from a different thread than gui thread                
                this.BeginInvoke(new Action<string>(UpdateForm_DevName), devName);
            }
            else
            {
                // Raises txtDeviceName_TextChanged, which can show the length hint and recompute
                // the pending message.
                this.txtDeviceName.Text = devName;
            }
        }
        private void UpdateForm_DevFwVersion(string devFwVersion)
        {
            if (this.InvokeRequired)
            {
                // In case called from a different thread than gui thread                
                this.BeginInvoke(new Action<string>(UpdateForm_DevFwVersion), devFwVersion);
            }
            else
            {
                // Same marshalling pattern as UpdateForm_DevName; only the firmware label changes.
                this.lblFirmwareVersion.Text = devFwVersion;
            }
        }

        private void UpdateForm_SettingsBusy(bool isBusy)
        {
            if (this.InvokeRequired)
            {
                // In case called from a different thread than gui thread                
                this.BeginInvoke(new Action<bool>(UpdateForm_SettingsBusy), isBusy);
            }
            else
            {
                // Removes and disposes the busy overlay added in the constructor once the view
                // model reports it is no longer busy. Only the false transition is handled, and
                // only when the overlay was added (the dialog opened busy).
                if (isBusy == false && busyCtrl != null)
                {
                    // Remove busy control
                    panel1.Controls.Remove(busyCtrl);
                    busyCtrl.Dispose();
                }
            }
        }

        /// <summary>
        /// Turns the last programmed address into nextAddress and a 20-cell strip in which used
        /// addresses are red and free ones silver.
        /// </summary>
        private void UpdateForm_LastProgrammedAddress(int lastAddress)
        {
            if (this.InvokeRequired)
            {
                // In case called from a different thread than gui thread                
                this.BeginInvoke(new Action<int>(UpdateForm_LastProgrammedAddress), lastAddress);
            }
            else
            {
                // Computed before the branch, so it is updated even for negative inputs: -1 gives
                // 0, and -5 gives -4, which SetCommitState reports as "ADDRESS INVALID".
                nextAddress = lastAddress + 1;

                // Any negative address clears the address text and greys every cell.
                if (lastAddress < 0)
                {
                    lblLastWrittenAddress.Text = "";

                    lblAddress0.BackColor = System.Drawing.Color.Silver;
                    lblAddress1.BackColor = System.Drawing.Color.Silver;
                    lblAddress2.BackColor = System.Drawing.Color.Silver;
                    lblAddress3.BackColor = System.Drawing.Color.Silver;
                    lblAddress4.BackColor = System.Drawing.Color.Silver;
                    lblAddress5.BackColor = System.Drawing.Color.Silver;
                    lblAddress6.BackColor = System.Drawing.Color.Silver;
                    lblAddress7.BackColor = System.Drawing.Color.Silver;
                    lblAddress8.BackColor = System.Drawing.Color.Silver;
                    lblAddress9.BackColor = System.Drawing.Color.Silver;
                    lblAddress10.BackColor = System.Drawing.Color.Silver;
                    lblAddress11.BackColor = System.Drawing.Color.Silver;
                    lblAddress12.BackColor = System.Drawing.Color.Silver;
                    lblAddress13.BackColor = System.Drawing.Color.Silver;
                    lblAddress14.BackColor = System.Drawing.Color.Silver;
                    lblAddress15.BackColor = System.Drawing.Color.Silver;
                    lblAddress16.BackColor = System.Drawing.Color.Silver;
                    lblAddress17.BackColor = System.Drawing.Color.Silver;
                    lblAddress18.BackColor = System.Drawing.Color.Silver;
                    lblAddress19.BackColor = System.Drawing.Color.Silver;

                }
                else
                {
                    lblLastWrittenAddress.Text = lastAddress.ToString();


                    // Cell i turns red exactly when i <= lastAddress. For 2, cells 0–2 are red and
                    // 3–19 silver; any value of 19 or more paints all twenty red. The first test
                    // is always true in this branch.
                    if (0 <= lastAddress)
                    {
                        lblAddress0.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress0.BackColor = System.Drawing.Color.Silver;
                    }
                    if (1 <= lastAddress)
                    {
                        lblAddress1.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress1.BackColor = System.Drawing.Color.Silver;
                    }
                    if (2 <= lastAddress)
                    {
                        lblAddress2.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress2.BackColor = System.Drawing.Color.Silver;
                    }
                    if (3 <= lastAddress)
                    {
                        lblAddress3.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress3.BackColor = System.Drawing.Color.Silver;
                    }
                    if (4 <= lastAddress)
                    {
                        lblAddress4.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress4.BackColor = System.Drawing.Color.Silver;
                    }
                    if (5 <= lastAddress)
                    {
                        lblAddress5.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress5.BackColor = System.Drawing.Color.Silver;
                    }
                    if (6 <= lastAddress)
                    {
                        lblAddress6.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress6.BackColor = System.Drawing.Color.Silver;
                    }
                    if (7 <= lastAddress)
                    {
                        lblAddress7.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress7.BackColor = System.Drawing.Color.Silver;
                    }
                    if (8 <= lastAddress)
                    {
                        lblAddress8.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress8.BackColor = System.Drawing.Color.Silver;
                    }
                    if (9 <= lastAddress)
                    {
                        lblAddress9.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress9.BackColor = System.Drawing.Color.Silver;
                    }
                    if (10 <= lastAddress)
                    {
                        lblAddress10.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress10.BackColor = System.Drawing.Color.Silver;
                    }
                    if (11 <= lastAddress)
                    {
                        lblAddress11.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress11.BackColor = System.Drawing.Color.Silver;
                    }
                    if (12 <= lastAddress)
                    {
                        lblAddress12.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress12.BackColor = System.Drawing.Color.Silver;
                    }
                    if (13 <= lastAddress)
                    {
                        lblAddress13.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress13.BackColor = System.Drawing.Color.Silver;
                    }
                    if (14 <= lastAddress)
                    {
                        lblAddress14.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress14.BackColor = System.Drawing.Color.Silver;
                    }
                    if (15 <= lastAddress)
                    {
                        lblAddress15.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress15.BackColor = System.Drawing.Color.Silver;
                    }
                    if (16 <= lastAddress)
                    {
                        lblAddress16.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress16.BackColor = System.Drawing.Color.Silver;
                    }
                    if (17 <= lastAddress)
                    {
                        lblAddress17.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress17.BackColor = System.Drawing.Color.Silver;
                    }
                    if (18 <= lastAddress)
                    {
                        lblAddress18.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress18.BackColor = System.Drawing.Color.Silver;
                    }
                    if (19 <= lastAddress)
                    {
                        lblAddress19.BackColor = System.Drawing.Color.Red;
                    }
                    else
                    {
                        lblAddress19.BackColor = System.Drawing.Color.Silver;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the last written value and mirrors it as the default wiper value.
        /// </summary>
        private void UpdateForm_LastProgrammedValue(int lastValue)
        {
            if (this.InvokeRequired)
            {
                // In case called from a different thread than gui thread                
                this.BeginInvoke(new Action<int>(UpdateForm_LastProgrammedValue), lastValue);
            }
            else
            {
                // Only -1 takes this branch, showing a blank last value and a fixed default of
                // "512". Other negative numbers are shown as written.
                if (lastValue == -1)
                {
                    lblLastWrittenValue.Text = "";
                    lblDefaultWiperValue.Text = "512";
                }
                else
                {
                    lblLastWrittenValue.Text = lastValue.ToString();
                    lblDefaultWiperValue.Text = lastValue.ToString();
                }
            }
        }

        // VM changes
        void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Cases match on exact property-name strings raised by the view model; any other name
            // is ignored. Each handler reads the current view-model value at handling time, not a
            // value carried by the event.
            switch (e.PropertyName)
            {
                case "IsSettingsBusy":
                    // May run on the thread that raised PropertyChanged; the UpdateForm_* methods
                    // handle the switch to the UI thread.
                    UpdateForm_SettingsBusy(vm.IsSettingsBusy);
                    break;
                case "DevName":
                    UpdateForm_DevName(vm.DevName);
                    break;
                case "DevFwVersion":
                    UpdateForm_DevFwVersion(vm.DevFwVersion);
                    break;
                case "LastProgrammedAddress":
                    UpdateForm_LastProgrammedAddress(vm.LastProgrammedAddress);
                    break;
                case "LastProgrammedValue":
                    UpdateForm_LastProgrammedValue(vm.LastProgrammedValue);
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Disposes the designer container when one exists. base.Dispose then disposes the child
        /// controls, including a busy overlay still in panel1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the control tree between SuspendLayout and ResumeLayout, so layout runs once at
        /// the end. Address cell i sits at x = 111 + 22·i, y = 70; cell 9 lands at 309. The
        /// constructor later shrinks the client area from 695×435 to 600×400. panel2, docked at the
        /// bottom and 60 high, then starts at y 340, exactly below panel1's 340-pixel height. The
        /// bottom-right anchors move the OK/Cancel buttons left by 95 to stay inside.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtDeviceName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkMemoryAccess = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblFirmwareVersion = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblMaxNameSizeMsg = new System.Windows.Forms.Label();
            this.grpMemory = new System.Windows.Forms.GroupBox();
            this.lblDefaultWiperValue = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblWriteWarning = new System.Windows.Forms.Label();
            this.chkCommitToMemory = new System.Windows.Forms.CheckBox();
            this.lblDefaultWiperValueMessage = new System.Windows.Forms.Label();
            this.lblLastWrittenAddress = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblCurrentWiperValue = new System.Windows.Forms.Label();
            this.lblLastWrittenValue = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblAddress18 = new System.Windows.Forms.Label();
            this.lblAddress19 = new System.Windows.Forms.Label();
            this.lblAddress0 = new System.Windows.Forms.Label();
            this.lblAddress1 = new System.Windows.Forms.Label();
            this.lblAddress17 = new System.Windows.Forms.Label();
            this.lblAddress2 = new System.Windows.Forms.Label();
            this.lblAddress16 = new System.Windows.Forms.Label();
            this.lblAddress3 = new System.Windows.Forms.Label();
            this.lblAddress15 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblAddress14 = new System.Windows.Forms.Label();
            this.lblAddress4 = new System.Windows.Forms.Label();
            this.lblAddress13 = new System.Windows.Forms.Label();
            this.lblAddress5 = new System.Windows.Forms.Label();
            this.lblAddress12 = new System.Windows.Forms.Label();
            this.lblAddress6 = new System.Windows.Forms.Label();
            this.lblAddress11 = new System.Windows.Forms.Label();
            this.lblAddress7 = new System.Windows.Forms.Label();
            this.lblAddress10 = new System.Windows.Forms.Label();
            this.lblAddress8 = new System.Windows.Forms.Label();
            this.lblAddress9 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblNewSettingsDetected = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpMemory.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // txtDeviceName
            // 
            this.txtDeviceName.Location = new System.Drawing.Point(57, 47);
            this.txtDeviceName.Name = "txtDeviceName";
            this.txtDeviceName.Size = new System.Drawing.Size(172, 20);
            this.txtDeviceName.TabIndex = 1;
            this.txtDeviceName.TextChanged += new System.EventHandler(this.txtDeviceName_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(10, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Current wiper value:";
            // 
            // chkMemoryAccess
            // 
            this.chkMemoryAccess.AutoSize = true;
            this.chkMemoryAccess.Location = new System.Drawing.Point(18, 111);
            this.chkMemoryAccess.Name = "chkMemoryAccess";
            this.chkMemoryAccess.Size = new System.Drawing.Size(135, 17);
            this.chkMemoryAccess.TabIndex = 5;
            this.chkMemoryAccess.Text = "Enable memory access";
            this.chkMemoryAccess.UseVisualStyleBackColor = true;
            this.chkMemoryAccess.CheckedChanged += new System.EventHandler(this.chkMemoryAccess_CheckedChanged);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(527, 19);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 9;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(608, 19);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 10;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.chkMemoryAccess);
            this.panel1.Controls.Add(this.grpMemory);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 340);
            this.panel1.TabIndex = 12;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblFirmwareVersion);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.lblMaxNameSizeMsg);
            this.groupBox1.Controls.Add(this.txtDeviceName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(18, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(561, 82);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "USB Device";
            // 
            // lblFirmwareVersion
            // 
            this.lblFirmwareVersion.AutoSize = true;
            this.lblFirmwareVersion.Location = new System.Drawing.Point(104, 23);
            this.lblFirmwareVersion.Name = "lblFirmwareVersion";
            this.lblFirmwareVersion.Size = new System.Drawing.Size(35, 13);
            this.lblFirmwareVersion.TabIndex = 4;
            this.lblFirmwareVersion.Text = "XXXX";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 23);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "Firmware version:";
            // 
            // lblMaxNameSizeMsg
            // 
            this.lblMaxNameSizeMsg.AutoSize = true;
            this.lblMaxNameSizeMsg.Location = new System.Drawing.Point(232, 50);
            this.lblMaxNameSizeMsg.Name = "lblMaxNameSizeMsg";
            this.lblMaxNameSizeMsg.Size = new System.Drawing.Size(166, 13);
            this.lblMaxNameSizeMsg.TabIndex = 2;
            this.lblMaxNameSizeMsg.Text = "(20 alphanumeric characters max)";
            // 
            // grpMemory
            // 
            this.grpMemory.Controls.Add(this.lblDefaultWiperValue);
            this.grpMemory.Controls.Add(this.label6);
            this.grpMemory.Controls.Add(this.lblWriteWarning);
            this.grpMemory.Controls.Add(this.chkCommitToMemory);
            this.grpMemory.Controls.Add(this.lblDefaultWiperValueMessage);
            this.grpMemory.Controls.Add(this.lblLastWrittenAddress);
            this.grpMemory.Controls.Add(this.label3);
            this.grpMemory.Controls.Add(this.lblCurrentWiperValue);
            this.grpMemory.Controls.Add(this.lblLastWrittenValue);
            this.grpMemory.Controls.Add(this.label5);
            this.grpMemory.Controls.Add(this.label2);
            this.grpMemory.Controls.Add(this.lblAddress18);
            this.grpMemory.Controls.Add(this.lblAddress19);
            this.grpMemory.Controls.Add(this.lblAddress0);
            this.grpMemory.Controls.Add(this.lblAddress1);
            this.grpMemory.Controls.Add(this.lblAddress17);
            this.grpMemory.Controls.Add(this.lblAddress2);
            this.grpMemory.Controls.Add(this.lblAddress16);
            this.grpMemory.Controls.Add(this.lblAddress3);
            this.grpMemory.Controls.Add(this.lblAddress15);
            this.grpMemory.Controls.Add(this.label4);
            this.grpMemory.Controls.Add(this.lblAddress14);
            this.grpMemory.Controls.Add(this.lblAddress4);
            this.grpMemory.Controls.Add(this.lblAddress13);
            this.grpMemory.Controls.Add(this.lblAddress5);
            this.grpMemory.Controls.Add(this.lblAddress12);
            this.grpMemory.Controls.Add(this.lblAddress6);
            this.grpMemory.Controls.Add(this.lblAddress11);
            this.grpMemory.Controls.Add(this.lblAddress7);
            this.grpMemory.Controls.Add(this.lblAddress10);
            this.grpMemory.Controls.Add(this.lblAddress8);
            this.grpMemory.Controls.Add(this.lblAddress9);
            this.grpMemory.Location = new System.Drawing.Point(18, 131);
            this.grpMemory.Name = "grpMemory";
            this.grpMemory.Size = new System.Drawing.Size(561, 190);
            this.grpMemory.TabIndex = 46;
            this.grpMemory.TabStop = false;
            this.grpMemory.Text = "Memory";
            // 
            // lblDefaultWiperValue
            // 
            this.lblDefaultWiperValue.AutoSize = true;
            this.lblDefaultWiperValue.Location = new System.Drawing.Point(108, 160);
            this.lblDefaultWiperValue.Name = "lblDefaultWiperValue";
            this.lblDefaultWiperValue.Size = new System.Drawing.Size(35, 13);
            this.lblDefaultWiperValue.TabIndex = 59;
            this.lblDefaultWiperValue.Text = "XXXX";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 160);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(101, 13);
            this.label6.TabIndex = 58;
            this.label6.Text = "Default wiper value:";
            // 
            // lblWriteWarning
            // 
            this.lblWriteWarning.BackColor = System.Drawing.Color.Red;
            this.lblWriteWarning.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWriteWarning.Location = new System.Drawing.Point(378, 25);
            this.lblWriteWarning.Name = "lblWriteWarning";
            this.lblWriteWarning.Size = new System.Drawing.Size(171, 23);
            this.lblWriteWarning.TabIndex = 57;
            this.lblWriteWarning.Text = "WRITE TO ADDRESS: X";
            this.lblWriteWarning.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chkCommitToMemory
            // 
            this.chkCommitToMemory.AutoSize = true;
            this.chkCommitToMemory.Location = new System.Drawing.Point(150, 29);
            this.chkCommitToMemory.Name = "chkCommitToMemory";
            this.chkCommitToMemory.Size = new System.Drawing.Size(226, 17);
            this.chkCommitToMemory.TabIndex = 56;
            this.chkCommitToMemory.Text = "Commit new default wiper value to memory";
            this.chkCommitToMemory.UseVisualStyleBackColor = true;
            this.chkCommitToMemory.CheckedChanged += new System.EventHandler(this.chkCommitToMemory_CheckedChanged);
            // 
            // lblDefaultWiperValueMessage
            // 
            this.lblDefaultWiperValueMessage.AutoSize = true;
            this.lblDefaultWiperValueMessage.Location = new System.Drawing.Point(147, 160);
            this.lblDefaultWiperValueMessage.Name = "lblDefaultWiperValueMessage";
            this.lblDefaultWiperValueMessage.Size = new System.Drawing.Size(134, 13);
            this.lblDefaultWiperValueMessage.TabIndex = 55;
            this.lblDefaultWiperValueMessage.Text = "(Value at device power-on)";
            // 
            // lblLastWrittenAddress
            // 
            this.lblLastWrittenAddress.AutoSize = true;
            this.lblLastWrittenAddress.ForeColor = System.Drawing.Color.Black;
            this.lblLastWrittenAddress.Location = new System.Drawing.Point(108, 95);
            this.lblLastWrittenAddress.Name = "lblLastWrittenAddress";
            this.lblLastWrittenAddress.Size = new System.Drawing.Size(35, 13);
            this.lblLastWrittenAddress.TabIndex = 54;
            this.lblLastWrittenAddress.Text = "XXXX";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(24, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 13);
            this.label3.TabIndex = 53;
            this.label3.Text = "Memory address:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCurrentWiperValue
            // 
            this.lblCurrentWiperValue.AutoSize = true;
            this.lblCurrentWiperValue.ForeColor = System.Drawing.Color.Black;
            this.lblCurrentWiperValue.Location = new System.Drawing.Point(108, 30);
            this.lblCurrentWiperValue.Name = "lblCurrentWiperValue";
            this.lblCurrentWiperValue.Size = new System.Drawing.Size(35, 13);
            this.lblCurrentWiperValue.TabIndex = 51;
            this.lblCurrentWiperValue.Text = "XXXX";
            // 
            // lblLastWrittenValue
            // 
            this.lblLastWrittenValue.AutoSize = true;
            this.lblLastWrittenValue.ForeColor = System.Drawing.Color.Black;
            this.lblLastWrittenValue.Location = new System.Drawing.Point(108, 119);
            this.lblLastWrittenValue.Name = "lblLastWrittenValue";
            this.lblLastWrittenValue.Size = new System.Drawing.Size(35, 13);
            this.lblLastWrittenValue.TabIndex = 50;
            this.lblLastWrittenValue.Text = "XXXX";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Location = new System.Drawing.Point(18, 119);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(93, 13);
            this.label5.TabIndex = 49;
            this.label5.Text = "Last written value:";
            // 
            // lblAddress18
            // 
            this.lblAddress18.BackColor = System.Drawing.Color.Silver;
            this.lblAddress18.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress18.Location = new System.Drawing.Point(507, 70);
            this.lblAddress18.Name = "lblAddress18";
            this.lblAddress18.Size = new System.Drawing.Size(20, 13);
            this.lblAddress18.TabIndex = 43;
            this.lblAddress18.Text = "18";
            this.lblAddress18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress19
            // 
            this.lblAddress19.BackColor = System.Drawing.Color.Silver;
            this.lblAddress19.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress19.Location = new System.Drawing.Point(529, 70);
            this.lblAddress19.Name = "lblAddress19";
            this.lblAddress19.Size = new System.Drawing.Size(20, 13);
            this.lblAddress19.TabIndex = 44;
            this.lblAddress19.Text = "19";
            this.lblAddress19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress0
            // 
            this.lblAddress0.BackColor = System.Drawing.Color.Silver;
            this.lblAddress0.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress0.Location = new System.Drawing.Point(111, 70);
            this.lblAddress0.Name = "lblAddress0";
            this.lblAddress0.Size = new System.Drawing.Size(20, 13);
            this.lblAddress0.TabIndex = 23;
            this.lblAddress0.Text = "0";
            this.lblAddress0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress1
            // 
            this.lblAddress1.BackColor = System.Drawing.Color.Silver;
            this.lblAddress1.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress1.Location = new System.Drawing.Point(133, 70);
            this.lblAddress1.Name = "lblAddress1";
            this.lblAddress1.Size = new System.Drawing.Size(20, 13);
            this.lblAddress1.TabIndex = 24;
            this.lblAddress1.Text = "1";
            this.lblAddress1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress17
            // 
            this.lblAddress17.BackColor = System.Drawing.Color.Silver;
            this.lblAddress17.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress17.Location = new System.Drawing.Point(485, 70);
            this.lblAddress17.Name = "lblAddress17";
            this.lblAddress17.Size = new System.Drawing.Size(20, 13);
            this.lblAddress17.TabIndex = 42;
            this.lblAddress17.Text = "17";
            this.lblAddress17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress2
            // 
            this.lblAddress2.BackColor = System.Drawing.Color.Silver;
            this.lblAddress2.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress2.Location = new System.Drawing.Point(155, 70);
            this.lblAddress2.Name = "lblAddress2";
            this.lblAddress2.Size = new System.Drawing.Size(20, 13);
            this.lblAddress2.TabIndex = 25;
            this.lblAddress2.Text = "2";
            this.lblAddress2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress16
            // 
            this.lblAddress16.BackColor = System.Drawing.Color.Silver;
            this.lblAddress16.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress16.Location = new System.Drawing.Point(463, 70);
            this.lblAddress16.Name = "lblAddress16";
            this.lblAddress16.Size = new System.Drawing.Size(20, 13);
            this.lblAddress16.TabIndex = 41;
            this.lblAddress16.Text = "16";
            this.lblAddress16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress3
            // 
            this.lblAddress3.BackColor = System.Drawing.Color.Silver;
            this.lblAddress3.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress3.Location = new System.Drawing.Point(177, 70);
            this.lblAddress3.Name = "lblAddress3";
            this.lblAddress3.Size = new System.Drawing.Size(20, 13);
            this.lblAddress3.TabIndex = 26;
            this.lblAddress3.Text = "3";
            this.lblAddress3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress15
            // 
            this.lblAddress15.BackColor = System.Drawing.Color.Silver;
            this.lblAddress15.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress15.Location = new System.Drawing.Point(441, 70);
            this.lblAddress15.Name = "lblAddress15";
            this.lblAddress15.Size = new System.Drawing.Size(20, 13);
            this.lblAddress15.TabIndex = 40;
            this.lblAddress15.Text = "15";
            this.lblAddress15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 95);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "Last written address:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAddress14
            // 
            this.lblAddress14.BackColor = System.Drawing.Color.Silver;
            this.lblAddress14.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress14.Location = new System.Drawing.Point(419, 70);
            this.lblAddress14.Name = "lblAddress14";
            this.lblAddress14.Size = new System.Drawing.Size(20, 13);
            this.lblAddress14.TabIndex = 39;
            this.lblAddress14.Text = "14";
            this.lblAddress14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress4
            // 
            this.lblAddress4.BackColor = System.Drawing.Color.Silver;
            this.lblAddress4.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress4.Location = new System.Drawing.Point(199, 70);
            this.lblAddress4.Name = "lblAddress4";
            this.lblAddress4.Size = new System.Drawing.Size(20, 13);
            this.lblAddress4.TabIndex = 29;
            this.lblAddress4.Text = "4";
            this.lblAddress4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress13
            // 
            this.lblAddress13.BackColor = System.Drawing.Color.Silver;
            this.lblAddress13.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress13.Location = new System.Drawing.Point(397, 70);
            this.lblAddress13.Name = "lblAddress13";
            this.lblAddress13.Size = new System.Drawing.Size(20, 13);
            this.lblAddress13.TabIndex = 38;
            this.lblAddress13.Text = "13";
            this.lblAddress13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress5
            // 
            this.lblAddress5.BackColor = System.Drawing.Color.Silver;
            this.lblAddress5.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress5.Location = new System.Drawing.Point(221, 70);
            this.lblAddress5.Name = "lblAddress5";
            this.lblAddress5.Size = new System.Drawing.Size(20, 13);
            this.lblAddress5.TabIndex = 30;
            this.lblAddress5.Text = "5";
            this.lblAddress5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress12
            // 
            this.lblAddress12.BackColor = System.Drawing.Color.Silver;
            this.lblAddress12.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress12.Location = new System.Drawing.Point(375, 70);
            this.lblAddress12.Name = "lblAddress12";
            this.lblAddress12.Size = new System.Drawing.Size(20, 13);
            this.lblAddress12.TabIndex = 37;
            this.lblAddress12.Text = "12";
            this.lblAddress12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress6
            // 
            this.lblAddress6.BackColor = System.Drawing.Color.Silver;
            this.lblAddress6.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress6.Location = new System.Drawing.Point(243, 70);
            this.lblAddress6.Name = "lblAddress6";
            this.lblAddress6.Size = new System.Drawing.Size(20, 13);
            this.lblAddress6.TabIndex = 31;
            this.lblAddress6.Text = "6";
            this.lblAddress6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress11
            // 
            this.lblAddress11.BackColor = System.Drawing.Color.Silver;
            this.lblAddress11.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress11.Location = new System.Drawing.Point(353, 70);
            this.lblAddress11.Name = "lblAddress11";
            this.lblAddress11.Size = new System.Drawing.Size(20, 13);
            this.lblAddress11.TabIndex = 36;
            this.lblAddress11.Text = "11";
            this.lblAddress11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress7
            // 
            this.lblAddress7.BackColor = System.Drawing.Color.Silver;
            this.lblAddress7.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress7.Location = new System.Drawing.Point(265, 70);
            this.lblAddress7.Name = "lblAddress7";
            this.lblAddress7.Size = new System.Drawing.Size(20, 13);
            this.lblAddress7.TabIndex = 32;
            this.lblAddress7.Text = "7";
            this.lblAddress7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress10
            // 
            this.lblAddress10.BackColor = System.Drawing.Color.Silver;
            this.lblAddress10.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress10.Location = new System.Drawing.Point(331, 70);
            this.lblAddress10.Name = "lblAddress10";
            this.lblAddress10.Size = new System.Drawing.Size(20, 13);
            this.lblAddress10.TabIndex = 35;
            this.lblAddress10.Text = "10";
            this.lblAddress10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress8
            // 
            this.lblAddress8.BackColor = System.Drawing.Color.Silver;
            this.lblAddress8.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress8.Location = new System.Drawing.Point(287, 70);
            this.lblAddress8.Name = "lblAddress8";
            this.lblAddress8.Size = new System.Drawing.Size(20, 13);
            this.lblAddress8.TabIndex = 33;
            this.lblAddress8.Text = "8";
            this.lblAddress8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAddress9
            // 
            this.lblAddress9.BackColor = System.Drawing.Color.Silver;
            this.lblAddress9.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAddress9.Location = new System.Drawing.Point(309, 70);
            this.lblAddress9.Name = "lblAddress9";
            this.lblAddress9.Size = new System.Drawing.Size(20, 13);
            this.lblAddress9.TabIndex = 34;
            this.lblAddress9.Text = "9";
            this.lblAddress9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.lblNewSettingsDetected);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.button2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 375);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(695, 60);
            this.panel2.TabIndex = 13;
            // 
            // lblNewSettingsDetected
            // 
            this.lblNewSettingsDetected.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblNewSettingsDetected.AutoSize = true;
            this.lblNewSettingsDetected.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNewSettingsDetected.Location = new System.Drawing.Point(24, 23);
            this.lblNewSettingsDetected.Name = "lblNewSettingsDetected";
            this.lblNewSettingsDetected.Size = new System.Drawing.Size(203, 15);
            this.lblNewSettingsDetected.TabIndex = 11;
            this.lblNewSettingsDetected.Text = "No settings changes detected";
            // 
            // SettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ClientSize = new System.Drawing.Size(695, 435);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SettingsDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpMemory.ResumeLayout(false);
            this.grpMemory.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDeviceName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkMemoryAccess;
        /// <summary>
        /// button1 and button2 are the OK and Cancel buttons; their DialogResult values close the
        /// dialog.
        /// </summary>
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Shows the pending-changes message written by UpdateForm_NewSettingsDetected.
        /// </summary>
        private System.Windows.Forms.Label lblNewSettingsDetected;
        private System.Windows.Forms.GroupBox grpMemory;
        private System.Windows.Forms.Label lblLastWrittenValue;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// lblAddress0 to lblAddress19 are the memory-slot cells coloured by
        /// UpdateForm_LastProgrammedAddress; they are declared out of numeric order.
        /// </summary>
        private System.Windows.Forms.Label lblAddress18;
        private System.Windows.Forms.Label lblAddress19;
        private System.Windows.Forms.Label lblAddress0;
        private System.Windows.Forms.Label lblAddress1;
        private System.Windows.Forms.Label lblAddress17;
        private System.Windows.Forms.Label lblAddress2;
        private System.Windows.Forms.Label lblAddress16;
        private System.Windows.Forms.Label lblAddress3;
        private System.Windows.Forms.Label lblAddress15;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblAddress14;
        private System.Windows.Forms.Label lblAddress4;
        private System.Windows.Forms.Label lblAddress13;
        private System.Windows.Forms.Label lblAddress5;
        private System.Windows.Forms.Label lblAddress12;
        private System.Windows.Forms.Label lblAddress6;
        private System.Windows.Forms.Label lblAddress11;
        private System.Windows.Forms.Label lblAddress7;
        private System.Windows.Forms.Label lblAddress10;
        private System.Windows.Forms.Label lblAddress8;
        private System.Windows.Forms.Label lblAddress9;
        private System.Windows.Forms.Label lblCurrentWiperValue;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblLastWrittenAddress;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblMaxNameSizeMsg;
        private System.Windows.Forms.Label lblDefaultWiperValueMessage;
        private System.Windows.Forms.Label lblFirmwareVersion;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox chkCommitToMemory;
        /// <summary>
        /// Shows the target address or the "ADDRESS INVALID" / "MEMORY FULL" text chosen in
        /// SetCommitState; it is visible only while a commit is pending.
        /// </summary>
        private System.Windows.Forms.Label lblWriteWarning;
        private System.Windows.Forms.Label lblDefaultWiperValue;
        private System.Windows.Forms.Label label6;
    }
}
