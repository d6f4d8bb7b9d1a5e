namespace UsbPotBackEnd
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtConsole = new System.Windows.Forms.TextBox();
            this.lblTime = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.lblComConnectionState = new System.Windows.Forms.Label();
            this.btnConnectPipe = new System.Windows.Forms.Button();
            this.btnDisconnectPipe = new System.Windows.Forms.Button();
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
            this.lblPingWatchdog = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtConsole
            // 
            this.txtConsole.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConsole.BackColor = System.Drawing.Color.Black;
            this.txtConsole.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtConsole.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtConsole.ForeColor = System.Drawing.Color.LimeGreen;
            this.txtConsole.Location = new System.Drawing.Point(0, 80);
            this.txtConsole.Multiline = true;
            this.txtConsole.Name = "txtConsole";
            this.txtConsole.ReadOnly = true;
            this.txtConsole.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtConsole.Size = new System.Drawing.Size(624, 460);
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
            this.btnClear.Location = new System.Drawing.Point(541, 52);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(62, 23);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.ButtonClearClicked);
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
            // btnConnectPipe
            // 
            this.btnConnectPipe.Location = new System.Drawing.Point(326, 10);
            this.btnConnectPipe.Name = "btnConnectPipe";
            this.btnConnectPipe.Size = new System.Drawing.Size(67, 23);
            this.btnConnectPipe.TabIndex = 5;
            this.btnConnectPipe.Text = "Connect";
            this.btnConnectPipe.UseVisualStyleBackColor = true;
            this.btnConnectPipe.Click += new System.EventHandler(this.ButtonConnectClicked);
            // 
            // btnDisconnectPipe
            // 
            this.btnDisconnectPipe.Location = new System.Drawing.Point(503, 10);
            this.btnDisconnectPipe.Name = "btnDisconnectPipe";
            this.btnDisconnectPipe.Size = new System.Drawing.Size(64, 23);
            this.btnDisconnectPipe.TabIndex = 6;
            this.btnDisconnectPipe.Text = "Teardown";
            this.btnDisconnectPipe.UseVisualStyleBackColor = true;
            this.btnDisconnectPipe.Click += new System.EventHandler(this.ButtonDisconnectClicked);
            // 
            // lblPipeClientConnectionState
            // 
            this.lblPipeClientConnectionState.BackColor = System.Drawing.Color.Red;
            this.lblPipeClientConnectionState.Location = new System.Drawing.Point(398, 5);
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
            // lblPingWatchdog
            // 
            this.lblPingWatchdog.BackColor = System.Drawing.Color.Silver;
            this.lblPingWatchdog.Location = new System.Drawing.Point(398, 45);
            this.lblPingWatchdog.Name = "lblPingWatchdog";
            this.lblPingWatchdog.Size = new System.Drawing.Size(100, 32);
            this.lblPingWatchdog.TabIndex = 43;
            this.lblPingWatchdog.Text = "PingWatchdog";
            this.lblPingWatchdog.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 541);
            this.Controls.Add(this.lblPingWatchdog);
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
            this.Controls.Add(this.btnDisconnectPipe);
            this.Controls.Add(this.btnConnectPipe);
            this.Controls.Add(this.lblComConnectionState);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.txtConsole);
            this.MinimumSize = new System.Drawing.Size(640, 240);
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "USB Potentiometer BackEnd";
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtConsole;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label lblComConnectionState;
        private System.Windows.Forms.Button btnConnectPipe;
        private System.Windows.Forms.Button btnDisconnectPipe;
        private System.Windows.Forms.Label lblPipeClientConnectionState;
        private System.Windows.Forms.Label lblBackEndPingTime;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblPingD;
        private System.Windows.Forms.Label lblPingC;
        private System.Windows.Forms.Label lblPingB;
        private System.Windows.Forms.Label lblPingA;
        private System.Windows.Forms.Label lblSeq3;
        private System.Windows.Forms.Label lblSeq2;
        private System.Windows.Forms.Label lblSeq1;
        private System.Windows.Forms.Label lblSeq0;
        private System.Windows.Forms.Label lblPingWatchdog;

    }
}
