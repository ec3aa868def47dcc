/*
 * Tests that need a PSP: a script mounts a memory stick at /P before each test and unmounts it
 * afterwards. They cover finding and losing the device, setting the reserve, and how a shuffle
 * splits the free space. The space is divided by the type percentages after the reserve is taken
 * off, music formats are filtered, and shares larger than two gigabytes are handled.
 */
namespace PSPShuffle.Tests {
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;

	using Xunit;

	public class PspTests : Harness {
		public PspTests() {
			psp("connect");
		}

		public override void Dispose() {
			// The base cleanup runs first, and the device is unmounted after it.
			base.Dispose();
			psp("disconnect");
		}

		[Fact]
		public void PspIsFoundWhenConnectedAndLostWhenDisconnected() {
			frmMain main = start("");
			Assert.Equal("PSP Connected!", text(main, "lblPSPStatus"));
			Assert.Equal("/P", text(main, "txtPSPDrive"));
			// 67108864 bytes is 64 MB, the size of the mounted stick.
			Assert.Equal("67108864", text(main, "txtPSPCapacity"));
			Assert.True(((Button)get(main, "btnShuffle")).Enabled);

			psp("disconnect");
			((Timer)get(main, "tmrPSPConnected")).Interval = 100;
			for(int i = 0; i < 50 && text(main, "lblPSPStatus").Equals("PSP Connected!"); i++) {
				System.Threading.Thread.Sleep(100);
				// Pumps messages so the timer's ticks can run on this thread.
				Application.DoEvents();
			}
			Assert.Equal("PSP Not Connected!", text(main, "lblPSPStatus"));
			Assert.False(((Button)get(main, "btnShuffle")).Enabled);
			Assert.False(((MenuItem)get(main, "mnuSetSpace")).Enabled);
		}

		[Fact]
		public void SetFreeSpaceTakesMegabytesAndRefusesOtherText() {
			frmMain main = start("");
			click(main, "mnuSetSpace");
			frmFreeSpace fSpace = (frmFreeSpace)window("fSpace");
			Assert.Equal("PSP Drive: /P", text(fSpace, "lblDrive"));
			Assert.Equal("Capacity: 64.00MB", text(fSpace, "lblCapacity"));

			((TextBox)get(fSpace, "txtLeaveFree")).Text = "ten";
			// "ten" does not parse, so the reserve stays 0 and exactly one warning is recorded.
			click(fSpace, "btnSet");
			Assert.Equal(0, frmMain.dLeaveFree);
			Assert.Single(aryMessages);

			((TextBox)get(fSpace, "txtLeaveFree")).Text = "10";
			click(fSpace, "btnSet");
			// 10 × 1048576 = 10485760 bytes. A valid entry also hides the window.
			Assert.Equal(10485760, frmMain.dLeaveFree);
			Assert.False(fSpace.Visible);

			click(main, "mnuSetSpace");
			Assert.Equal("Reserved Free Space: 10.00MB", text(fSpace, "lblReserve"));
		}

		[Fact]
		public void ShuffleFillsEachShareOfTheFreeSpaceLessTheReserve() {
			// Six 6 MB videos, each with a 4 KB thumbnail. The .thm files are not indexed, yet
			// each video copied must arrive together with its thumbnail.
			for(int i = 0; i < 6; i++) {
				file("video/v" + i + ".mp4", 6 * 1048576);
				file("video/v" + i + ".thm", 4096);
			}
			// For each i: a 2 MB .mp3 in Rock, a 1 MB .at3, and a 1 MB photo in Trip.
			for(int i = 0; i < 6; i++) {
				file("music/Rock/m" + i + ".mp3", 2 * 1048576);
				file("music/a" + i + ".at3", 1048576);
				file("photo/Trip/p" + i + ".jpg", 1048576);
			}
			indexer.index(sIndex, "video", Path.Combine(sMedia, "video"), ((frmVideo)window("vid")).getExtensions());
			indexer.index(sIndex, "music", Path.Combine(sMedia, "music"), ((frmMusic)window("music")).getExtensions());
			indexer.index(sIndex, "photo", Path.Combine(sMedia, "photo"), ((frmPhoto)window("photo")).getExtensions());
			// An old music folder that only a completed shuffle may clear.
			Directory.CreateDirectory("/P/PSP/MUSIC/Old");
			File.WriteAllText("/P/PSP/MUSIC/Old/old.mp3", "old");

			// 50 + 25 + 20 = 95, so the first shuffle is refused and nothing on the device is
			// touched.
			frmMain main = start("<?xml version=\"1.0\"?><settings><videos percentage=\"50\" keepdir=\"False\" /><music percentage=\"25\" keepdir=\"True\" allow=\".mp3|.MP3\" /><photos percentage=\"20\" keepdir=\"False\" /><reserve>8388608</reserve><indexer>enabled</indexer></settings>");
			click(main, "btnShuffle");
			Assert.Equal(new ArrayList { "Percentages for Video, Music, and Photos must collectively equal 100%" }, aryMessages);
			Assert.True(File.Exists("/P/PSP/MUSIC/Old/old.mp3"));

			((TrackBar)get(main, "tbPhotos")).Value = 25;
			click(main, "btnShuffle");
			Assert.Equal("Shuffle Complete", aryMessages[aryMessages.Count - 1]);
			Assert.False(Directory.Exists("/P/PSP/MUSIC/Old"));

			string[] aryVideos = Directory.GetFiles("/P/MP_ROOT/100MNV01", "*.mp4");
			// The space is about 64 MB minus the 8 MB reserve, or 56 MB, and half of that is 28
			// MB. That fits at most four 6 MB videos.
			Assert.InRange(aryVideos.Length, 1, 4);
			foreach(string sVideo in aryVideos)
				Assert.True(File.Exists(Path.ChangeExtension(sVideo, ".thm")));
			// The photo share of about 14 MB fits all six 1 MB photos, at most. With keepdir False
			// the Trip folder is flattened away.
			Assert.InRange(Directory.GetFiles("/P/PSP/PHOTO").Length, 1, 6);
			Assert.Empty(Directory.GetDirectories("/P/PSP/PHOTO"));
			// keepdir True keeps the Rock folder. Only .mp3 is allowed, so the .at3 files stay
			// behind, and the six 2 MB tracks (12 MB) fit in the 14 MB share.
			Assert.Empty(Directory.GetFiles("/P/PSP/MUSIC"));
			Assert.Equal(6, Directory.GetFiles("/P/PSP/MUSIC/Rock", "*.mp3").Length);
			Assert.InRange(new DriveInfo("/P").TotalFreeSpace, 8388608, 67108864);
		}

		[Fact]
		public void MusicOfFormatsNotAllowedLeavesItsSpaceToTheAllowedMusic() {
			// Thirty 800 KB .at3 files and one 500 KB .mp3.
			for(int i = 0; i < 30; i++)
				file("music/a" + i + ".at3", 800 * 1024);
			file("music/m.mp3", 500 * 1024);
			indexer.index(sIndex, "music", Path.Combine(sMedia, "music"), ((frmMusic)window("music")).getExtensions());
			frmMain main = start("<?xml version=\"1.0\"?><settings><videos percentage=\"0\" keepdir=\"False\" /><music percentage=\"100\" keepdir=\"False\" allow=\".mp3\" /><photos percentage=\"0\" keepdir=\"False\" /></settings>");
			//1 MB for music: room for the .mp3 or for one .at3
			frmMain.dLeaveFree = new DriveInfo("/P").TotalFreeSpace - 1048576;
			click(main, "btnShuffle");
			Assert.Equal("Shuffle Complete", aryMessages[aryMessages.Count - 1]);
			// The .at3 files are not allowed, so they must not take the 1 MB, and the .mp3 is the
			// only file copied.
			Assert.Equal(new string[] { "/P/PSP/MUSIC/m.mp3" }, Directory.GetFiles("/P/PSP/MUSIC"));
		}

		[Fact]
		public void ShuffleTakesSharesOverTwoGigabytes() {
			psp("disconnect");
			// Remounts with a 3 GB stick so the video share exceeds 2^31 bytes, which is more than
			// an int can hold.
			psp("connect 3g");
			string sVideo = file("video/v.mp4", 1048576);
			indexer.index(sIndex, "video", Path.GetDirectoryName(sVideo), ((frmVideo)window("vid")).getExtensions());
			frmMain main = start("<?xml version=\"1.0\"?><settings><videos percentage=\"100\" keepdir=\"False\" /><music percentage=\"0\" keepdir=\"False\" allow=\".mp3\" /><photos percentage=\"0\" keepdir=\"False\" /></settings>");
			click(main, "btnShuffle");
			Assert.Equal("Shuffle Complete", aryMessages[aryMessages.Count - 1]);
			Assert.True(File.Exists("/P/MP_ROOT/100MNV01/v.mp4"));
		}
	}
}
