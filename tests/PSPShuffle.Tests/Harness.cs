[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace PSPShuffle.Tests {
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;

	using Xunit;

	/// <summary>
	/// Starts frmMain beside the test host (Application.StartupPath, where the program keeps its index,
	/// settings and service.bat), answers its dialogs in turn and keeps their texts. One test at a time,
	/// on one thread, as the program's forms need.
	/// </summary>
	public class Harness : IDisposable {
		/// <summary>
		/// Private fields and handlers of the program's forms are read and called through these
		/// flags.
		/// </summary>
		public const BindingFlags MEMBERS = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		public static string sIndex = Path.Combine(Application.StartupPath, "pspshuffle.index");
		/// <summary>
		/// The settings file is named after the running executable, here the test host.
		/// </summary>
		public static string sSettings = Application.ExecutablePath + ".settings";
		public static string sService = Path.Combine(Application.StartupPath, "service.bat");
		public static string sServiceLog = Path.Combine(Application.StartupPath, "service.log");
		public static string sTools = AppDomain.CurrentDomain.BaseDirectory;
		public static string sVersion = ((AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(typeof(frmMain).Assembly, typeof(AssemblyInformationalVersionAttribute))).InformationalVersion;

		public string sMedia = Path.Combine(Path.GetTempPath(), "pspshuffle-media-" + Guid.NewGuid().ToString("N"));
		public ArrayList aryMessages = new ArrayList();
		public Queue queAnswers = new Queue();
		private ArrayList aryForms = new ArrayList();
		private Timer tmrAnswer = new Timer();

		public Harness() {
			Directory.CreateDirectory(sMedia);
			File.Delete(sIndex);
			File.Delete(sServiceLog);
			File.WriteAllText(sSettings, "");
			// The service script appends each argument it gets to service.log, so
			// serviceRequests() returns the program's requests in order.
			File.WriteAllText(sService, "#!/bin/sh\necho \"$1\" >> '" + sServiceLog + "'\n");
			run("chmod", "+x " + sService).WaitForExit();

			//Each test gets the program's windows and reserve new, as at a start
			typeof(frmMain).GetField("status", MEMBERS).SetValue(null, new frmStatus());
			typeof(frmMain).GetField("vid", MEMBERS).SetValue(null, new frmVideo());
			typeof(frmMain).GetField("music", MEMBERS).SetValue(null, new frmMusic());
			typeof(frmMain).GetField("photo", MEMBERS).SetValue(null, new frmPhoto());
			typeof(frmMain).GetField("fSpace", MEMBERS).SetValue(null, new frmFreeSpace());
			// dLeaveFree is static, so a reserve set by an earlier test would otherwise carry
			// over.
			frmMain.dLeaveFree = 0;

			// The timer ticks on the UI thread, also inside a modal dialog's message loop, so an
			// open dialog is answered within about 50 ms.
			tmrAnswer.Interval = 50;
			tmrAnswer.Tick += new EventHandler(this.answer);
			tmrAnswer.Start();
		}

		public frmMain start(string sSettingsXml) {
			//No settings at all (null) is the first start
			if(sSettingsXml == null)
				File.Delete(sSettings);
			else
				File.WriteAllText(sSettings, sSettingsXml);
			frmMain main = new frmMain();
			aryForms.Add(main);
			main.Show();
			// Lets queued window messages run before the test reads the form.
			Application.DoEvents();
			return main;
		}

		public static object get(object o, string sName) {
			Type t = o.GetType();
			// Private fields of a base type, such as frmMedia's lstDirectories seen from frmMusic,
			// are found only on that type. A name found nowhere runs t to null and throws.
			while(t.GetField(sName, MEMBERS) == null)
				t = t.BaseType;
			return t.GetField(sName, MEMBERS).GetValue(o);
		}

		public static void click(object o, string sName) {
			object oControl = get(o, sName);
			if(oControl is MenuItem)
				((MenuItem)oControl).PerformClick();
			else
				((Button)oControl).PerformClick();
		}

		public static void call(object o, string sName) {
			//An event handler of the program's, as its control raises it
			o.GetType().GetMethod(sName, MEMBERS).Invoke(o, new object[] { o, null });
		}

		public static object window(string sName) {
			return typeof(frmMain).GetField(sName, MEMBERS).GetValue(null);
		}

		public static string text(object o, string sName) {
			return ((Control)get(o, sName)).Text;
		}

		public static string[] serviceRequests() {
			// No log means the service was never called.
			return File.Exists(sServiceLog) ? File.ReadAllLines(sServiceLog) : new string[0];
		}

		public string file(string sPath, int iBytes) {
			string sFile = Path.Combine(sMedia, sPath);
			Directory.CreateDirectory(Path.GetDirectoryName(sFile));
			FileStream fs = new FileStream(sFile, FileMode.Create);
			// Sets the size without writing content, so sizes in the labels come out as exact
			// megabytes.
			fs.SetLength(iBytes);
			fs.Close();
			return sFile;
		}

		public static Process run(string sFile, string sArguments) {
			return Process.Start(new ProcessStartInfo(sFile, sArguments) { UseShellExecute = false });
		}

		public static void psp(string sAction) {
			//The PSP stand-in in stubs/: a memory stick mounted at /P
			Process p = run("sh", Path.Combine(sTools, "psp") + " " + sAction);
			p.WaitForExit();
			Assert.Equal(0, p.ExitCode);
		}

		private void answer(object sender, EventArgs e) {
			//Answer the open dialog: a message box, a folder browser
			foreach(Form f in Application.OpenForms) {
				// Only one dialog is answered per tick; a queued answer is used once, otherwise
				// OK.
				if(f.Modal && f.Visible) {
					// A form with a msgbox_text field is logged by that text, any other dialog by
					// its title.
					FieldInfo fiText = f.GetType().GetField("msgbox_text", MEMBERS);
					aryMessages.Add(fiText == null ? f.Text : fiText.GetValue(f));
					f.DialogResult = queAnswers.Count > 0 ? (DialogResult)queAnswers.Dequeue() : DialogResult.OK;
					return;
				}
			}
		}

		public virtual void Dispose() {
			tmrAnswer.Stop();
			foreach(Form f in aryForms)
				f.Dispose();
			File.Delete(sIndex);
			File.Delete(sService);
			File.Delete(sServiceLog);
			File.Delete(sSettings);
			Directory.Delete(sMedia, true);
		}
	}
}
