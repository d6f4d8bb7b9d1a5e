/*
 * Binds a MainViewModel to a window for picking a serial device, opening and closing its port,
 * setting a 0–1023 wiper value and editing device settings. User actions either set vm properties
 * and request flags or execute vm commands. vm reports back through PropertyChanged, possibly off
 * the UI thread, and vm_PropertyChanged routes each property name to an UpdateForm_ method that
 * re-posts itself onto the UI thread before touching controls. Form_Load subscribes and then
 * starts the VM. Closing requests a port close, waits up to 2 s, unsubscribes and stops the VM.
 * Wiper values flow both ways: the track bar pushes to vm, and vm updates set the track bar, which
 * raises ValueChanged again.
 */
namespace UsbPot
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
	using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
	using System.Windows.Input;
	using System.Windows.Forms;
    using UsbPotLib;

    /// <summary>
    /// Holds the view model passed to the constructor, and every handler below reads from or writes
    /// to it.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
		private MainViewModel vm;
		
        public MainForm(MainViewModel mainViewModel)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.MyNewAppIcon;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.vm = mainViewModel;
        }

		/// <summary>
		/// Non-null only while btnSettings_Click is showing the dialog, so that
		/// UpdateForm_ComConnectionState can close it when the port goes down.
		/// </summary>
		private SettingsDialog dlg = null;

		/// <summary>
		/// Status images are cached from resources in Form_Load. RenderBitmap picks bmp0 to bmp3 by
		/// sequence number and bmpX for any other value.
		/// </summary>
		private Bitmap bmpX = null;
		private Bitmap bmp0 = null;
		private Bitmap bmp1 = null;
		private Bitmap bmp2 = null;
		private Bitmap bmp3 = null;
		
        private void Form_Load(object sender, EventArgs e)
        {
            // The text box takes the track bar's designer value before InitializeTrackbar resets
            // it to 0. Setting Value there raises ValueChanged, and so writes vm.WiperValue, only
            // if the value actually changes.
            this.txtWiperValue.Text = this.trackBar1.Value.ToString();
            InitializeTrackbar();

			//---next-2-lines-fix-FileNotFoundException-in-VM.exe---
			string curDir = Directory.GetCurrentDirectory();
            // The back-end path is absolute and built from the process working directory, which is
            // not necessarily the folder this executable lives in.
            vm.BackEndExePath = Path.Combine(curDir, "UsbPotBackEnd.exe");

            // Subscribing before StartVM lets the form receive property changes raised while the
            // VM starts up.
            vm.PropertyChanged += vm_PropertyChanged;
            vm.StartVM();
			
			// The bitmaps must be assigned before ResetGui, which calls RenderBitmap(999) and so
			// shows bmpX.
			bmpX = Properties.Resources.circle_X;
			bmp0 = Properties.Resources.circle_0;
			bmp1 = Properties.Resources.circle_1;
			bmp2 = Properties.Resources.circle_2;
			bmp3 = Properties.Resources.circle_3;
			ResetGui();
        }


        /// <summary>
        /// Asks the VM to close the port, then blocks the UI thread polling commsState until it
        /// reports SerialClosed. The form closes regardless.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
			// Counts the elapsed wait in 100 ms steps. The loop gives up after 20 sleeps (2000 ms)
			// even if commsState never reaches SerialClosed.
			int ms_count = 0;
			if (vm.IsComPortOpen)
			{
				// The close happens through a request flag rather than a direct call, so the
				// result can only be seen by polling commsState.
				vm.CloseComPortRequest = true;
				for (;;)
				{
					if (vm.commsState == CommsStateEnum.SerialClosed)
						break;
					// Sleeping blocks the UI thread, so any UpdateForm_ calls that other threads
					// post with BeginInvoke stay queued until this handler returns.
					Thread.Sleep(100);
					ms_count +=100;
					if (ms_count >= 2000)
						break;
				}
			}

			ResetGui();
            // Unsubscribing before StopVM keeps property changes raised during shutdown away from
            // the controls of the closing form.
            vm.PropertyChanged -= vm_PropertyChanged;
            vm.StopVM();
            Thread.Sleep(100);
        }

		/// <summary>
		/// Shows the disconnected look: port CLOSED on silver, an empty connection name, NO LINK,
		/// and the bmpX image. Refresh repaints at once instead of waiting for the message loop.
		/// </summary>
		private void ResetGui()
		{
			this.lblComConnectionState.Text = "CLOSED";
			this.lblComConnectionState.BackColor = Color.Silver;
			this.lblCurrentConnectionName.Text = "";
			this.lblPipeServerConnectionState.Text = "NO LINK";
            this.lblPipeServerConnectionState.ForeColor = Color.White;
            this.lblPipeServerConnectionState.BackColor = Color.FromArgb(255, 80, 80, 80);
			RenderBitmap(999);
			this.Refresh();
		}
		
		/// <summary>
		/// These 0–1023 limits are the same ones that txtWiperValue_KeyUp and UpdateForm_WiperValue
		/// clamp to. Ticks every 64 divide the range into 16 intervals.
		/// </summary>
		private void InitializeTrackbar()
        {
            this.trackBar1.Minimum = 0;
            this.trackBar1.Maximum = 1023;
            this.trackBar1.TickFrequency = 64;
            this.trackBar1.LargeChange = 10;
            this.trackBar1.SmallChange = 1;
            this.trackBar1.Value = 0;
        }


		/// <summary>
		/// The lookup by key finds pictureBox1 despite the lowercase "b", because the control
		/// collection compares keys without regard to case. Cases 0 to 3 show their own bitmap; any
		/// other value, such as 999, shows bmpX.
		/// </summary>
		private void RenderBitmap(int seq0)
		{
			PictureBox pb = (PictureBox)this.panel1.Controls["picturebox1"];
			switch(seq0)
			{
			case 0:
				pb.Image = bmp0;
				break;
			case 1:
				pb.Image = bmp1;
				break;
			case 2:
				pb.Image = bmp2;
				break;
			case 3:
				pb.Image = bmp3;
				break;
			default:
				pb.Image = bmpX;
				break;
			}
		}


        /// <summary>
        /// Acts only on Return. A parsable number is clamped, so 2000 becomes 1023 and -5 becomes
        /// 0, then sent to vm. Text that fails to parse, such as "12a" or an empty box, restores
        /// the value vm held before the key was pressed.
        /// </summary>
        private void txtWiperValue_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            string txt = string.Empty;
            bool valueEntered = false;
			int value = 0;
			// Captured before parsing so that a rejected entry can put the previous value back.
			int oldValue = vm.WiperValue;
			
            if (e.KeyCode == Keys.Return)
            {
                txt = this.txtWiperValue.Text;
                try
                {
                    value = int.Parse(txt);
                    valueEntered = true;
                }
                catch
                {
                    value = 0;
                    valueEntered = false;
                }
                
                if (valueEntered)
                {
					if (value > 1023) value = 1023;
					if (value < 0) value = 0;

                    vm.WiperValue = value;
					this.txtWiperValue.Text = value.ToString();
                }
				else
				{
					this.txtWiperValue.Text = oldValue.ToString();
				}
				
				// Ends editing by taking focus off the text box.
				this.ActiveControl = null;
            }
        }


        /// <summary>
        /// Every change of trackBar1.Value is forwarded to vm.WiperValue, whether it comes from
        /// dragging, the Min/Centre/Max buttons or UpdateForm_WiperValue.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            vm.WiperValue = this.trackBar1.Value;
        }


        /// <summary>
        /// For an item like "MyUSBpot (COM4)": the first word gives the name "MyUSBpot"; the text
        /// from the last "COM" with ")" removed gives "COM4". "None" sets both to "None".
        /// </summary>
        private void cmbComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            string strItem = Convert.ToString(this.cmbComPort.SelectedItem);
			string[] splitText = strItem.Split();
			string selectedDeviceName = splitText[0];
			vm.SelectedDeviceName = selectedDeviceName;
			
			//---new (remove COM port from ComboBox)---
			string comPort = "";
			int comIndex = 0;
			
			if (strItem == "None")
			{
				comPort = strItem;
			}
			else //---something like MyUSBpot (COM4)---
			{
				// Every item other than "None" must contain "COM"; otherwise LastIndexOf returns -1
				// and Substring throws.
				comIndex = strItem.LastIndexOf("COM");
				// For "MyUSBpot (COM12)" the substring is "COM12)", and removing ")" leaves
				// "COM12". Taking the last "COM" means a device name that itself contains COM, as
				// in "COMBOX (COM3)", still yields "COM3".
				string comString = strItem.Substring(comIndex);
				comPort = comString.Replace(")", string.Empty);
			}
			vm.SelectedDeviceComPort = comPort;
        }

      
//---button-click-event-handlers----------------------------------------

        private void btnStartProcess_Click(object sender, EventArgs e)
        {
            vm.StartProcessCommand.Execute(null);
        }


        private void btnKillProcess_Click(object sender, EventArgs e)
        {
            vm.KillProcessCommand.Execute(null);
        }


        private void btnStartServer_Click(object sender, EventArgs e)
        {
            vm.PipeServer_Start();
        }


        private void btnStopServer_Click(object sender, EventArgs e)
        {
            vm.PipeServer_Stop();
        }


        private void btnGetComPortList_Click(object sender, EventArgs e)
        {
            vm.GetComPortListCommand.Execute(null);
        }


        private void btnOpenComPort_Click(object sender, EventArgs e)
        {
			// The interrupted flag is cleared before the "None" check, so even a refused open
			// resets it.
			vm.IsCommsInterrupted = false;
			//--added 14-Feb-2019 (prevent user-selection=='None')--
			string strItem = Convert.ToString(this.cmbComPort.SelectedItem);
			if (strItem == "None")
				return;
			
            // Passes the port text extracted in cmbComPort_SelectedIndexChanged as the command
            // parameter.
            vm.OpenComPortCommand.Execute(vm.SelectedDeviceComPort);
        }


        private void btnCloseComPort_Click(object sender, EventArgs e)
        {
            // A close is requested only while vm reports the port open, but the current connection
            // fields are cleared either way.
            if (vm.IsComPortOpen)
			{
				vm.CloseComPortRequest = true;
			}
			
			//--added 13-Nov-2018 (prevent PSU polling of closed ComPort)--
			vm.CurrentConnectionDeviceComPort = string.Empty;
			vm.CurrentConnectionDeviceName = string.Empty;
			vm.IsCommsInterrupted = false;
        }


		private void btnSetMin_Click(object sender, EventArgs e)
		{
			// Setting Value raises ValueChanged, which forwards 0, 512 or 1023 to vm; the other
			// two buttons work the same way.
			trackBar1.Value = 0;
		}


		private void btnSetCentre_Click(object sender, EventArgs e)
		{
			trackBar1.Value = 512;
		}


		private void btnSetMax_Click(object sender, EventArgs e)
		{
			trackBar1.Value = 1023;
		}
		
		
		private void btnReadRDAC_Click(object sender, EventArgs e) //added 06-Jan-2019
        {
			vm.ReadRDACCommand.Execute(null);
        }

		
		private void btnSettings_Click(object sender, EventArgs e)
        {			
			//--polling of settings only if PCB state is STATE_RUNNING---
			if (vm.IsComPortOpen)
			{
				// The busy flag is set before the dialog is built from the same vm, so the dialog
				// can see it from the start.
				vm.IsSettingsBusy = true;
				vm.ReadSettingsRequest = true; //sets IsSettingsBusy back to false when ready
			}
			else
			{
				//--simulate dialog 'non busy' when ComPort not open---
				vm.IsSettingsBusy = false;
			}
			
			//----always show user the dialog box----
			dlg = new SettingsDialog(vm);
			dlg.WiperValue = vm.WiperValue.ToString();
			// ShowDialog blocks here until the dialog closes, including when
			// UpdateForm_ComConnectionState closes it after the port drops, which is why dlg stays
			// assigned meanwhile.
			DialogResult res = dlg.ShowDialog();
			
			if (res == DialogResult.OK)
			{
				string newName = dlg.DeviceName.ToUpper();
				newName = newName.Trim();
				// The name is checked, compared and sent in trimmed uppercase form.
				bool nameValid = ValidateDeviceName(newName);
				
				if (newName != string.Empty && nameValid)
				{
					// A name equal to the connected device's name sends nothing. For example,
					// typing " abc " while connected to ABC trims and uppercases to ABC, so no
					// write is requested.
					if (vm.CurrentConnectionDeviceName != newName)
					{
						vm.DevName = newName;
						vm.WriteNameSettingsRequest = true;
					}
				}
				
				// Committing the wiper value is independent of the name and is requested even when
				// the name was rejected or unchanged.
				if (dlg.CommitWiperValueToMemory)
				{
					vm.WriteMemorySettingsRequest = true;
				}
			}
			// Clearing dlg after Dispose stops a later port-closed update from closing an already
			// disposed dialog.
			dlg.Dispose();
			dlg = null;
        }


		/// <summary>
		/// Checks the length first, then each character. "MY POT" fails on its space, and
		/// IsLetterOrDigit accepts letters of any script. Each rejection shows a message through
		/// UpdateForm_UserTextInfo. An empty string passes, so the caller checks for it separately.
		/// </summary>
		private bool ValidateDeviceName(string devNameUpper)
        {
			//--Older FW may only support limited name length; here we support a max of 20 chars---
			if (devNameUpper.Length > 20)
			{
				UpdateForm_UserTextInfo("Name REJECTED: 20 alphanumeric characters max!");
				return false;
			}

			foreach (char c in devNameUpper)
			{
				if (!Char.IsLetterOrDigit(c))
				{
					UpdateForm_UserTextInfo("Name REJECTED: alphanumeric characters only!");
					return false;
				}
			}
			return true;
        }


		private void txtWiperValue_Leave(object sender, EventArgs e)
		{
			// Text that was typed but never confirmed with Return is replaced by the value vm
			// currently holds.
			this.txtWiperValue.Text = vm.WiperValue.ToString();
		}
	
//---GUI-update-dispatcher-methods--------------------------------------

        private void UpdateForm_UserTextInfo(string txt)
        {
            // Every UpdateForm_ method follows this pattern. When called off the UI thread, it
            // posts itself with the same argument through BeginInvoke and returns at once, so only
            // the UI-thread call touches controls.
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(UpdateForm_UserTextInfo), new object[] { txt });
                return;
            }

            this.lblUserTextInfo.Text = txt;
            // Centres the label horizontally. For example, a client width of 600 and a label width
            // of 200 give Left = 200.
            this.lblUserTextInfo.Left = (this.ClientSize.Width - this.lblUserTextInfo.Size.Width) / 2;
            // Restarts vm's countdown at 5 each time a message is shown.
            vm.secondCountdown = 5;
        }

		
        private void UpdateForm_Title(string txt)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(UpdateForm_Title), new object[] { txt });
                return;
            }
            this.Text = txt;
        }


        private void UpdateForm_ComPortList(List<string> portList)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<List<string>>(UpdateForm_ComPortList), new object[] { portList });
                return;
            }

            // Assigning DataSource replaces the items and can change the selection. That raises
            // SelectedIndexChanged, which updates the selected device name and port in vm.
            this.cmbComPort.DataSource = portList;
        }
		

        private void UpdateForm_ComConnectionState(bool connectionState)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_ComConnectionState), new object[] { connectionState });
                return;
            }

            if (connectionState)
			{
				this.lblComConnectionState.Text = "OPENED";
				this.lblComConnectionState.BackColor = Color.LimeGreen;
			}
			else
			{
				this.lblComConnectionState.Text = "CLOSED";
				this.lblComConnectionState.BackColor = Color.Silver;
			}
			
			// Losing the port closes an open settings dialog, which makes its ShowDialog in
			// btnSettings_Click return.
			if (!connectionState)
			{
				if (dlg != null)
				{
					dlg.Close();
				}
			}
        }

		
        private void UpdateForm_CommsInterrupted(bool interruptedState)
        {
			if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_CommsInterrupted), new object[] { interruptedState });
                return;
            }

			if (interruptedState)
			{
				//---gray-out the current connection name---
				this.lblCurrentConnectionName.ForeColor = Color.Gray;
			}
			else
			{
				//---un-gray the current connection name---
				this.lblCurrentConnectionName.ForeColor = Color.Black;
			}
        }


        private void UpdateForm_CurrentConnectionComPort(string txt)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(UpdateForm_CurrentConnectionComPort), new object[] { txt });
                return;
            }
        }


        private void UpdateForm_CurrentConnectionName(string txt)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(UpdateForm_CurrentConnectionName), new object[] { txt });
                return;
            }
            this.lblCurrentConnectionName.Text = txt;
        }


        private void UpdateForm_StateInfo(string txt)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(UpdateForm_StateInfo), new object[] { txt });
                return;
            }
        }
        

		private void UpdateForm_RDACInitializeState(bool state)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_RDACInitializeState), new object[] { state });
                return;
            }
        }
		

		private void UpdateForm_WiperValue(int val)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_WiperValue), new object[] { val });
                return;
            }
			// vm values are clamped first because TrackBar.Value throws outside Minimum..Maximum;
			// for example, 1500 is shown as 1023. The assignment raises ValueChanged, which writes
			// the clamped value back to vm.
			if (val > 1023) val = 1023;
			if (val < 0) val = 0;
			this.trackBar1.Value = val;
			this.txtWiperValue.Text = val.ToString();
        }


		private void UpdateForm_PipeServerConnectionState(bool state)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(UpdateForm_PipeServerConnectionState), new object[] { state });
                return;
            }
			
			if (state)
			{
				this.lblPipeServerConnectionState.Text = "LINK";
                this.lblPipeServerConnectionState.ForeColor = Color.White;
                this.lblPipeServerConnectionState.BackColor = Color.FromArgb(255, 80, 80, 80);
			}
			else
			{
				this.lblPipeServerConnectionState.Text = "NO LINK";
                this.lblPipeServerConnectionState.ForeColor = Color.White;
                this.lblPipeServerConnectionState.BackColor = Color.FromArgb(255, 80, 80, 80);
			}
            
		} //UpdateForm_PipeServerConnectionState
		

		private void UpdateForm_SequenceZero(int sequence0)
        {
            if(this.InvokeRequired)
            {
                this.BeginInvoke(new Action<int>(UpdateForm_SequenceZero), new object[] { sequence0 });
                return;
            }
			
			// The sequence image is shown only while the port is open; otherwise 999 forces bmpX.
			if (vm.IsComPortOpen)
			{
				RenderBitmap(sequence0);
			}
			else
			{
				RenderBitmap(999);
			}
		} //UpdateForm_SequenceZero
		
		
		//---ViewModel-to-GUI-EventHander---
        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each handled property name maps to one UpdateForm_ call that reads the current value
            // from vm. MainTextInfo, IsSettingsBusy and any unlisted name change nothing on
            // screen.
            switch (e.PropertyName)
			{
                case "Title":
                    UpdateForm_Title(vm.Title);
                    break;
					
				case "MainTextInfo":
                    break;

				case "UserTextInfo":
					UpdateForm_UserTextInfo(vm.UserTextInfo);
                    break;

                case "CurrentConnectionDeviceComPort":
                    UpdateForm_CurrentConnectionComPort(vm.CurrentConnectionDeviceComPort);
                    break;
					
                case "CurrentConnectionDeviceName":
                    UpdateForm_CurrentConnectionName(vm.CurrentConnectionDeviceName);
                    break;

                case "IsSettingsBusy":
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
					if (vm.IsPipeServerConnected)
					{
						UpdateForm_PipeServerConnectionState(true);
					}
					else
					{
						UpdateForm_PipeServerConnectionState(false);
						// A lost pipe link also shows the port as CLOSED, which closes any open
						// settings dialog. vm.IsComPortOpen itself is not changed here.
						UpdateForm_ComConnectionState(false);
					}
                    break;
					
				case "SequenceZero":
					UpdateForm_SequenceZero(vm.SequenceZero);
                    break;
			}
        }

//---designer-generated-layout------------------------------------------

        private System.Windows.Forms.Button btnGetComPortList;
        private System.Windows.Forms.ComboBox cmbComPort;
        private System.Windows.Forms.Button btnOpenComPort;
        private System.Windows.Forms.Button btnCloseComPort;
        private System.Windows.Forms.Label lblComConnectionState;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.GroupBox grpDigPotValue;
        private System.Windows.Forms.Label lblPipeServerConnectionState;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSetMax;
        private System.Windows.Forms.Button btnSetCentre;
        private System.Windows.Forms.Button btnSetMin;
        private System.Windows.Forms.Button btnSettings;
        private System.Windows.Forms.Label lblCurrentConnectionTitle;
        private System.Windows.Forms.TextBox txtWiperValue;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblUserTextInfo;
        private System.Windows.Forms.Label lblCurrentConnectionName;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer components are released only when called through Dispose, not from a finalizer.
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
        /// Positions, sizes and texts come from the form's resource file through ApplyResources.
        /// This method also wires Load, FormClosing and the control events to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.btnGetComPortList = new System.Windows.Forms.Button();
            this.cmbComPort = new System.Windows.Forms.ComboBox();
            this.btnOpenComPort = new System.Windows.Forms.Button();
            this.btnCloseComPort = new System.Windows.Forms.Button();
            this.lblComConnectionState = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.grpDigPotValue = new System.Windows.Forms.GroupBox();
            this.txtWiperValue = new System.Windows.Forms.TextBox();
            this.btnSetMax = new System.Windows.Forms.Button();
            this.btnSetCentre = new System.Windows.Forms.Button();
            this.btnSetMin = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblCurrentConnectionTitle = new System.Windows.Forms.Label();
            this.lblPipeServerConnectionState = new System.Windows.Forms.Label();
            this.btnSettings = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblCurrentConnectionName = new System.Windows.Forms.Label();
            this.lblUserTextInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.grpDigPotValue.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnGetComPortList
            // 
            resources.ApplyResources(this.btnGetComPortList, "btnGetComPortList");
            this.btnGetComPortList.Name = "btnGetComPortList";
            this.btnGetComPortList.UseVisualStyleBackColor = true;
            this.btnGetComPortList.Click += new System.EventHandler(this.btnGetComPortList_Click);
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
            this.lblComConnectionState.BackColor = System.Drawing.Color.Silver;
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
            this.grpDigPotValue.Controls.Add(this.txtWiperValue);
            this.grpDigPotValue.Controls.Add(this.btnSetMax);
            this.grpDigPotValue.Controls.Add(this.btnSetCentre);
            this.grpDigPotValue.Controls.Add(this.btnSetMin);
            this.grpDigPotValue.Controls.Add(this.label1);
            this.grpDigPotValue.Controls.Add(this.trackBar1);
            resources.ApplyResources(this.grpDigPotValue, "grpDigPotValue");
            this.grpDigPotValue.Name = "grpDigPotValue";
            this.grpDigPotValue.TabStop = false;
            // 
            // txtWiperValue
            // 
            resources.ApplyResources(this.txtWiperValue, "txtWiperValue");
            this.txtWiperValue.Name = "txtWiperValue";
            this.txtWiperValue.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtWiperValue_KeyUp);
            this.txtWiperValue.Leave += new System.EventHandler(this.txtWiperValue_Leave);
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
            // lblCurrentConnectionTitle
            // 
            resources.ApplyResources(this.lblCurrentConnectionTitle, "lblCurrentConnectionTitle");
            this.lblCurrentConnectionTitle.Name = "lblCurrentConnectionTitle";
            // 
            // lblPipeServerConnectionState
            // 
            this.lblPipeServerConnectionState.BackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.lblPipeServerConnectionState, "lblPipeServerConnectionState");
            this.lblPipeServerConnectionState.ForeColor = System.Drawing.Color.White;
            this.lblPipeServerConnectionState.Name = "lblPipeServerConnectionState";
            // 
            // btnSettings
            // 
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbComPort);
            this.groupBox1.Controls.Add(this.btnGetComPortList);
            this.groupBox1.Controls.Add(this.btnSettings);
            this.groupBox1.Controls.Add(this.btnOpenComPort);
            this.groupBox1.Controls.Add(this.btnCloseComPort);
            this.groupBox1.Controls.Add(this.lblComConnectionState);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblCurrentConnectionName);
            this.panel1.Controls.Add(this.lblUserTextInfo);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.lblPipeServerConnectionState);
            this.panel1.Controls.Add(this.lblCurrentConnectionTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblCurrentConnectionName
            // 
            resources.ApplyResources(this.lblCurrentConnectionName, "lblCurrentConnectionName");
            this.lblCurrentConnectionName.Name = "lblCurrentConnectionName";
            // 
            // lblUserTextInfo
            // 
            resources.ApplyResources(this.lblUserTextInfo, "lblUserTextInfo");
            this.lblUserTextInfo.ForeColor = System.Drawing.Color.Blue;
            this.lblUserTextInfo.Name = "lblUserTextInfo";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Lime;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpDigPotValue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.grpDigPotValue.ResumeLayout(false);
            this.grpDigPotValue.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
