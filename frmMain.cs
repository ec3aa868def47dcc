/*
 * Runs a Windows Forms front end that fills a removable drive with a random selection of indexed
 * videos, photos and music. On load it finds the drive by looking for a PSP\SAVEDATA folder on
 * each logical drive, reads folder lists and slider settings from an XML file beside the
 * executable, and totals the db4o index for each media type for display. The shuffle button
 * empties the three media folders on the drive, then fills each one with randomly picked files
 * until its share of free space is used, in video, photo, music order. A timer rechecks the drive,
 * and on disposal the settings are written back and an external indexing script is started again.
 */
namespace PSPShuffle {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text;
	using System.IO;
	using System.Net;

	using com.db4o;
	using System.Management;
	using System.Xml;

	/// <summary>
	/// Main window; it owns the shared state that the directory pickers and the free-space dialog
	/// reach through the static fields below.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form {
		/// <summary>
		/// Windows Form Designer variables
		/// </summary>
		private System.Windows.Forms.Label lblVideoSize;
		private System.Windows.Forms.Label lblPSPStatus;
		/// <summary>
		/// Set to 10000 ms in InitializeComponent and enabled only after a successful load, so the
		/// drive is rechecked every ten seconds; the shuffle turns it off while running.
		/// </summary>
		private System.Windows.Forms.Timer tmrPSPConnected;
		/// <summary>
		/// Holds the detected drive root; deleteFiles, shuffle and the WMI queries all build their
		/// paths or device IDs from this text, so it is the single source of the target drive.
		/// </summary>
		private System.Windows.Forms.TextBox txtPSPDrive;
		private System.Windows.Forms.Button btnShuffle;
		private System.Windows.Forms.GroupBox gbVideo;
		private System.Windows.Forms.TrackBar tbVideos;
		private System.Windows.Forms.Label lblVideoPct;
		private System.Windows.Forms.Label lblAvailVideo;
		private System.Windows.Forms.Label lblSizeVideo;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TextBox txtPSPFreeSpace;
		private System.Windows.Forms.TextBox txtPSPCapacity;

		private System.Windows.Forms.GroupBox gbMusic;
		private System.Windows.Forms.PictureBox pbVideo;
		private System.Windows.Forms.PictureBox pbMusic;
		private System.Windows.Forms.GroupBox gbPhoto;
		private System.Windows.Forms.PictureBox pbPhoto;
		private System.Windows.Forms.Label lblAvailPhoto;
		private System.Windows.Forms.Label lblSizePhotos;
		private System.Windows.Forms.LinkLabel lblVideo;
		private System.Windows.Forms.LinkLabel lblPhoto;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.TrackBar tbPhotos;
		private System.Windows.Forms.Label lblPhotoPct;
		private System.Windows.Forms.Label lblSizeMusic;
		private System.Windows.Forms.LinkLabel lblMusic;
		private System.Windows.Forms.TrackBar tbMusic;
		private System.Windows.Forms.Label lblMusicPct;
		private System.Windows.Forms.Label lblAvailMusic;

		/// <summary>
		/// Scratch total shared by the three sections of loadDisplays; each section resets it to
		/// zero before summing its own records.
		/// </summary>
		private static double dMediaSize = 0;
		/// <summary>
		/// Progress window reused by loading, clearing and shuffling; it is shown and hidden around
		/// each phase rather than recreated.
		/// </summary>
		private static frmStatus status = new frmStatus(); //current files statistics
		private static frmVideo vid = new frmVideo();
		private static frmMusic music = new frmMusic();
		private static frmPhoto photo = new frmPhoto();
		private static frmFreeSpace fSpace = new frmFreeSpace();
		/// <summary>
		/// True means the indexing script is stopped on load and started on disposal;
		/// readPercentages overwrites it from the indexer element of the settings file.
		/// </summary>
		private bool bIndexer = true;

		/// <summary>
		/// Extensions that music copies must match; rebuilt from the menu check marks by
		/// getAllowedMusic before each shuffle and each save.
		/// </summary>
		private static ArrayList aryAllowedMusic = new ArrayList();

		/// <summary>
		/// Set to this instance just before a child dialog is shown, so the dialog can reach the
		/// main form without a constructor argument.
		/// </summary>
		public static frmMain main = null;

		/// <summary>
		/// Copied from txtPSPDrive just before the free-space dialog is shown.
		/// </summary>
		public static string sPSPDrive = "";
		/// <summary>
		/// Bytes subtracted from the reported free space in getPSPFreeSpace; loaded from the
		/// reserve element and written back by saveSettings.
		/// </summary>
		public static double dLeaveFree = 0;

		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.Label lblInstruct;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuVideoStructure;
		private System.Windows.Forms.MenuItem mnuMusicStructure;
		private System.Windows.Forms.MenuItem mnuPhotoStructure;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem mnuAT3;
		private System.Windows.Forms.MenuItem mnuATP;
		private System.Windows.Forms.MenuItem mnuOMA;
		private System.Windows.Forms.MenuItem mnuOMG;
		private System.Windows.Forms.MenuItem mnuMP3;
		private System.Windows.Forms.MenuItem mnuSetSpace;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem mnuRebuildIndex;
		private System.Windows.Forms.MenuItem mnuDisableIndexer;

		public frmMain() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// saveSettings runs first because it reads the trackbars and menu check marks, which
			// must still exist.
			if(disposing) {
				saveSettings();
				// Starts the indexing script again only when the load step stopped it, so both
				// ends follow the same bIndexer flag.
				if(bIndexer.Equals(true))
					this.indexerService("start");
				if(components != null) {
					components.Dispose();
				}
			}
			// Always reached, whether or not disposing is true.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.lblVideoSize = new System.Windows.Forms.Label();
			this.lblPSPStatus = new System.Windows.Forms.Label();
			this.tmrPSPConnected = new System.Windows.Forms.Timer(components);
			this.txtPSPDrive = new System.Windows.Forms.TextBox();
			this.btnShuffle = new System.Windows.Forms.Button();
			this.gbVideo = new System.Windows.Forms.GroupBox();
			this.lblSizeVideo = new System.Windows.Forms.Label();
			this.lblAvailVideo = new System.Windows.Forms.Label();
			this.lblVideoPct = new System.Windows.Forms.Label();
			this.tbVideos = new System.Windows.Forms.TrackBar();
			this.lblVideo = new System.Windows.Forms.LinkLabel();
			this.pbVideo = new System.Windows.Forms.PictureBox();
			this.txtPSPFreeSpace = new System.Windows.Forms.TextBox();
			this.txtPSPCapacity = new System.Windows.Forms.TextBox();
			this.gbMusic = new System.Windows.Forms.GroupBox();
			this.lblMusicPct = new System.Windows.Forms.Label();
			this.tbMusic = new System.Windows.Forms.TrackBar();
			this.lblMusic = new System.Windows.Forms.LinkLabel();
			this.lblSizeMusic = new System.Windows.Forms.Label();
			this.lblAvailMusic = new System.Windows.Forms.Label();
			this.pbMusic = new System.Windows.Forms.PictureBox();
			this.gbPhoto = new System.Windows.Forms.GroupBox();
			this.lblPhotoPct = new System.Windows.Forms.Label();
			this.tbPhotos = new System.Windows.Forms.TrackBar();
			this.lblPhoto = new System.Windows.Forms.LinkLabel();
			this.lblSizePhotos = new System.Windows.Forms.Label();
			this.lblAvailPhoto = new System.Windows.Forms.Label();
			this.pbPhoto = new System.Windows.Forms.PictureBox();
			this.btnTest = new System.Windows.Forms.Button();
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuRebuildIndex = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuVideoStructure = new System.Windows.Forms.MenuItem();
			this.mnuMusicStructure = new System.Windows.Forms.MenuItem();
			this.mnuPhotoStructure = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.mnuAT3 = new System.Windows.Forms.MenuItem();
			this.mnuATP = new System.Windows.Forms.MenuItem();
			this.mnuOMA = new System.Windows.Forms.MenuItem();
			this.mnuOMG = new System.Windows.Forms.MenuItem();
			this.mnuMP3 = new System.Windows.Forms.MenuItem();
			this.mnuSetSpace = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.lblInstruct = new System.Windows.Forms.Label();
			this.mnuDisableIndexer = new System.Windows.Forms.MenuItem();
			this.gbVideo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbVideos)).BeginInit();
			this.gbMusic.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbMusic)).BeginInit();
			this.gbPhoto.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbPhotos)).BeginInit();
			this.SuspendLayout();
			// 
			// lblVideoSize
			// 
			this.lblVideoSize.Location = new System.Drawing.Point(136, 16);
			this.lblVideoSize.Name = "lblVideoSize";
			this.lblVideoSize.Size = new System.Drawing.Size(112, 16);
			this.lblVideoSize.TabIndex = 7;
			// 
			// lblPSPStatus
			// 
			this.lblPSPStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPSPStatus.Location = new System.Drawing.Point(256, 136);
			this.lblPSPStatus.Name = "lblPSPStatus";
			this.lblPSPStatus.Size = new System.Drawing.Size(240, 24);
			this.lblPSPStatus.TabIndex = 8;
			this.lblPSPStatus.Text = "PSP Not Connected!";
			this.lblPSPStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tmrPSPConnected
			// 
			this.tmrPSPConnected.Interval = 10000;
			this.tmrPSPConnected.Tick += new System.EventHandler(this.tmrPSPConnected_Tick);
			// 
			// txtPSPDrive
			// 
			this.txtPSPDrive.Location = new System.Drawing.Point(560, 152);
			this.txtPSPDrive.Name = "txtPSPDrive";
			this.txtPSPDrive.TabIndex = 9;
			this.txtPSPDrive.Text = "";
			// 
			// btnShuffle
			// 
			this.btnShuffle.Enabled = false;
			this.btnShuffle.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnShuffle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnShuffle.Location = new System.Drawing.Point(304, 200);
			this.btnShuffle.Name = "btnShuffle";
			this.btnShuffle.Size = new System.Drawing.Size(144, 40);
			this.btnShuffle.TabIndex = 10;
			this.btnShuffle.Text = "Start Shuffling";
			this.btnShuffle.Click += new System.EventHandler(this.btnShuffle_Click);
			// 
			// gbVideo
			// 
			this.gbVideo.BackColor = System.Drawing.Color.White;
			this.gbVideo.Controls.Add(this.lblSizeVideo);
			this.gbVideo.Controls.Add(this.lblAvailVideo);
			this.gbVideo.Controls.Add(this.lblVideoPct);
			this.gbVideo.Controls.Add(this.tbVideos);
			this.gbVideo.Controls.Add(this.lblVideo);
			this.gbVideo.Controls.Add(this.pbVideo);
			this.gbVideo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbVideo.Location = new System.Drawing.Point(8, 8);
			this.gbVideo.Name = "gbVideo";
			this.gbVideo.Size = new System.Drawing.Size(240, 112);
			this.gbVideo.TabIndex = 11;
			this.gbVideo.TabStop = false;
			this.gbVideo.Text = "Video Settings";
			// 
			// lblSizeVideo
			// 
			this.lblSizeVideo.Location = new System.Drawing.Point(64, 32);
			this.lblSizeVideo.Name = "lblSizeVideo";
			this.lblSizeVideo.Size = new System.Drawing.Size(168, 16);
			this.lblSizeVideo.TabIndex = 11;
			this.lblSizeVideo.Text = "Total Disk Space: 0MB";
			// 
			// lblAvailVideo
			// 
			this.lblAvailVideo.Location = new System.Drawing.Point(64, 16);
			this.lblAvailVideo.Name = "lblAvailVideo";
			this.lblAvailVideo.Size = new System.Drawing.Size(168, 16);
			this.lblAvailVideo.TabIndex = 10;
			this.lblAvailVideo.Text = "Available Videos: 0";
			// 
			// lblVideoPct
			// 
			this.lblVideoPct.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblVideoPct.Location = new System.Drawing.Point(16, 88);
			this.lblVideoPct.Name = "lblVideoPct";
			this.lblVideoPct.Size = new System.Drawing.Size(200, 16);
			this.lblVideoPct.TabIndex = 9;
			this.lblVideoPct.Text = "0% Reserved For Videos";
			this.lblVideoPct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tbVideos
			// 
			this.tbVideos.BackColor = System.Drawing.Color.White;
			this.tbVideos.Location = new System.Drawing.Point(8, 64);
			this.tbVideos.Maximum = 100;
			this.tbVideos.Name = "tbVideos";
			this.tbVideos.Size = new System.Drawing.Size(224, 45);
			this.tbVideos.TabIndex = 8;
			this.tbVideos.TickFrequency = 5;
			this.tbVideos.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbVideos.Scroll += new System.EventHandler(this.tbVideos_Scroll_1);
			// 
			// lblVideo
			// 
			this.lblVideo.Location = new System.Drawing.Point(64, 48);
			this.lblVideo.Name = "lblVideo";
			this.lblVideo.Size = new System.Drawing.Size(104, 16);
			this.lblVideo.TabIndex = 7;
			this.lblVideo.TabStop = true;
			this.lblVideo.Text = "Select Directories...";
			this.lblVideo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblVideo_LinkClicked);
			// 
			// pbVideo
			// 
			this.pbVideo.Image = ((System.Drawing.Image)(resources.GetObject("pbVideo.Image")));
			this.pbVideo.Location = new System.Drawing.Point(8, 16);
			this.pbVideo.Name = "pbVideo";
			this.pbVideo.Size = new System.Drawing.Size(56, 48);
			this.pbVideo.TabIndex = 6;
			this.pbVideo.TabStop = false;
			// 
			// txtPSPFreeSpace
			// 
			this.txtPSPFreeSpace.Location = new System.Drawing.Point(560, 120);
			this.txtPSPFreeSpace.Name = "txtPSPFreeSpace";
			this.txtPSPFreeSpace.TabIndex = 13;
			this.txtPSPFreeSpace.Text = "";
			// 
			// txtPSPCapacity
			// 
			this.txtPSPCapacity.Location = new System.Drawing.Point(560, 96);
			this.txtPSPCapacity.Name = "txtPSPCapacity";
			this.txtPSPCapacity.TabIndex = 14;
			this.txtPSPCapacity.Text = "";
			// 
			// gbMusic
			// 
			this.gbMusic.Controls.Add(this.lblMusicPct);
			this.gbMusic.Controls.Add(this.tbMusic);
			this.gbMusic.Controls.Add(this.lblMusic);
			this.gbMusic.Controls.Add(this.lblSizeMusic);
			this.gbMusic.Controls.Add(this.lblAvailMusic);
			this.gbMusic.Controls.Add(this.pbMusic);
			this.gbMusic.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbMusic.Location = new System.Drawing.Point(8, 128);
			this.gbMusic.Name = "gbMusic";
			this.gbMusic.Size = new System.Drawing.Size(240, 112);
			this.gbMusic.TabIndex = 16;
			this.gbMusic.TabStop = false;
			this.gbMusic.Text = "Music Settings";
			// 
			// lblMusicPct
			// 
			this.lblMusicPct.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMusicPct.Location = new System.Drawing.Point(16, 88);
			this.lblMusicPct.Name = "lblMusicPct";
			this.lblMusicPct.Size = new System.Drawing.Size(200, 16);
			this.lblMusicPct.TabIndex = 5;
			this.lblMusicPct.Text = "0% Reserved For Music";
			this.lblMusicPct.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbMusic
			// 
			this.tbMusic.Location = new System.Drawing.Point(8, 64);
			this.tbMusic.Maximum = 100;
			this.tbMusic.Name = "tbMusic";
			this.tbMusic.Size = new System.Drawing.Size(224, 45);
			this.tbMusic.TabIndex = 4;
			this.tbMusic.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbMusic.Scroll += new System.EventHandler(this.tbMusic_Scroll);
			// 
			// lblMusic
			// 
			this.lblMusic.Location = new System.Drawing.Point(56, 48);
			this.lblMusic.Name = "lblMusic";
			this.lblMusic.Size = new System.Drawing.Size(136, 16);
			this.lblMusic.TabIndex = 3;
			this.lblMusic.TabStop = true;
			this.lblMusic.Text = "Select Directories...";
			this.lblMusic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblMusic_LinkClicked);
			// 
			// lblSizeMusic
			// 
			this.lblSizeMusic.Location = new System.Drawing.Point(56, 32);
			this.lblSizeMusic.Name = "lblSizeMusic";
			this.lblSizeMusic.Size = new System.Drawing.Size(176, 16);
			this.lblSizeMusic.TabIndex = 2;
			this.lblSizeMusic.Text = "Total Disk Space: 0MB";
			// 
			// lblAvailMusic
			// 
			this.lblAvailMusic.Location = new System.Drawing.Point(56, 16);
			this.lblAvailMusic.Name = "lblAvailMusic";
			this.lblAvailMusic.Size = new System.Drawing.Size(176, 16);
			this.lblAvailMusic.TabIndex = 1;
			this.lblAvailMusic.Text = "Availble Tracks: 0";
			// 
			// pbMusic
			// 
			this.pbMusic.Image = ((System.Drawing.Image)(resources.GetObject("pbMusic.Image")));
			this.pbMusic.Location = new System.Drawing.Point(8, 16);
			this.pbMusic.Name = "pbMusic";
			this.pbMusic.Size = new System.Drawing.Size(48, 50);
			this.pbMusic.TabIndex = 0;
			this.pbMusic.TabStop = false;
			// 
			// gbPhoto
			// 
			this.gbPhoto.Controls.Add(this.lblPhotoPct);
			this.gbPhoto.Controls.Add(this.tbPhotos);
			this.gbPhoto.Controls.Add(this.lblPhoto);
			this.gbPhoto.Controls.Add(this.lblSizePhotos);
			this.gbPhoto.Controls.Add(this.lblAvailPhoto);
			this.gbPhoto.Controls.Add(this.pbPhoto);
			this.gbPhoto.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbPhoto.Location = new System.Drawing.Point(256, 8);
			this.gbPhoto.Name = "gbPhoto";
			this.gbPhoto.Size = new System.Drawing.Size(240, 112);
			this.gbPhoto.TabIndex = 17;
			this.gbPhoto.TabStop = false;
			this.gbPhoto.Text = "Photo Settings";
			// 
			// lblPhotoPct
			// 
			this.lblPhotoPct.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblPhotoPct.Location = new System.Drawing.Point(16, 88);
			this.lblPhotoPct.Name = "lblPhotoPct";
			this.lblPhotoPct.Size = new System.Drawing.Size(200, 16);
			this.lblPhotoPct.TabIndex = 5;
			this.lblPhotoPct.Text = "0% Reserved For Photos";
			this.lblPhotoPct.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// tbPhotos
			// 
			this.tbPhotos.Location = new System.Drawing.Point(8, 64);
			this.tbPhotos.Maximum = 100;
			this.tbPhotos.Name = "tbPhotos";
			this.tbPhotos.Size = new System.Drawing.Size(224, 45);
			this.tbPhotos.TabIndex = 4;
			this.tbPhotos.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbPhotos.Scroll += new System.EventHandler(this.tbPhotos_Scroll);
			// 
			// lblPhoto
			// 
			this.lblPhoto.Location = new System.Drawing.Point(56, 48);
			this.lblPhoto.Name = "lblPhoto";
			this.lblPhoto.Size = new System.Drawing.Size(104, 16);
			this.lblPhoto.TabIndex = 3;
			this.lblPhoto.TabStop = true;
			this.lblPhoto.Text = "Select Directories...";
			this.lblPhoto.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblPhoto_LinkClicked);
			// 
			// lblSizePhotos
			// 
			this.lblSizePhotos.Location = new System.Drawing.Point(56, 32);
			this.lblSizePhotos.Name = "lblSizePhotos";
			this.lblSizePhotos.Size = new System.Drawing.Size(176, 16);
			this.lblSizePhotos.TabIndex = 2;
			this.lblSizePhotos.Text = "Total Disk Space: 0MB";
			// 
			// lblAvailPhoto
			// 
			this.lblAvailPhoto.Location = new System.Drawing.Point(56, 16);
			this.lblAvailPhoto.Name = "lblAvailPhoto";
			this.lblAvailPhoto.Size = new System.Drawing.Size(168, 16);
			this.lblAvailPhoto.TabIndex = 1;
			this.lblAvailPhoto.Text = "Available Photos: 0";
			// 
			// pbPhoto
			// 
			this.pbPhoto.Image = ((System.Drawing.Image)(resources.GetObject("pbPhoto.Image")));
			this.pbPhoto.Location = new System.Drawing.Point(8, 16);
			this.pbPhoto.Name = "pbPhoto";
			this.pbPhoto.Size = new System.Drawing.Size(48, 40);
			this.pbPhoto.TabIndex = 0;
			this.pbPhoto.TabStop = false;
			// 
			// btnTest
			// 
			this.btnTest.Location = new System.Drawing.Point(184, 328);
			this.btnTest.Name = "btnTest";
			this.btnTest.TabIndex = 18;
			this.btnTest.Text = "Test";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.menuItem1,
																					this.menuItem2,
																					this.menuItem3});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuRebuildIndex,
																					  this.menuItem11,
																					  this.mnuExit});
			this.menuItem1.Text = "&File";
			// 
			// mnuRebuildIndex
			// 
			this.mnuRebuildIndex.Index = 0;
			this.mnuRebuildIndex.Text = "Rebuild Index";
			this.mnuRebuildIndex.Click += new System.EventHandler(this.mnuRebuildIndex_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 1;
			this.menuItem11.Text = "-";
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 2;
			this.mnuExit.Text = "&Exit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem4,
																					  this.menuItem6,
																					  this.mnuSetSpace,
																					  this.mnuDisableIndexer});
			this.menuItem2.Text = "&Options";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuVideoStructure,
																					  this.mnuMusicStructure,
																					  this.mnuPhotoStructure});
			this.menuItem4.Text = "Directory Structures";
			// 
			// mnuVideoStructure
			// 
			this.mnuVideoStructure.Index = 0;
			this.mnuVideoStructure.Text = "Keep Video Directory Structure";
			this.mnuVideoStructure.Visible = false;
			this.mnuVideoStructure.Click += new System.EventHandler(this.mnuVideoStructure_Click_1);
			// 
			// mnuMusicStructure
			// 
			this.mnuMusicStructure.Index = 1;
			this.mnuMusicStructure.Text = "Keep Music Directory Structure";
			this.mnuMusicStructure.Click += new System.EventHandler(this.mnuMusicStructure_Click_1);
			// 
			// mnuPhotoStructure
			// 
			this.mnuPhotoStructure.Index = 2;
			this.mnuPhotoStructure.Text = "Keep Photo Directory Structure";
			this.mnuPhotoStructure.Click += new System.EventHandler(this.mnuPhotoStructure_Click_1);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 1;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuAT3,
																					  this.mnuATP,
																					  this.mnuOMA,
																					  this.mnuOMG,
																					  this.mnuMP3});
			this.menuItem6.Text = "Music Shuffling";
			// 
			// mnuAT3
			// 
			this.mnuAT3.Index = 0;
			this.mnuAT3.Text = ".at3";
			this.mnuAT3.Click += new System.EventHandler(this.mnuAT3_Click);
			// 
			// mnuATP
			// 
			this.mnuATP.Index = 1;
			this.mnuATP.Text = ".atp";
			this.mnuATP.Click += new System.EventHandler(this.mnuATP_Click);
			// 
			// mnuOMA
			// 
			this.mnuOMA.Index = 2;
			this.mnuOMA.Text = ".oma";
			this.mnuOMA.Click += new System.EventHandler(this.mnuOMA_Click);
			// 
			// mnuOMG
			// 
			this.mnuOMG.Index = 3;
			this.mnuOMG.Text = ".omg";
			this.mnuOMG.Click += new System.EventHandler(this.mnuOMG_Click);
			// 
			// mnuMP3
			// 
			this.mnuMP3.Index = 4;
			this.mnuMP3.Text = ".mp3";
			this.mnuMP3.Click += new System.EventHandler(this.mnuMP3_Click);
			// 
			// mnuSetSpace
			// 
			this.mnuSetSpace.Enabled = false;
			this.mnuSetSpace.Index = 2;
			this.mnuSetSpace.Text = "Set Free Space";
			this.mnuSetSpace.Click += new System.EventHandler(this.mnuSetSpace_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem9,
																					  this.menuItem10,
																					  this.menuItem7,
																					  this.menuItem8,
																					  this.menuItem5});
			this.menuItem3.Text = "&Help";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 0;
			this.menuItem9.Text = "Quick Start Guide";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "Check For Updates";
			this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "PSP Shuffle Website";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 3;
			this.menuItem8.Text = "-";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "&About";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// lblInstruct
			// 
			this.lblInstruct.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblInstruct.Location = new System.Drawing.Point(256, 168);
			this.lblInstruct.Name = "lblInstruct";
			this.lblInstruct.Size = new System.Drawing.Size(240, 23);
			this.lblInstruct.TabIndex = 19;
			this.lblInstruct.Text = "Click Below To Begin Shuffling";
			this.lblInstruct.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblInstruct.Visible = false;
			// 
			// mnuDisableIndexer
			// 
			this.mnuDisableIndexer.Index = 3;
			this.mnuDisableIndexer.Text = "Disable Indexing Service";
			this.mnuDisableIndexer.Click += new System.EventHandler(this.mnuDisableIndexer_Click);
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(506, 251);
			this.Controls.Add(this.lblInstruct);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.gbPhoto);
			this.Controls.Add(this.gbMusic);
			this.Controls.Add(this.txtPSPCapacity);
			this.Controls.Add(this.txtPSPFreeSpace);
			this.Controls.Add(this.gbVideo);
			this.Controls.Add(this.btnShuffle);
			this.Controls.Add(this.txtPSPDrive);
			this.Controls.Add(this.lblPSPStatus);
			this.Controls.Add(this.lblVideoSize);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mnuMain;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PSP Shuffle";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.gbVideo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbVideos)).EndInit();
			this.gbMusic.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbMusic)).EndInit();
			this.gbPhoto.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbPhotos)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() {
			// Blocks on the message loop until the main form closes.
			Application.Run(new frmMain());
		}

		#region "Events"
		/// <summary>
		/// Load proceeds only if every step succeeds, in order; &amp;&amp; short-circuits, so a
		/// failed step skips the ones after it.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e) {
			//Set up form and check that prerequisites are met
			
			
			
			//Load all directories
			if(this.checkPSPStatus() && this.loadDirectories() && this.loadDisplays("all")) {
				// Runs after loadDirectories, which opens the settings file with OpenOrCreate; the
				// file therefore exists when readPercentages opens it with FileMode.Open.
				this.readPercentages();
				if(bIndexer.Equals(true))
					this.indexerService("stop");
				// Called with the same index path that loadDisplays and shuffle open.
				indexer.touch(Application.StartupPath + @"\pspshuffle.index");
				// The timer starts only here, so a failed load leaves automatic drive rechecking
				// off.
				this.tmrPSPConnected.Enabled = true;
			}
			
		}

		/// <summary>
		/// sType selects "all", "photo", "video" or "music"; each matching section counts that
		/// type's records and sums their sizes into the labels. Returns false and disables
		/// shuffling on any exception.
		/// </summary>
		public bool loadDisplays(string sType) {
			try {

				// The index file is opened once and shared by all three sections, then closed
				// before returning.
				ObjectContainer indexer = Db4o.openFile(Application.StartupPath + @"\pspshuffle.index");
				com.db4o.ObjectSet result = null;
				int iCount;

				//Get all photos that have been indexed
				if(sType.Equals("all") || sType.Equals("photo")) {
					dMediaSize = 0;
					iCount = 1;
					// A db4o query-by-example template: null and zero fields are ignored, so only
					// the type string narrows the match to every record of that type.
					PSPShuffleMedia.media photoIndex = new PSPShuffleMedia.media("photo",null,null,null,null,0);
					result = indexer.get(photoIndex);
					// With no records the count and size labels keep their previous text, so a
					// type with nothing indexed still shows the designer defaults.
					if(result.size() > 0) {
						Application.DoEvents();
						status.Show();
						Application.DoEvents();
						status.setLabel("Reading Photos...");
						Application.DoEvents();
						status.setProgressMax(result.size());
						this.lblAvailPhoto.Text = "Available Photos: " + result.size().ToString();
						while(result.hasNext()) {
							// Each record's ToString is a '|'-separated string; field 5 is read as
							// the file size in bytes.
							string[] aryFile = result.next().ToString().Split(Convert.ToChar("|"));
							
							dMediaSize += Convert.ToDouble(aryFile[5]);
							
							status.setProgress(iCount);
							iCount++;
						}
						Application.DoEvents();
						status.setMaxOut();
						status.Hide();
						// Converts bytes to megabytes; for example 5242880 bytes becomes 5 and is
						// shown through the "N" format with group separators and decimals.
						dMediaSize = dMediaSize /1048576;
						string sTotal = dMediaSize.ToString("N");
						this.lblSizePhotos.Text = "Total Disk Space: " + sTotal + "MB";
					}
				}
				
				//Get all videos that have been indexed
				if(sType.Equals("all") || sType.Equals("video")) {
					dMediaSize = 0;
					iCount = 1;
					PSPShuffleMedia.media videoIndex = new PSPShuffleMedia.media("video",null,null,null,null,0);
					result = indexer.get(videoIndex);
					if(result.size() > 0) {
						Application.DoEvents();
						status.Show();
						Application.DoEvents();
						status.setLabel("Reading Videos...");
						Application.DoEvents();
						status.setProgressMax(result.size());
						this.lblAvailVideo.Text = "Available Videos: " + result.size().ToString();
						while(result.hasNext()) {
							string[] aryFile = result.next().ToString().Split(Convert.ToChar("|"));
							
							dMediaSize += Convert.ToDouble(aryFile[5]);
							
							status.setProgress(iCount);
							iCount++;
						}
						Application.DoEvents();
						status.setMaxOut();
						status.Hide();
						dMediaSize = dMediaSize /1048576;
						string sTotal = dMediaSize.ToString("N");
						this.lblSizeVideo.Text = "Total Disk Space: " + sTotal + "MB";
					}
				}

				//Get all music that has been indexed
				if(sType.Equals("all") || sType.Equals("music")) {
					dMediaSize = 0;
					iCount = 1;
					PSPShuffleMedia.media musicIndex = new PSPShuffleMedia.media("music",null,null,null,null,0);
					result = indexer.get(musicIndex);
					if(result.size() > 0) {
						Application.DoEvents();
						status.Show();
						Application.DoEvents();
						status.setLabel("Reading Music...");
						Application.DoEvents();
						status.setProgressMax(result.size());
						this.lblAvailMusic.Text = "Available Tracks: " + result.size().ToString();
						while(result.hasNext()) {
							string[] aryFile = result.next().ToString().Split(Convert.ToChar("|"));
							dMediaSize += Convert.ToDouble(aryFile[5]);
							
							status.setProgress(iCount);
							iCount++;
						}
						Application.DoEvents();
						status.setMaxOut();
						status.Hide();
						dMediaSize = dMediaSize /1048576;
						string sTotal = dMediaSize.ToString("N");
						this.lblSizeMusic.Text = "Total Disk Space: " + sTotal + "MB";
					}
				}

				// Runs only on success; the catch below returns without closing.
				indexer.close();

				return true;
			} catch(Exception) {
				this.lblPSPStatus.Text = "Error Reading Directories!";
				this.btnShuffle.Enabled = false;
				this.mnuSetSpace.Enabled = false;
				return false;
			}
		}

		/// <summary>
		/// Scans every logical drive for a PSP\SAVEDATA folder and stops at the first match.
		/// Returns true whether or not one is found; false means only that an exception occurred.
		/// </summary>
		private bool checkPSPStatus() {
			try {
				string[] aryDrives = Directory.GetLogicalDrives();
				for(int i=0; i<aryDrives.Length; i++) {
					// Path.Combine joins the drive root, such as "E:\", with the relative folder
					// to give "E:\PSP\SAVEDATA".
					string sDrive = Path.Combine(aryDrives[i], @"PSP\SAVEDATA");
					DirectoryInfo diPSP = new DirectoryInfo(sDrive);
					if(diPSP.Exists) {
						this.lblPSPStatus.Text = "PSP Connected!";
						this.lblInstruct.Visible = true;
						this.txtPSPDrive.Text = aryDrives[i];
						// Capacity is read after the drive text is set, because getPSPCapacity
						// takes its device ID from that text box.
						this.txtPSPCapacity.Text = this.getPSPCapacity().ToString();
						this.btnShuffle.Enabled = true;
						this.mnuSetSpace.Enabled = true;
						break;
					}
					else {
						// Runs for every non-matching drive checked before a match, so when no
						// drive matches, the disconnected state from the last drive is what
						// remains.
						this.lblPSPStatus.Text = "PSP Not Connected!";
						this.lblInstruct.Visible = false;
						this.txtPSPDrive.Text = "";
						this.btnShuffle.Enabled = false;
						this.mnuSetSpace.Enabled = false;
					}
				}
				return true;
			} catch(Exception) {
				this.lblPSPStatus.Text = "Error Location PSP!";
				this.txtPSPDrive.Text = "";
				this.btnShuffle.Enabled = false;
				this.mnuSetSpace.Enabled = false;
				return false;				
			}
		}

        
		/// <summary>
		/// Also re-enables the shuffle button whenever the drive is found, which is why
		/// btnShuffle_Click turns this timer off while it runs.
		/// </summary>
		private void tmrPSPConnected_Tick(object sender, System.EventArgs e) {
			this.checkPSPStatus();
		}

		private void tbVideos_Scroll_1(object sender, System.EventArgs e) {
			lblVideoPct.Text = tbVideos.Value + "% Reserved For Videos";
		}

		/// <summary>
		/// Empties the video, music and photo folders on the drive, creating any that are missing
		/// so GetFiles does not fail. Returns an empty string on success or an error message, and
		/// btnShuffle_Click treats any non-empty result as a reason to stop.
		/// </summary>
		private string deleteFiles() {
			string sResult = "";
			try {
				//Delete all videos
				DirectoryInfo diTemp = new DirectoryInfo(txtPSPDrive.Text + @"\MP_ROOT\100MNV01");
				if(diTemp.Exists.Equals(false))
					diTemp.Create();
				
				// The progress maximum is a fixed 500 for every folder, not the real file count.
				status.setProgressMax(500);
				int iCount = 1;
				foreach(FileInfo fi in diTemp.GetFiles()) {
					fi.Delete();
					Application.DoEvents();
					status.setLabel("Clearing Video Directory");
					status.setProgress(iCount);
					iCount++;
				}

				// Subfolders are removed recursively after the loose files, so folder structures
				// copied by earlier shuffles are gone as well.
				foreach(DirectoryInfo di in diTemp.GetDirectories())
					di.Delete(true);

				status.setMaxOut();

				//Delete all music
				iCount = 1;
				diTemp = new DirectoryInfo(txtPSPDrive.Text + @"\PSP\MUSIC");
				if(diTemp.Exists.Equals(false))
					diTemp.Create();
				foreach(FileInfo fi in diTemp.GetFiles()) {
					fi.Delete();
					Application.DoEvents();
					status.setLabel("Clearing Music Directory");
					status.setProgress(iCount);
					iCount++;
				}

				foreach(DirectoryInfo di in diTemp.GetDirectories())
					di.Delete(true);
				status.setMaxOut();

				//Delete all photos
				iCount = 1;
				diTemp = new DirectoryInfo(txtPSPDrive.Text + @"\PSP\PHOTO");
				if(diTemp.Exists.Equals(false))
					diTemp.Create();
				foreach(FileInfo fi in diTemp.GetFiles()) {
					fi.Delete();
					Application.DoEvents();
					status.setLabel("Clearing Photo Directory");
					status.setProgress(iCount);
					iCount++;
				}

				foreach(DirectoryInfo di in diTemp.GetDirectories())
					di.Delete(true);
				status.setMaxOut();
				
				Application.DoEvents();
			} catch(Exception) {
				status.setLabel("Error Clearing Directories.  Shuffling will not continue.");
				sResult = "Error clearing directories.  Shuffling will not continue.";
			}
			
			return sResult;
		}
        
		/// <summary>
		/// Asks WMI for the total size in bytes of the drive named by the first two characters of
		/// txtPSPDrive, for example "E:" from "E:\". Returns 0 on any exception, including an empty
		/// drive text that makes Substring throw.
		/// </summary>
		public double getPSPCapacity() {
			
			try {
				ManagementObjectSearcher oquery = new ManagementObjectSearcher(new SelectQuery("SELECT Size FROM Win32_LogicalDisk WHERE deviceID = '" + this.txtPSPDrive.Text.Substring(0,2) + "'"));
				ManagementObjectCollection queryCollection = oquery.Get();
				double dCapacity = 0;

				// If more than one instance is returned, the last one's value is kept.
				foreach (ManagementObject mo in queryCollection)
					dCapacity = Convert.ToDouble(mo.Properties["Size"].Value);
                	
				return dCapacity;
			} catch(Exception) {
				return 0;
			}

		}
        
		/// <summary>
		/// Same WMI lookup as getPSPCapacity but for free bytes, minus the reserve; for example
		/// 2000000000 free with a 100000000 reserve returns 1900000000. The result can go below
		/// zero when the reserve exceeds the free space.
		/// </summary>
		private double getPSPFreeSpace() {
			try {
                
				ManagementObjectSearcher oquery = new ManagementObjectSearcher(new SelectQuery("SELECT FreeSpace FROM Win32_LogicalDisk WHERE deviceID = '" + this.txtPSPDrive.Text.Substring(0,2) + "'"));
				ManagementObjectCollection queryCollection = oquery.Get();
				double dFreeSpace = 0;

				foreach (ManagementObject mo in queryCollection)
					dFreeSpace = Convert.ToDouble(mo.Properties["FreeSpace"].Value);

				return (dFreeSpace - dLeaveFree);
			} catch(Exception) {
				return 0;
			}
		
		}

        
		/**********************************
		* START SHUFFLE 
		***********************************/
		private void btnShuffle_Click(object sender, System.EventArgs e) {
			// Stops the drive timer so its checkPSPStatus call cannot re-enable the button while a
			// shuffle is in progress; it is turned back on at the end of every path.
			this.tmrPSPConnected.Enabled = false;
			this.btnShuffle.Enabled = false;
			this.mnuSetSpace.Enabled = false;
			// The three sliders must add up to exactly 100, for example 40 + 30 + 30; any other
			// total only shows a warning.
			if((this.tbVideos.Value + this.tbPhotos.Value + this.tbMusic.Value) == 100) {
				this.btnShuffle.Enabled = false;
				this.mnuSetSpace.Enabled = false;
				string sResult = MessageBox.Show("Warning!  All videos, music and photos currently on the PSP will be deleted!","PSP Shuffle",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning).ToString();
				// On Cancel at either prompt nothing is reset here; the button stays disabled
				// until a later timer tick finds the drive and re-enables it.
				if(sResult.Equals("OK")) {
					sResult = MessageBox.Show("Shuffling Beginning.  Do Not Disconnect PSP!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Warning).ToString();
					if(sResult.Equals("OK")) {
						this.Enabled = false;
						status.Show();
						// Deletion runs before the free-space query, so the space freed by
						// removing old media is included in the budgets.
						string sError = this.deleteFiles();

						if(sError.Equals("")) {
							try {
								
								// Refreshes the allowed extensions from the menu check marks at
								// this moment, since shuffle reads the shared list.
								aryAllowedMusic = this.getAllowedMusic();
								
								// Snapshot of free space taken once; the video and, where music is
								// above zero, photo budgets are fractions of this same figure.
								txtPSPFreeSpace.Text = this.getPSPFreeSpace().ToString();
								
								if(this.mnuVideoStructure.Checked.Equals(true))
									this.shuffle(txtPSPDrive.Text + @"\MP_ROOT\100MNV01", Convert.ToDouble(this.tbVideos.Value), "video", false,true);
								else
									this.shuffle(txtPSPDrive.Text + @"\MP_ROOT\100MNV01", Convert.ToDouble(this.tbVideos.Value), "video", false,false);

								// With music at 0%, photos are the last type given space, so they
								// use all that remains instead of their percentage.
								if(this.tbMusic.Value == 0)
									if(this.mnuPhotoStructure.Checked.Equals(true))
										this.shuffle(txtPSPDrive.Text + @"\PSP\PHOTO", Convert.ToDouble(this.tbPhotos.Value), "photo", true,true);
									else
										this.shuffle(txtPSPDrive.Text + @"\PSP\PHOTO", Convert.ToDouble(this.tbPhotos.Value), "photo", true,false);
								else
									if(this.mnuPhotoStructure.Checked.Equals(true))
										this.shuffle(txtPSPDrive.Text + @"\PSP\PHOTO", Convert.ToDouble(this.tbPhotos.Value), "photo", false,true);
									else
										this.shuffle(txtPSPDrive.Text + @"\PSP\PHOTO", Convert.ToDouble(this.tbPhotos.Value), "photo", false,false);

								// Music always runs last with bUseAll true, taking whatever free
								// space is left after videos and photos.
								if(this.mnuMusicStructure.Checked.Equals(true))
									this.shuffle(txtPSPDrive.Text + @"\PSP\MUSIC", Convert.ToDouble(this.tbMusic.Value), "music", true,true);
								else
									this.shuffle(txtPSPDrive.Text + @"\PSP\MUSIC", Convert.ToDouble(this.tbMusic.Value), "music", true,false);

								status.setLabel("Done.");
								status.setProgress(0);
								this.btnShuffle.Enabled = true;
								this.mnuSetSpace.Enabled = true;
								status.Hide();
								this.Enabled = true;
								MessageBox.Show("Shuffle Complete","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Information);
							} catch(Exception) {
								// After an error the shuffle button is not re-enabled here; the
								// restarted timer re-enables it when the drive is found.
								this.Enabled = true;
								MessageBox.Show("Error While Shuffling!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Error);
							}
						} else {
							this.Enabled = true;
							status.Hide();
							MessageBox.Show(sError,"PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Error);
							// A failed clear is shown as a lost connection until the next timer
							// tick rechecks the drive.
							this.lblPSPStatus.Text = "PSP Not Connected!";
							this.lblInstruct.Visible = false;
						}
					}
				}
			}
			else {
				MessageBox.Show("Percentages for Video, Music, and Photos must collectively equal 100%","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				this.btnShuffle.Enabled = true;
				this.mnuSetSpace.Enabled = true;
			}
			this.tmrPSPConnected.Enabled = true;
		}

		/// <summary>
		/// Copies random files of one type into sDestination until the byte budget runs out or no
		/// candidates remain. dPercent scales the free space held in txtPSPFreeSpace unless bUseAll
		/// asks for a fresh free-space query; bFolders keeps each file's stored subfolder instead
		/// of putting everything at the destination root.
		/// </summary>
		private void shuffle(string sDestination, double dPercent, string sType, bool bUseAll, bool bFolders) {
			
			//If music sTypeName is for Music
			//If photo sTypeName is for photos
			//If video sTypeName is for videos
			string sTypeName = "";
			// Display name used only in the progress label.
			if(sType.Equals("music"))
				sTypeName = "Music";
			else if(sType.Equals("photo"))
				sTypeName = "Photos";
			else if(sType.Equals("video"))
				sTypeName = "Videos";

			// Three parallel lists, one entry per index record; every removal must use the same
			// position in all three to keep them aligned.
			ArrayList aryMediaFile = new ArrayList();
			ArrayList aryMediaDir = new ArrayList();
			ArrayList aryMediaSize = new ArrayList();
			

			ObjectContainer indexerCont = Db4o.openFile(Application.StartupPath + @"\pspshuffle.index");
			PSPShuffleMedia.media mediaQuery = new PSPShuffleMedia.media(sType,null,null,null,null,0);
			com.db4o.ObjectSet queryResult = indexerCont.get(mediaQuery);

			while(queryResult.hasNext()) {
				// Field 2 is used as the source file path, field 3 as the subfolder appended to
				// the destination, and field 5 as the size in bytes.
				string[] aryFile = queryResult.next().ToString().Split(Convert.ToChar("|"));
				aryMediaFile.Add(aryFile[2]);
				aryMediaSize.Add(aryFile[5]);
				if(bFolders.Equals(true))
					aryMediaDir.Add(aryFile[3]);
				else
					aryMediaDir.Add(@"\");
			}
			
			indexerCont.close();

			//Get percentage
			double dLeftSpace = Convert.ToDouble(txtPSPFreeSpace.Text);
			
			if(bUseAll.Equals(false)) {		
				// Example: 1000000000 free bytes at 40% gives a budget of 400000000.
				dLeftSpace = dLeftSpace * (dPercent / 100);
			}else if(bUseAll.Equals(true)) {		
				// Queries WMI again so the last type sees space already used by earlier types.
				txtPSPFreeSpace.Text = this.getPSPFreeSpace().ToString();
				dLeftSpace = Convert.ToDouble(txtPSPFreeSpace.Text);
			}

			//Round for progressbar
			string sDecimal = dLeftSpace.ToString();
			// Drops the fractional part by cutting the text at the decimal point, since
			// Convert.ToInt64 needs a whole number.
			if(sDecimal.IndexOf(".") >= 0)
				sDecimal = sDecimal.Substring(0, sDecimal.IndexOf("."));

			// The progress bar counts kilobytes: 400000000 bytes gives a maximum of 390625.
			status.setProgressMax(Convert.ToInt32(Convert.ToInt64(sDecimal) / 1024));
			status.setProgress(0);

			double dCopiedFiles = 0;
			bool bDone = false;
			Random rnd = new Random();
			while(bDone.Equals(false)) {
				
				// With an empty list Next(0) returns 0, and the count check below then ends the
				// loop.
				int iFile = rnd.Next(aryMediaFile.Count);

				if(aryMediaFile.Count > 0 & aryMediaSize.Count > 0 ) {
					// A file larger than the remaining budget is dropped for good, since the
					// budget only shrinks, so the loop always ends after at most one pass per
					// file.
					if(double.Parse(aryMediaSize[iFile].ToString()) >= 0 & double.Parse(aryMediaSize[iFile].ToString()) <= dLeftSpace) {
				
						string sOrigFile = aryMediaFile[iFile].ToString();
						FileInfo fiOrigFile = new FileInfo(sOrigFile);
				
						bool bCopyFile = true;
						//Check to see if music file type is allowed
						if(sType.Equals("music") && !aryAllowedMusic.Contains(fiOrigFile.Extension)) {
								bCopyFile = false;
						}

						Application.DoEvents();
						if(bCopyFile.Equals(true))  {
							try {
								Application.DoEvents();
								status.setLabel("Shuffling " + sTypeName + ": " + fiOrigFile.Name);
								// Creates the destination subfolder when folder structure is kept
								// and the folder does not exist yet.
								DirectoryInfo diDirCheck = new DirectoryInfo(sDestination + aryMediaDir[iFile].ToString());

								if(diDirCheck.Exists.Equals(false))
									diDirCheck.Create();
						
								//Copy the media file
								fiOrigFile.CopyTo(sDestination + aryMediaDir[iFile].ToString() + fiOrigFile.Name, true);
								//If its a video, lets copy the thumbnail too
								if(sType.Equals("video")) {
									try {
										sOrigFile = aryMediaFile[iFile].ToString();
										// Looks for a thumbnail with the same path up to its first
										// dot, trying a lowercase extension and then an uppercase
										// one; any failure here is ignored so the video copy still
										// counts.
										sOrigFile = sOrigFile.Substring(0, sOrigFile.IndexOf(".")) + ".thm";
										fiOrigFile = new FileInfo(sOrigFile);
										if(fiOrigFile.Exists) {
											fiOrigFile.CopyTo(sDestination + aryMediaDir[iFile].ToString() + fiOrigFile.Name, true);
										} else {
											sOrigFile = aryMediaFile[iFile].ToString();
											sOrigFile = sOrigFile.Substring(0, sOrigFile.IndexOf(".")) + ".THM";
											fiOrigFile = new FileInfo(sOrigFile);
											if(fiOrigFile.Exists)
												fiOrigFile.CopyTo(sDestination + aryMediaDir[iFile].ToString() + fiOrigFile.Name, true);
										}
									} catch(Exception) {
									}
								}
							} catch(Exception) {
							}
						}

						//Remove file from ArrayList & update progress bar
						if(bCopyFile.Equals(true)) {
							// Only allowed files are charged; the running total drives the
							// progress bar in kilobytes.
							dCopiedFiles += double.Parse(aryMediaSize[iFile].ToString());
							dLeftSpace = dLeftSpace - double.Parse(aryMediaSize[iFile].ToString());
						}
						aryMediaFile.RemoveAt(iFile);
						aryMediaDir.RemoveAt(iFile);
						aryMediaSize.RemoveAt(iFile);
						status.setProgress(Convert.ToInt32(dCopiedFiles / 1024));

					} else {//if bytes > dLeftSpace then find files that have a chance
						aryMediaFile.RemoveAt(iFile);
						aryMediaDir.RemoveAt(iFile);
						aryMediaSize.RemoveAt(iFile);
						
						
					}
				} else {//if no more files go to next type
					// Reached once every candidate has been used or rejected.
					status.setMaxOut();
					break;
				}

			}

			aryMediaFile.Clear();
			aryMediaDir.Clear();
			aryMediaSize.Clear();

		
		}

		
		/// <summary>
		/// Applies the saved settings: slider values, keep-folder check marks, allowed music
		/// extensions, reserve bytes and the indexer flag. Each media element is applied once
		/// through its flag. Only XmlException is caught, which leaves any settings read so far in
		/// place.
		/// </summary>
		private void readPercentages() {
			/*Reads the saved media percentages for video, photo and music*/
			try {
				FileStream fs = new FileStream(Application.ExecutablePath + ".settings",FileMode.Open);

				XmlTextReader xmlr = new XmlTextReader(fs);
				xmlr.XmlResolver = null;
				xmlr.WhitespaceHandling = WhitespaceHandling.None;
				bool bSetVideo = false;
				bool bSetMusic = false;
				bool bSetPhotos = false;

				// An empty file, as left by loadDirectories' OpenOrCreate on first run, keeps
				// every designer default.
				if(fs.Length != 0) {
					xmlr.ReadStartElement();
					while(!xmlr.EOF) {
						if(xmlr.LocalName.Equals("videos") && bSetVideo.Equals(false)) {
							this.mnuVideoStructure.Checked = Convert.ToBoolean(xmlr.GetAttribute("keepdir"));
							// The stored value goes straight into the trackbar, which accepts only
							// 0 to 100.
							this.tbVideos.Value = Convert.ToInt32(xmlr.GetAttribute("percentage"));
							this.lblVideoPct.Text = xmlr.GetAttribute("percentage") + "% Reserved For Videos";
							xmlr.Read();
							bSetVideo = true;
						} else if(xmlr.LocalName.Equals("music") && bSetMusic.Equals(false)) {
							this.mnuMusicStructure.Checked = Convert.ToBoolean(xmlr.GetAttribute("keepdir"));
							this.tbMusic.Value = Convert.ToInt32(xmlr.GetAttribute("percentage"));
							this.lblMusicPct.Text = xmlr.GetAttribute("percentage") + "% Reservied For Music";

							string sAllowed = xmlr.GetAttribute("allow");
							string[] aryAllowed;
							// The allow attribute is the '|'-joined list saveSettings writes, for
							// example ".mp3|.MP3"; only the lowercase entries are checked here,
							// and each one sets its menu check mark.
							aryAllowed = sAllowed.Split(Convert.ToChar("|"));
							ArrayList aryAct = new ArrayList();
							for(int i=0; i<aryAllowed.Length; i++)
								aryAct.Add(aryAllowed[i]);
							if(aryAct.Contains(".at3"))
								this.mnuAT3.Checked = true;

							if(aryAct.Contains(".atp"))
								this.mnuATP.Checked = true;

							if(aryAct.Contains(".oma"))
								this.mnuOMA.Checked = true;

							if(aryAct.Contains(".omg"))
								this.mnuOMG.Checked = true;

							if(aryAct.Contains(".mp3"))
								this.mnuMP3.Checked = true;

							xmlr.Read();
							bSetMusic = true;
						} else if(xmlr.LocalName.Equals("photos") && bSetPhotos.Equals(false)) {
							this.mnuPhotoStructure.Checked = Convert.ToBoolean(xmlr.GetAttribute("keepdir"));
							this.tbPhotos.Value = Convert.ToInt32(xmlr.GetAttribute("percentage"));
							this.lblPhotoPct.Text = xmlr.GetAttribute("percentage") + "% Reservied For Photos";
							xmlr.Read();
							bSetPhotos = true;
						} else if(xmlr.LocalName.Equals("reserve")) {
							// ReadString reads the element text; the Read after it moves on to the
							// next node.
							dLeaveFree = Convert.ToDouble(xmlr.ReadString());
							xmlr.Read();
						} else if(xmlr.LocalName.Equals("indexer")) {
							// Any text other than "enabled" counts as disabled.
							if(xmlr.ReadString().Equals("enabled")) {
								this.mnuDisableIndexer.Checked = false;
								bIndexer = true;
							} else {
								this.mnuDisableIndexer.Checked = true;
								bIndexer = false;
							}
							xmlr.Read();
						} else
							xmlr.Read();
					}
					xmlr.Close();
				}

				fs.Close();
			} catch(XmlException) {
				return;
			}
		}

		private void tbPhotos_Scroll(object sender, System.EventArgs e) {
			this.lblPhotoPct.Text = Convert.ToString(this.tbPhotos.Value) + "% Reserved For Photos";
		}

		private void tbMusic_Scroll(object sender, System.EventArgs e) {
			this.lblMusicPct.Text = Convert.ToString(this.tbMusic.Value) + "% Reserved For Music";
		}

		/// <summary>
		/// The three link handlers reuse a single static picker per type, so selections persist
		/// between openings.
		/// </summary>
		private void lblVideo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			main = this;
			vid.Show();
		}

		/// <summary>
		/// Feeds each saved directory to its picker form. It expects the videos, music and photos
		/// sections in that order, as saveSettings writes them, and a section out of order is not
		/// read.
		/// </summary>
		private bool loadDirectories() {
			try {
				// OpenOrCreate creates an empty settings file on first run, which the length check
				// below then skips.
				FileStream fs = new FileStream(Application.ExecutablePath + ".settings",FileMode.OpenOrCreate);
				XmlTextReader xmlr = new XmlTextReader(fs);
				xmlr.XmlResolver = null;
				xmlr.WhitespaceHandling = WhitespaceHandling.None;

				if(fs.Length != 0) {
					xmlr.ReadStartElement();
					while(xmlr.LocalName.Equals("videos")) {
						// Moves from the section's start element onto its first directory child;
						// after the last directory the reader sits on the next section, which ends
						// this loop.
						xmlr.Read();
						while(xmlr.LocalName.Equals("directory")) {
							vid.loadDirectories(xmlr.ReadString());
							xmlr.Read();
						}

					}
				
					while(xmlr.LocalName.Equals("music")) {
						xmlr.Read();
						while(xmlr.LocalName.Equals("directory")) {
							music.loadDirectories(xmlr.ReadString());
							xmlr.Read();
						}

					}
                	
					while(xmlr.LocalName.Equals("photos")) {
						xmlr.Read();
						while(xmlr.LocalName.Equals("directory")) {
							photo.loadDirectories(xmlr.ReadString());
							xmlr.Read();
						}
					}

					xmlr.Close();
				}

				fs.Close();
				return true;
			} catch(XmlException) {
				this.lblPSPStatus.Text = "Error Reading Directories!";
				this.btnShuffle.Enabled = false;
				this.mnuSetSpace.Enabled = false;
				return false;
			}
		}

		/// <summary>
		/// Rewrites the settings file from scratch with FileMode.Create in the layout that
		/// loadDirectories and readPercentages read back. Any exception is swallowed, so a failed
		/// save leaves no message.
		/// </summary>
		private void saveSettings() {
			/*Saves all settings for percentages and directory locations*/
			try {
				FileStream fs = new FileStream(Application.ExecutablePath + ".settings",FileMode.Create);
				XmlTextWriter xmlw = new XmlTextWriter(fs, Encoding.UTF8);
				xmlw.WriteStartDocument();
				xmlw.WriteStartElement("settings");

			
				//Videos
				ArrayList aryDir = vid.getDirectories();
				xmlw.WriteStartElement("videos");
				xmlw.WriteAttributeString("percentage", Convert.ToString(this.tbVideos.Value));
				xmlw.WriteAttributeString("keepdir",this.mnuVideoStructure.Checked.ToString());
				for(int i=0; i<aryDir.Count; i++) {
					xmlw.WriteElementString("directory", aryDir[i].ToString());
				}
				xmlw.WriteEndElement();
				
				//Music
				ArrayList aryMusic = music.getDirectories();
				xmlw.WriteStartElement("music");
				xmlw.WriteAttributeString("percentage", Convert.ToString(this.tbMusic.Value));
				xmlw.WriteAttributeString("keepdir",this.mnuMusicStructure.Checked.ToString());
				// Rebuilds the allowed list from the menu first, so the saved value matches the
				// current check marks even if no shuffle ran.
				aryAllowedMusic = this.getAllowedMusic();
				string sAllowedMusic = "";
				for(int i=0; i<aryAllowedMusic.Count; i++)
					sAllowedMusic += aryAllowedMusic[i] + "|";

				// Drops the trailing separator; when no extension is checked the attribute is
				// written as an empty string.
				if(sAllowedMusic.Length > 0)
					sAllowedMusic = sAllowedMusic.Substring(0,sAllowedMusic.Length-1);
				xmlw.WriteAttributeString("allow",sAllowedMusic);

				for(int i=0; i<aryMusic.Count; i++)
					xmlw.WriteElementString("directory", aryMusic[i].ToString());
				xmlw.WriteEndElement();
				
				//Photos
				ArrayList aryPhotos = photo.getDirectories();
				xmlw.WriteStartElement("photos");
				xmlw.WriteAttributeString("percentage", Convert.ToString(this.tbPhotos.Value));
				xmlw.WriteAttributeString("keepdir",this.mnuPhotoStructure.Checked.ToString());
				for(int i=0; i<aryPhotos.Count; i++)
					xmlw.WriteElementString("directory", aryPhotos[i].ToString());
				xmlw.WriteEndElement();

				xmlw.WriteElementString("reserve",dLeaveFree.ToString());
				
				if(this.mnuDisableIndexer.Checked.Equals(true))
					xmlw.WriteElementString("indexer","disabled");
				else
					xmlw.WriteElementString("indexer","enabled");

				xmlw.WriteEndElement();
				xmlw.Close();
				fs.Close();
				
				// Sets a db4o global configuration option after the XML has been written.
				Db4o.configure().discardFreeSpace(50);
			} catch(Exception) {
				return;
			}
		}

		/// <summary>
		/// Writes the current reserve value to the console.
		/// </summary>
		private void btnTest_Click(object sender, System.EventArgs e) {
			System.Console.WriteLine(dLeaveFree);
		}

		private void lblMusic_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			main = this;
			music.Show();
		}

		private void lblPhoto_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			main = this;
			photo.Show();
		}

		private void mnuExit_Click(object sender, System.EventArgs e) {
			Application.Exit();
		}

		private void menuItem5_Click(object sender, System.EventArgs e) {
			frmAbout aboutFrm = new frmAbout();
			aboutFrm.Show();
		}

		private void menuItem7_Click(object sender, System.EventArgs e) {
			try {
				System.Diagnostics.Process.Start("http://www.media-mixer.example");
			}
			catch(Exception) {
				MessageBox.Show("Couldn't open the PSP Shuffle website!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		private void menuItem9_Click(object sender, System.EventArgs e) {
			try {
				System.Diagnostics.Process.Start(Application.StartupPath + @"\quickstart\index.htm");
			} catch(Exception) {
				MessageBox.Show("Could not launch quick start!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Downloads a remote text file and compares it exactly with Application.ProductVersion.
		/// Returns true only when the download succeeds and the text differs; a network error
		/// returns false, which the caller reports as being up to date.
		/// </summary>
		private bool checkVersion() {
			try {
				StringBuilder sb = new StringBuilder();
				byte[] buf = new byte[8192];

				HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.media-mixer.example/register/version.txt");
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();
 
				Stream resStream = response.GetResponseStream();
 
				int count = 0;

				do
				{
					// Reads in 8192-byte chunks until Read returns 0, decoding each chunk as
					// ASCII.
					count = resStream.Read(buf, 0, buf.Length);
					if(count != 0)
						sb.Append(Encoding.ASCII.GetString(buf, 0, count));

				}
				while (count > 0);

				string sResponse = sb.ToString();

				if(sResponse.Equals(Application.ProductVersion))
					return false;
				else
					return true;
			} catch(Exception) {
				return false;
			}
		}

		private void menuItem10_Click(object sender, System.EventArgs e) {
			if(checkVersion()) {
				string sResult = MessageBox.Show("There is a new version of PSP Shuffle available.  Would you like to download it now?","PSP Shuffle",MessageBoxButtons.YesNo,MessageBoxIcon.Information).ToString();
				if(sResult.Equals("Yes"))
					System.Diagnostics.Process.Start("http://www.media-mixer.example/dist/package.zip");
			} else {
				MessageBox.Show("You are running the most up to date version of PSP Shuffle.","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// This and the handlers below each flip one menu check mark; the state is read later by
		/// btnShuffle_Click, getAllowedMusic and saveSettings.
		/// </summary>
		private void mnuVideoStructure_Click_1(object sender, System.EventArgs e) {
			if(mnuVideoStructure.Checked.Equals(false))
				mnuVideoStructure.Checked = true;
			else
				mnuVideoStructure.Checked = false;
		}

		private void mnuMusicStructure_Click_1(object sender, System.EventArgs e) {
			if(mnuMusicStructure.Checked.Equals(false))
				mnuMusicStructure.Checked = true;
			else
				mnuMusicStructure.Checked = false;
		}

		private void mnuPhotoStructure_Click_1(object sender, System.EventArgs e) {
			if(mnuPhotoStructure.Checked.Equals(false))
				mnuPhotoStructure.Checked = true;
			else
				mnuPhotoStructure.Checked = false;
		}

		private void mnuAT3_Click(object sender, System.EventArgs e) {
			if(mnuAT3.Checked.Equals(false))
				mnuAT3.Checked = true;
			else
				mnuAT3.Checked = false;
		}

		private void mnuATP_Click(object sender, System.EventArgs e) {
			if(mnuATP.Checked.Equals(false))
				mnuATP.Checked = true;
			else
				mnuATP.Checked = false;
		}

		private void mnuOMG_Click(object sender, System.EventArgs e) {
			if(mnuOMG.Checked.Equals(false))
				mnuOMG.Checked = true;
			else
				mnuOMG.Checked = false;			
		}

		private void mnuOMA_Click(object sender, System.EventArgs e) {
			if(mnuOMA.Checked.Equals(false))
				mnuOMA.Checked = true;
			else
				mnuOMA.Checked = false;			
		}

		private void mnuMP3_Click(object sender, System.EventArgs e) {
			if(mnuMP3.Checked.Equals(false))
				mnuMP3.Checked = true;
			else
				mnuMP3.Checked = false;
		}
        #endregion


		/*////////////////////////////
		 * Get allowed music extensions
		 */////////////////////////////

		private ArrayList getAllowedMusic() {
			// Clears and refills the shared static list in place and returns that same instance,
			// so callers that assign the result get the same object.
			aryAllowedMusic.Clear();
			if(mnuAT3.Checked.Equals(true)) {
				// Both lowercase and uppercase forms are added because ArrayList.Contains compares
				// strings case-sensitively; other casings such as ".Mp3" are not matched.
				aryAllowedMusic.Add(".at3");
				aryAllowedMusic.Add(".AT3");
			}
			if(mnuATP.Checked.Equals(true)) {
				aryAllowedMusic.Add(".atp");
				aryAllowedMusic.Add(".ATP");
			}
			if(mnuOMA.Checked.Equals(true)) {
				aryAllowedMusic.Add(".oma");
				aryAllowedMusic.Add(".OMA");
			}
			if(mnuOMG.Checked.Equals(true)) {
				aryAllowedMusic.Add(".omg");
				aryAllowedMusic.Add(".OMG");
			}
			if(mnuMP3.Checked.Equals(true)) {
				aryAllowedMusic.Add(".mp3");
				aryAllowedMusic.Add(".MP3");
			}

			return aryAllowedMusic;

		}

		/// <summary>
		/// Publishes the drive and this form through static fields before showing the free-space
		/// dialog, which is reused across openings.
		/// </summary>
		private void mnuSetSpace_Click(object sender, System.EventArgs e) {
			sPSPDrive = this.txtPSPDrive.Text;
			main = this;
			fSpace.Show();
		}

		/// <summary>
		/// Runs service.bat from the application folder with "start" or "stop", without a window,
		/// and blocks until it exits, so the call finishes only after the script does.
		/// </summary>
		private void indexerService(string sType) {
			System.Diagnostics.Process indexer = new System.Diagnostics.Process();
			indexer.StartInfo.UseShellExecute = false;
			indexer.StartInfo.CreateNoWindow = true;
			indexer.StartInfo.FileName = Application.StartupPath + @"\service.bat";
			indexer.StartInfo.Arguments = sType;
			indexer.Start();
			indexer.WaitForExit();
		}

		/// <summary>
		/// Deletes the index file and reindexes every configured directory per type, in video,
		/// music, photo order, with each type's extension list. The first failure shows an error
		/// and skips every later type; on success the counts and sizes are reloaded.
		/// </summary>
		private void mnuRebuildIndex_Click(object sender, System.EventArgs e) {
			string sResult = MessageBox.Show("You are about to rebuild the index PSP Shuffle uses for storing file information.  Are you sure you wish to continue?","PSP Shuffle",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning).ToString();
			if(sResult.Equals("OK")) {
				sResult = MessageBox.Show("The indexing process may take a few minutes depending on the amount of files that need to be indexed.  You will be notified when the indexing is complete.","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Warning).ToString();
				if(sResult.Equals("OK")) {
					try {
						//Delete index
						FileInfo fiIndex = new FileInfo(Application.StartupPath + @"\pspshuffle.index");
						// FileInfo.Delete does not throw when the file is missing, so a rebuild
						// also works with no existing index.
						fiIndex.Delete();
						//Indexes files
						
						ArrayList aryDirVid = new ArrayList();
						ArrayList aryExtVid = new ArrayList();

						aryDirVid = vid.getDirectories();
						aryExtVid = vid.getExtensions();

						bool bIndexed = true;
						//Videos
						for(int i=0; i<aryDirVid.Count; i++) {
							bIndexed = indexer.index(Application.StartupPath + @"\pspshuffle.index","video",aryDirVid[i].ToString(),aryExtVid);
							if(bIndexed.Equals(false)) {
								MessageBox.Show("Error during index rebuild!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Error);
								break;
							}
						}

						
						if(bIndexed.Equals(true)) {
							//Music
							ArrayList aryDirMus = new ArrayList();
							ArrayList aryExtMus = new ArrayList();

							aryDirMus = music.getDirectories();
							aryExtMus = music.getExtensions();
							for(int i=0; i<aryDirMus.Count; i++) {
								bIndexed = indexer.index(Application.StartupPath + @"\pspshuffle.index","music",aryDirMus[i].ToString(),aryExtMus);
								if(bIndexed.Equals(false)) {
									MessageBox.Show("Error during index rebuild!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Error);
									break;
								}
							}
						}

						
						if(bIndexed.Equals(true)) {
							//Photos
							ArrayList aryDirPhot = new ArrayList();
							ArrayList aryExtPhot = new ArrayList();
							
							aryDirPhot = photo.getDirectories();
							aryExtPhot = photo.getExtensions();
							for(int i=0; i<aryDirPhot.Count; i++) {
								bIndexed = indexer.index(Application.StartupPath + @"\pspshuffle.index","photo",aryDirPhot[i].ToString(),aryExtPhot);
								if(bIndexed.Equals(false)) {
									MessageBox.Show("Error during index rebuild!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Error);
									break;
								}
							}
						}

						if(bIndexed.Equals(true)) {
							// Refreshes all three groups so the labels match the new index.
							this.loadDisplays("all");
							MessageBox.Show("PSP Shuffle index rebuilt successfully!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Information);
						}
					} catch(Exception) {
						MessageBox.Show("Error during index rebuild!","PSP Shuffle",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Changes only the flag and check mark; it takes effect at the next disposal or load
		/// through indexerService, and saveSettings stores it.
		/// </summary>
		private void mnuDisableIndexer_Click(object sender, System.EventArgs e) {
			if(mnuDisableIndexer.Checked.Equals(false)) {
				mnuDisableIndexer.Checked = true;
				bIndexer = false;
			} else {
				mnuDisableIndexer.Checked = false;
				bIndexer = true;
			}
		}






	}
}
