/*
 * Holds one media entry's six values; size, path and delete path can be replaced after
 * construction, while type, root and folder keep their constructor values.
 */
namespace PSPShuffleMedia
{
	public class media
	{
		private string type;
		private string root;
		private string path;
		private string folder;
		private string delete;
		private double size;

		/// <summary>
		/// Stores the arguments as given with no checks, so any string may be null, and ToString
		/// then shows it as empty.
		/// </summary>
		public media(string sType, string sRoot, string sPath, string sFolder, string sDeletePath, double dSize)
		{
			// Constructor, expects 6 params
			this.type = sType;
			this.root = sRoot;
			this.path = sPath;
			this.folder = sFolder;
			this.delete = sDeletePath;
			this.size = dSize;
		}
		public void updateSize(double dNewSize)
		{
			this.size = dNewSize;
		}
		public void updatePath(string sNewPath)
		{
			this.path = sNewPath;
		}
		public void updateDeletePath(string sNewPath)
		{
			this.delete = sNewPath;
		}
		public string sType
		{
			get { return type; }
		}
		public string sRoot
		{
			get { return root; }
		}
		public string sPath
		{
			get { return path; }
		}
		public string sFolder
		{
			get { return folder; }
		}
		public string sDeletePath
		{
			get { return delete; }
		}
		public double dSize
		{
			get { return size; }
		}
		public override string ToString()
		{
			// Joins the fields in constructor order with "|" and no escaping; the size uses the
			// current culture's default double format.
			return this.type + "|" + this.root + "|" + this.path + "|" + this.folder + "|" + this.delete + "|" + this.size;
		}
	}
}
