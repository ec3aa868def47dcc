/*
 * Tests starting and exiting: reading the settings XML and the index into the main window, and
 * saving settings at exit so the next start restores them. They also cover driving the indexing
 * service through service.bat, whose argument the harness logs one line per call.
 */
namespace PSPShuffle.Tests {
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;

	using Xunit;

	public class StartTests : Harness {
		[Fact]
		public void StartReadsSettingsAndIndexAndStopsTheService() {
			// a.mp3 (1 MB) and Sub/b.at3 (2 MB) make two tracks totalling 3.00MB.
			string sMusic = Path.GetDirectoryName(file("music/a.mp3", 1048576));
			file("music/Sub/b.at3", 2097152);
			indexer.index(sIndex, "music", sMusic, ((frmMusic)window("music")).getExtensions());

			frmMain main = start("<?xml version=\"1.0\"?><settings><videos percentage=\"40\" keepdir=\"False\" /><music percentage=\"35\" keepdir=\"True\" allow=\".mp3|.MP3\"><directory>" + sMusic + "</directory></music><photos percentage=\"25\" keepdir=\"False\" /><reserve>1048576</reserve><indexer>enabled</indexer></settings>");

			Assert.Equal("Available Tracks: 2", text(main, "lblAvailMusic"));
			Assert.Equal("Total Disk Space: 3.00MB", text(main, "lblSizeMusic"));
			Assert.Equal(35, ((TrackBar)get(main, "tbMusic")).Value);
			Assert.True(((MenuItem)get(main, "mnuMusicStructure")).Checked);
			Assert.True(((MenuItem)get(main, "mnuMP3")).Checked);
			Assert.False(((MenuItem)get(main, "mnuAT3")).Checked);
			Assert.Equal(1048576, frmMain.dLeaveFree);
			Assert.Equal(new ArrayList { sMusic }, ((frmMusic)window("music")).getDirectories());
			// A start with the indexer enabled asks the service to stop, once.
			Assert.Equal(new string[] { "stop" }, serviceRequests());
		}

		[Fact]
		public void ExitSavesSettingsThatTheNextStartRestores() {
			// No settings file, as at a first start. No device is mounted in this class, so the
			// status reads not connected.
			frmMain main = start(null);
			Assert.Equal("PSP Not Connected!", text(main, "lblPSPStatus"));
			((TrackBar)get(main, "tbVideos")).Value = 60;
			click(main, "mnuOMA");
			click(main, "mnuPhotoStructure");
			frmMain.dLeaveFree = 5242880;
			((frmPhoto)window("photo")).loadDirectories(sMedia);
			click(main, "mnuExit");
			Application.DoEvents();
			Assert.True(main.IsDisposed);
			// The log's first line is the stop requested at start and the second is the start
			// requested at exit.
			Assert.Equal("start", serviceRequests()[1]);

			// Resets the reserve and the photo window so the values checked next can only come
			// from the saved file.
			frmMain.dLeaveFree = 0;
			typeof(frmMain).GetField("photo", MEMBERS).SetValue(null, new frmPhoto());
			main = start(File.ReadAllText(sSettings));
			Assert.Equal(60, ((TrackBar)get(main, "tbVideos")).Value);
			Assert.True(((MenuItem)get(main, "mnuOMA")).Checked);
			Assert.False(((MenuItem)get(main, "mnuMP3")).Checked);
			Assert.True(((MenuItem)get(main, "mnuPhotoStructure")).Checked);
			Assert.False(((MenuItem)get(main, "mnuMusicStructure")).Checked);
			Assert.Equal(5242880, frmMain.dLeaveFree);
			Assert.Equal(new ArrayList { sMedia }, ((frmPhoto)window("photo")).getDirectories());
		}

		[Fact]
		public void DisabledIndexingServiceIsNotStartedAtExitNorStoppedAtTheNextStart() {
			frmMain main = start("");
			click(main, "mnuDisableIndexer");
			main.Dispose();
			// With the indexer disabled, no start is requested at exit, so only the stop from the
			// first start is logged.
			Assert.Equal(new string[] { "stop" }, serviceRequests());
			Assert.Contains("<indexer>disabled</indexer>", File.ReadAllText(sSettings));

			main = start(File.ReadAllText(sSettings));
			Assert.True(((MenuItem)get(main, "mnuDisableIndexer")).Checked);
			main.Dispose();
			// The settings were saved as disabled, so the second start requests no stop and the
			// log is unchanged.
			Assert.Equal(new string[] { "stop" }, serviceRequests());
		}
	}
}
