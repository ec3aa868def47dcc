/*
 * Tests how the index follows the chosen folders: rebuilding it from the folders in the settings,
 * and adding and removing music folders through the music window.
 */
namespace PSPShuffle.Tests {
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;

	using Xunit;

	public class IndexTests : Harness {
		[Fact]
		public void RebuildIndexCountsEachFolderOfEachTypeAnew() {
			// Only .mp4 and .MP4 files are indexed. a.mp4 and Sub/b.MP4 make two videos of 2 MB +
			// 1 MB = 3.00MB, and the .thm and .avi files are skipped.
			string sVideo = Path.GetDirectoryName(file("video/a.mp4", 2097152));
			file("video/Sub/b.MP4", 1048576);
			file("video/a.thm", 4096);
			file("video/c.avi", 1048576);
			string sPhoto = Path.GetDirectoryName(file("photo/p.jpeg", 1048576));
			// This folder is not in the settings. Its one video is counted at start and must be
			// gone after the rebuild.
			indexer.index(sIndex, "video", Path.GetDirectoryName(file("old/x.mp4", 1048576)), ((frmVideo)window("vid")).getExtensions());

			frmMain main = start("<?xml version=\"1.0\"?><settings><videos percentage=\"0\" keepdir=\"False\"><directory>" + sVideo + "</directory></videos><music percentage=\"0\" keepdir=\"False\" allow=\"\" /><photos percentage=\"0\" keepdir=\"False\"><directory>" + sPhoto + "</directory></photos></settings>");
			Assert.Equal("Available Videos: 1", text(main, "lblAvailVideo"));
			click(main, "mnuRebuildIndex");
			Assert.Equal("PSP Shuffle index rebuilt successfully!", aryMessages[2]);
			Assert.Equal("Available Videos: 2", text(main, "lblAvailVideo"));
			Assert.Equal("Total Disk Space: 3.00MB", text(main, "lblSizeVideo"));
			Assert.Equal("Available Photos: 1", text(main, "lblAvailPhoto"));

			((frmMusic)window("music")).loadDirectories(Path.Combine(sMedia, "missing"));
			// A listed folder that does not exist makes the rebuild report an error.
			click(main, "mnuRebuildIndex");
			Assert.Equal("Error during index rebuild!", aryMessages[5]);
		}

		[Fact]
		public void MusicFoldersAddedAndRemovedChangeTheAvailableTracks() {
			string sFirst = Path.GetDirectoryName(file("first/a.mp3", 1048576));
			file("first/notes.txt", 1048576);
			string sSecond = Path.GetDirectoryName(file("second/Live/b.oma", 1048576));
			frmMain main = start("");
			call(main, "lblMusic_LinkClicked");
			frmMusic music = (frmMusic)window("music");
			Assert.True(music.Visible);

			// sFirst is offered twice and the second add is skipped. That leaves two folders and
			// two tracks, because notes.txt does not have a music extension.
			foreach(string sFolder in new string[] { sFirst, sSecond, sFirst }) {
				((FolderBrowserDialog)get(music, "fbdDirectory")).SelectedPath = sFolder;
				click(music, "btnAdd");
			}
			Assert.Equal("Available Tracks: 2", text(main, "lblAvailMusic"));
			Assert.Equal(new ArrayList { sFirst, sSecond }, music.getDirectories());

			((ListBox)get(music, "lstDirectories")).SelectedItem = sFirst;
			// Removing the folder deletes only sFirst's records, so b.oma is still counted.
			click(music, "btnRemove");
			Assert.Equal("Available Tracks: 1", text(main, "lblAvailMusic"));
			Assert.Equal(new ArrayList { sSecond }, music.getDirectories());

			// Close only hides the window, so it is not disposed and can be shown again with the
			// same list.
			music.Close();
			Assert.False(music.IsDisposed);
			call(main, "lblMusic_LinkClicked");
			Assert.True(music.Visible);
		}
	}
}
