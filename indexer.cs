/*
 * Builds the db4o index of media files. Each file under a root folder whose extension is allowed
 * becomes a PSPShuffleMedia.media record holding its type, root, full path, folder relative to the
 * root, and size. index opens the file, walks the tree recursively through indexFolder, and closes
 * the container in a finally block.
 */
namespace PSPShuffle {
	using System;
	using System.Collections;
	using System.IO;

	using com.db4o;

	public class indexer {
		public static void touch(string sIndexFile) {
			//Opening the index creates it when it is missing
			Db4o.openFile(sIndexFile).close();
		}

		public static bool index(string sIndexFile, string sType, string sDirectory, ArrayList aryExtensions) {
			//Stores every file of the directory and its subfolders whose extension is allowed
			try {
				ObjectContainer indexCont = Db4o.openFile(sIndexFile);
				try {
					indexFolder(indexCont, sType, sDirectory, new DirectoryInfo(sDirectory), @"\", aryExtensions);
				} finally {
					indexCont.close();
				}
				return true;
			} catch(Exception) {
				return false;
			}
		}

		private static void indexFolder(ObjectContainer indexCont, string sType, string sRoot, DirectoryInfo diFolder, string sFolder, ArrayList aryExtensions) {
			foreach(FileInfo fi in diFolder.GetFiles()) {
				if(aryExtensions.Contains(fi.Extension))
					indexCont.set(new PSPShuffleMedia.media(sType, sRoot, fi.FullName, sFolder, null, fi.Length));
			}

			foreach(DirectoryInfo di in diFolder.GetDirectories())
				indexFolder(indexCont, sType, sRoot, di, sFolder + di.Name + @"\", aryExtensions);
		}
	}
}
