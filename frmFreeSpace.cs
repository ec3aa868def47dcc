/*
 * Lets the user see the PSP drive and its capacity, and set how much free space to keep on it,
 * entered in megabytes. The value is read from and written to the static frmMain.dLeaveFree, which
 * is held in bytes. Each time the window becomes visible it calls frmMain.main.getPSPCapacity, so
 * frmMain.main and sPSPDrive must be set before the form is shown. When the user closes the window
 * it is only hidden, so the same instance is reused.
 */
namespace PSPShuffle {
	using System;
	using System.Windows.Forms;

	public class frmFreeSpace : System.Windows.Forms.Form {
		/// <summary>
		/// Windows Form Designer variables
		/// </summary>
		private System.Windows.Forms.Label lblDrive;
		private System.Windows.Forms.Label lblCapacity;
		private System.Windows.Forms.Label lblReserve;
		private System.Windows.Forms.Label lblLeaveFree;
		private System.Windows.Forms.TextBox txtLeaveFree;
		private System.Windows.Forms.Button btnSet;

		public frmFreeSpace() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblDrive = new System.Windows.Forms.Label();
			this.lblCapacity = new System.Windows.Forms.Label();
			this.lblReserve = new System.Windows.Forms.Label();
			this.lblLeaveFree = new System.Windows.Forms.Label();
			this.txtLeaveFree = new System.Windows.Forms.TextBox();
			this.btnSet = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDrive
			// 
			this.lblDrive.Location = new System.Drawing.Point(8, 8);
			this.lblDrive.Name = "lblDrive";
			this.lblDrive.Size = new System.Drawing.Size(264, 16);
			this.lblDrive.TabIndex = 0;
			// 
			// lblCapacity
			// 
			this.lblCapacity.Location = new System.Drawing.Point(8, 28);
			this.lblCapacity.Name = "lblCapacity";
			this.lblCapacity.Size = new System.Drawing.Size(264, 16);
			this.lblCapacity.TabIndex = 1;
			// 
			// lblReserve
			// 
			this.lblReserve.Location = new System.Drawing.Point(8, 48);
			this.lblReserve.Name = "lblReserve";
			this.lblReserve.Size = new System.Drawing.Size(264, 16);
			this.lblReserve.TabIndex = 2;
			// 
			// lblLeaveFree
			// 
			this.lblLeaveFree.Location = new System.Drawing.Point(8, 76);
			this.lblLeaveFree.Name = "lblLeaveFree";
			this.lblLeaveFree.Size = new System.Drawing.Size(120, 16);
			this.lblLeaveFree.TabIndex = 3;
			this.lblLeaveFree.Text = "Leave Free (MB):";
			// 
			// txtLeaveFree
			// 
			this.txtLeaveFree.Location = new System.Drawing.Point(128, 72);
			this.txtLeaveFree.Name = "txtLeaveFree";
			this.txtLeaveFree.Size = new System.Drawing.Size(64, 20);
			this.txtLeaveFree.TabIndex = 4;
			this.txtLeaveFree.Text = "";
			// 
			// btnSet
			// 
			this.btnSet.Location = new System.Drawing.Point(200, 72);
			this.btnSet.Name = "btnSet";
			this.btnSet.TabIndex = 5;
			this.btnSet.Text = "Set";
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			// 
			// frmFreeSpace
			// 
			this.AcceptButton = this.btnSet;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(282, 104);
			this.Controls.Add(this.btnSet);
			this.Controls.Add(this.txtLeaveFree);
			this.Controls.Add(this.lblLeaveFree);
			this.Controls.Add(this.lblReserve);
			this.Controls.Add(this.lblCapacity);
			this.Controls.Add(this.lblDrive);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFreeSpace";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Set Free Space";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFreeSpace_FormClosing);
			this.VisibleChanged += new System.EventHandler(this.frmFreeSpace_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmFreeSpace_VisibleChanged(object sender, System.EventArgs e) {
			//Show the PSP and the reserve now set
			if(this.Visible) {
				this.lblDrive.Text = "PSP Drive: " + frmMain.sPSPDrive;
				// Dividing by 1048576 (2^20) turns bytes into MB, and "N" formats the result with
				// two decimals: 67108864 becomes "64.00".
				this.lblCapacity.Text = "Capacity: " + (frmMain.main.getPSPCapacity() / 1048576).ToString("N") + "MB";
				this.lblReserve.Text = "Reserved Free Space: " + (frmMain.dLeaveFree / 1048576).ToString("N") + "MB";
				// No format string is used here, so a fractional reserve such as 1.5 MB appears as
				// 1.5.
				this.txtLeaveFree.Text = Convert.ToString(frmMain.dLeaveFree / 1048576);
			}
		}

		private void btnSet_Click(object sender, System.EventArgs e) {
			try {
				frmMain.dLeaveFree = Convert.ToDouble(this.txtLeaveFree.Text) * 1048576;
				this.Hide();
			} catch(FormatException) {
				MessageBox.Show("Please enter the free space to leave on the PSP in MB.","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		private void frmFreeSpace_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			//Keep the window for its next showing
			if(e.CloseReason == System.Windows.Forms.CloseReason.UserClosing) {
				// Only user closes are cancelled, so the form can still close when the application
				// exits or Windows shuts down.
				e.Cancel = true;
				this.Hide();
			}
		}
	}
}
