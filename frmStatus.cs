namespace PSPShuffle {
	using System;
	using System.Windows.Forms;

	public class frmStatus : System.Windows.Forms.Form {
		/// <summary>
		/// Windows Form Designer variables
		/// </summary>
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.ProgressBar pbStatus;

		public frmStatus() {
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
			this.lblStatus = new System.Windows.Forms.Label();
			this.pbStatus = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(8, 8);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(336, 16);
			this.lblStatus.TabIndex = 0;
			// 
			// pbStatus
			// 
			this.pbStatus.Location = new System.Drawing.Point(8, 32);
			this.pbStatus.Name = "pbStatus";
			this.pbStatus.Size = new System.Drawing.Size(336, 16);
			this.pbStatus.TabIndex = 1;
			// 
			// frmStatus
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(352, 58);
			this.Controls.Add(this.pbStatus);
			this.Controls.Add(this.lblStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frmStatus";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PSP Shuffle";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmStatus_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		public void setLabel(string sLabel) {
			this.lblStatus.Text = sLabel;
		}

		public void setProgressMax(int iMax) {
			// Lowering the maximum below the current value pulls the value down with it.
			this.pbStatus.Maximum = iMax;
		}

		/// <summary>
		/// Only the top is clamped; a count below the bar's minimum is still out of range.
		/// </summary>
		public void setProgress(int iProgress) {
			//Counts past the maximum leave the bar full
			this.pbStatus.Value = Math.Min(iProgress, this.pbStatus.Maximum);
		}

		/// <summary>
		/// Fills the bar whatever count was reached, e.g. when fewer files were copied than
		/// planned.
		/// </summary>
		public void setMaxOut() {
			this.pbStatus.Value = this.pbStatus.Maximum;
		}

		private void frmStatus_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			//Keep the window for its next showing
			if(e.CloseReason == System.Windows.Forms.CloseReason.UserClosing) {
				e.Cancel = true;
				this.Hide();
			}
		}
	}
}
