// Stand-in for the db4o object database (namespace com.db4o), which no package registry serves.
// It holds only what PSP Shuffle calls: a file of stored objects, each object's fields written as XML,
// queried by example (a template's fields that are set must be equal), read back after a restart.
namespace com.db4o {
	using System;
	using System.Collections;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Xml;

	public class Db4o {
		private static Configuration config = new Configuration();

		public static ObjectContainer openFile(string sPath) {
			return new ObjectContainer(sPath);
		}

		public static Configuration configure() {
			return config;
		}
	}

	public class Configuration {
		public void discardFreeSpace(int iMinBytes) {
			// The stand-in writes the whole file anew on close, so it leaves no free space to discard.
		}
	}

	public class ObjectContainer {
		private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private string sPath;
		private ArrayList aryObjects = new ArrayList();

		public ObjectContainer(string sPath) {
			this.sPath = sPath;
			FileStream fs = new FileStream(sPath, FileMode.OpenOrCreate);
			try {
				if(fs.Length == 0)
					return;
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.Load(fs);
				foreach(XmlElement xmlObject in xmlDoc.DocumentElement.ChildNodes) {
					Type tObject = Type.GetType(xmlObject.GetAttribute("type"), true);
					object oStored = FormatterServices.GetUninitializedObject(tObject);
					foreach(XmlElement xmlField in xmlObject.ChildNodes) {
						FieldInfo fi = tObject.GetField(xmlField.GetAttribute("name"), FIELDS);
						fi.SetValue(oStored, Convert.ChangeType(xmlField.InnerText, fi.FieldType, CultureInfo.InvariantCulture));
					}
					aryObjects.Add(oStored);
				}
			} finally {
				fs.Close();
			}
		}

		public ObjectSet get(object oTemplate) {
			ArrayList aryResults = new ArrayList();
			foreach(object oStored in aryObjects) {
				// A null template throws here, while db4o's get(null) returns every stored object.
				if(oStored.GetType() != oTemplate.GetType())
					continue;
				bool bMatch = true;
				foreach(FieldInfo fi in oTemplate.GetType().GetFields(FIELDS)) {
					object oValue = fi.GetValue(oTemplate);
					object oUnset = fi.FieldType.IsValueType ? Activator.CreateInstance(fi.FieldType) : null;
					if(oValue != null && !oValue.Equals(oUnset) && !oValue.Equals(fi.GetValue(oStored)))
						bMatch = false;
				}
				if(bMatch)
					aryResults.Add(oStored);
			}
			return new ObjectSet(aryResults);
		}

		public void set(object oObject) {
			if(!aryObjects.Contains(oObject))
				aryObjects.Add(oObject);
		}

		public void delete(object oObject) {
			aryObjects.Remove(oObject);
		}

		public void close() {
			XmlTextWriter xmlw = new XmlTextWriter(sPath, System.Text.Encoding.UTF8);
			xmlw.WriteStartElement("objects");
			foreach(object oStored in aryObjects) {
				xmlw.WriteStartElement("object");
				xmlw.WriteAttributeString("type", oStored.GetType().AssemblyQualifiedName);
				foreach(FieldInfo fi in oStored.GetType().GetFields(FIELDS)) {
					object oValue = fi.GetValue(oStored);
					if(oValue == null)
						continue;
					xmlw.WriteStartElement("field");
					xmlw.WriteAttributeString("name", fi.Name);
					// Each non-null field is written as plain text, so only simple values such as
					// numbers, strings and dates come back on reload, whereas real db4o also
					// stores referenced objects and collections.
					xmlw.WriteString(Convert.ToString(oValue, CultureInfo.InvariantCulture));
					xmlw.WriteEndElement();
				}
				xmlw.WriteEndElement();
			}
			xmlw.WriteEndElement();
			xmlw.Close();
		}
	}

	public class ObjectSet {
		private ArrayList aryResults;
		private int iNext = 0;

		public ObjectSet(ArrayList aryResults) {
			this.aryResults = aryResults;
		}

		public int size() {
			return aryResults.Count;
		}

		public bool hasNext() {
			return iNext < aryResults.Count;
		}

		public object next() {
			return aryResults[iNext++];
		}
	}
}
