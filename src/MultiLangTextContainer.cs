using UnityEngine;

using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

[XmlRoot("menuTextCollection")]
public class MultiLangTextContainer {
	public Dictionary<string, string> texts;

	public void Save(string path) {
		var serializer = new XmlSerializer (typeof(MultiLangTextContainer));

		using (var stream = new FileStream(path, FileMode.Create)) {
			serializer.Serialize(stream, this);
		}
	}

	public static MultiLangTextContainer Load(string path) {
		var serializer = new XmlSerializer (typeof(MultiLangTextContainer));

		using (var stream = new FileStream(path, FileMode.Open))
		using (var reader = XmlReader.Create(stream, SafeReaderSettings())) {
			return serializer.Deserialize(reader) as MultiLangTextContainer;
		}
	}

	public static MultiLangTextContainer LoadFromText(string text) {
		var serializer = new XmlSerializer (typeof(MultiLangTextContainer));
		using (var reader = XmlReader.Create(new StringReader(text), SafeReaderSettings())) {
			return serializer.Deserialize(reader) as MultiLangTextContainer;
		}
	}

	private static XmlReaderSettings SafeReaderSettings() {
		var settings = new XmlReaderSettings ();
		settings.XmlResolver = null;
		return settings;
	}
}
