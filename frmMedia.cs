/*
 * Keeps the list of source folders for one media type and keeps the shared index file in step with
 * that list. Adding a folder through the browser indexes every file under it that has one of the
 * form's extensions. Removing a folder deletes that folder's records from the index. After either
 * change, frmMain.main.loadDisplays refreshes the counts for that type. frmVideo, frmMusic and
 * frmPhoto only supply the type key, the title and the extensions to the constructor.
 */
namespace PSPShuffle {
	using System.Collections;
	using System.Windows.Forms;

	using com.db4o;

	/// <summary>
	/// The media folders of one type: frmVideo, frmMusic and frmPhoto
	/// </summary>
	public class frmMedia : System.Windows.Forms.Form {
		/// <summary>
		/// Windows Form Designer variables
		/// </summary>
		private System.Windows.Forms.ListBox lstDirectories;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.FolderBrowserDialog fbdDirectory;

		private string sType;
		/// <summary>
		/// The indexer compares these with FileInfo.Extension case-sensitively, which is why each
		/// subclass lists both upper and lower case.
		/// </summary>
		private ArrayList aryExtensions = new ArrayList();

		public frmMedia(string sType, string sTitle, string[] aryExt) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.sType = sType;
			this.Text = sTitle;
			this.aryExtensions.AddRange(aryExt);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lstDirectories = new System.Windows.Forms.ListBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.fbdDirectory = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// lstDirectories
			// 
			this.lstDirectories.Location = new System.Drawing.Point(8, 8);
			this.lstDirectories.Name = "lstDirectories";
			this.lstDirectories.Size = new System.Drawing.Size(336, 134);
			this.lstDirectories.TabIndex = 0;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(184, 152);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "Add...";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(264, 152);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.TabIndex = 2;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// fbdDirectory
			// 
			this.fbdDirectory.ShowNewFolderButton = false;
			// 
			// frmMedia
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(352, 184);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lstDirectories);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMedia";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMedia_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// This does not check for duplicates; btnAdd_Click checks with Contains before calling it.
		/// </summary>
		public void loadDirectories(string sDirectory) {
			this.lstDirectories.Items.Add(sDirectory);
		}

		public ArrayList getDirectories() {
			// Returns a copy, so changing the returned list does not change the list box.
			return new ArrayList(this.lstDirectories.Items);
		}

		public ArrayList getExtensions() {
			return aryExtensions;
		}

		private void btnAdd_Click(object sender, System.EventArgs e) {
			// Contains is evaluated only after OK, so cancelling the dialog or choosing a folder
			// that is already listed leaves both the list and the index unchanged.
			if(this.fbdDirectory.ShowDialog().Equals(DialogResult.OK) && !this.lstDirectories.Items.Contains(this.fbdDirectory.SelectedPath)) {
				this.loadDirectories(this.fbdDirectory.SelectedPath);
				indexer.index(Application.StartupPath + @"\pspshuffle.index", sType, this.fbdDirectory.SelectedPath, aryExtensions);
				frmMain.main.loadDisplays(sType);
			}
		}

		private void btnRemove_Click(object sender, System.EventArgs e) {
			if(this.lstDirectories.SelectedItem != null) {
				string sDirectory = this.lstDirectories.SelectedItem.ToString();
				this.lstDirectories.Items.Remove(sDirectory);

				//Delete the folder's files from the index
				ObjectContainer indexCont = Db4o.openFile(Application.StartupPath + @"\pspshuffle.index");
				// This is a db4o query by example: the null fields and the size of 0 are ignored,
				// so it matches every record of this type whose root is the removed folder.
				ObjectSet result = indexCont.get(new PSPShuffleMedia.media(sType, sDirectory, null, null, null, 0));
				while(result.hasNext())
					indexCont.delete(result.next());
				indexCont.close();
				frmMain.main.loadDisplays(sType);
			}
		}

		private void frmMedia_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
			//Keep the window for its next showing
			if(e.CloseReason == System.Windows.Forms.CloseReason.UserClosing) {
				e.Cancel = true;
				this.Hide();
			}
		}
	}

	public class frmVideo : frmMedia {
		public frmVideo() : base("video", "Video Directories", new string[] {".mp4", ".MP4"}) {
		}
	}

	public class frmMusic : frmMedia {
		public frmMusic() : base("music", "Music Directories", new string[] {".at3", ".AT3", ".atp", ".ATP", ".oma", ".OMA", ".omg", ".OMG", ".mp3", ".MP3"}) {
		}
	}

	public class frmPhoto : frmMedia {
		public frmPhoto() : base("photo", "Photo Directories", new string[] {".jpg", ".JPG", ".jpeg", ".JPEG"}) {
		}
	}
}
