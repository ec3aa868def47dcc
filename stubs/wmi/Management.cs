// Stand-in for System.Management (WMI), which mono does not implement.
// It answers only the query PSP Shuffle makes, "SELECT Size|FreeSpace FROM Win32_LogicalDisk WHERE deviceID = '...'",
// from that drive of this file system (System.IO.DriveInfo).
namespace System.Management {
	using System.Collections;
	using System.IO;

	public class SelectQuery {
		public string QueryString;

		public SelectQuery(string sQuery) {
			this.QueryString = sQuery;
		}
	}

	public class ManagementObjectSearcher {
		private SelectQuery query;

		public ManagementObjectSearcher(SelectQuery query) {
			this.query = query;
		}

		public ManagementObjectCollection Get() {
			string sQuery = query.QueryString;
			string sProperty = sQuery.Substring(7, sQuery.IndexOf(" FROM ") - 7);
			int iStart = sQuery.IndexOf("'") + 1;
			DriveInfo diDrive = new DriveInfo(sQuery.Substring(iStart, sQuery.LastIndexOf("'") - iStart));

			ManagementObject mo = new ManagementObject();
			// The value is boxed as long here, whereas real WMI gives Size and FreeSpace as
			// UInt64.
			mo.Properties[sProperty].Value = sProperty.Equals("Size") ? diDrive.TotalSize : diDrive.TotalFreeSpace;

			ManagementObjectCollection queryCollection = new ManagementObjectCollection();
			queryCollection.aryObjects.Add(mo);
			return queryCollection;
		}
	}

	public class ManagementObjectCollection : IEnumerable {
		internal ArrayList aryObjects = new ArrayList();

		public IEnumerator GetEnumerator() {
			return aryObjects.GetEnumerator();
		}
	}

	public class ManagementObject {
		public PropertyDataCollection Properties = new PropertyDataCollection();
	}

	public class PropertyDataCollection {
		private Hashtable htProperties = new Hashtable();

		public PropertyData this[string sName] {
			get {
				// An unknown name creates a new empty entry in this stub, where the real indexer
				// throws ManagementException.
				if(!htProperties.Contains(sName))
					htProperties[sName] = new PropertyData();
				return (PropertyData)htProperties[sName];
			}
		}
	}

	public class PropertyData {
		public object Value;
	}
}
