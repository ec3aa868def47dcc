/*
 * Tests the Help menu: the update check against a served version file, the quick start guide
 * shipped beside the program, and the version shown in the about box. The harness answers each
 * dialog and records its text in aryMessages, in the order the dialogs appear.
 */
namespace PSPShuffle.Tests {
	using System.Collections;
	using System.Diagnostics;
	using System.IO;
	using System.Net.Sockets;
	using System.Windows.Forms;

	using Xunit;

	public class HelpTests : Harness {
		[Fact]
		public void CheckForUpdatesComparesTheServedVersion() {
			frmMain main = start("");
			// This runs before the server starts, so the first message recorded is the result of a
			// check with nothing listening.
			click(main, "menuItem10");

			//The update server stand-in in stubs/, serving this folder
			string sVersionFile = Path.Combine(sMedia, "register", "version.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(sVersionFile));
			File.WriteAllText(sVersionFile, "9.9.9");
			Process server = run("sh", Path.Combine(sTools, "serve") + " " + sMedia);
			try {
				// Waits up to about five seconds (50 tries, 100 ms apart) until the server accepts
				// connections.
				for(int i = 0; i < 50; i++) {
					try {
						new TcpClient("www.media-mixer.example", 80).Close();
						break;
					} catch(SocketException) {
						System.Threading.Thread.Sleep(100);
					}
				}
				// Declines the download that is offered because 9.9.9 is newer.
				queAnswers.Enqueue(DialogResult.No);
				click(main, "menuItem10");
				// Now the served version equals the running one, so the third check reports up to
				// date again.
				File.WriteAllText(sVersionFile, sVersion);
				click(main, "menuItem10");
			} finally {
				server.Kill();
			}

			Assert.Equal(new ArrayList {
				"You are running the most up to date version of PSP Shuffle.",
				"There is a new version of PSP Shuffle available.  Would you like to download it now?",
				"You are running the most up to date version of PSP Shuffle." }, aryMessages);
		}

		[Fact]
		public void QuickStartGuideShipsBesideTheProgram() {
			Assert.True(File.Exists(Path.Combine(sTools, "quickstart", "index.htm")));
		}

		[Fact]
		public void AboutShowsTheVersion() {
			frmMain main = start("");
			click(main, "menuItem5");
			frmAbout about = null;
			foreach(Form f in Application.OpenForms)
				if(f is frmAbout)
					about = (frmAbout)f;
			Assert.NotNull(about);
			Assert.Equal("Version " + sVersion, text(about, "lblVersion"));
			about.Close();
		}
	}
}
