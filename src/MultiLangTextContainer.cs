/*
 * Reads and writes a flat key-to-text table as XML, one child element per entry under a
 * menuTextCollection root, through XmlSerializer and the IXmlSerializable hooks.
 */
using UnityEngine;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

[XmlRoot("menuTextCollection")]
public class MultiLangTextContainer : IXmlSerializable {
	// the serializer takes no dictionary, so each text is written as an element named by its tag, as in the language files
	public Dictionary<string, string> texts = new Dictionary<string, string>();

	public XmlSchema GetSchema() {
		return null;
	}

	/// <summary>
	/// An empty root gives an empty table. Each child's element name becomes the key and its text
	/// the value; a repeated name throws from Dictionary.Add, and the loop stops at the root's end
	/// tag.
	/// </summary>
	public void ReadXml(XmlReader reader) {
		bool isEmpty = reader.IsEmptyElement;
		reader.ReadStartElement();
		if (isEmpty) {
			return;
		}
		while (reader.MoveToContent() == XmlNodeType.Element) {
			texts.Add(reader.Name, reader.ReadElementContentAsString());
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// The serializer writes the root element itself; each key must be a valid XML name.
	/// </summary>
	public void WriteXml(XmlWriter writer) {
		foreach (KeyValuePair<string, string> text in texts) {
			writer.WriteElementString(text.Key, text.Value);
		}
	}

	/// <summary>
	/// FileMode.Create overwrites any existing file at path.
	/// </summary>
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

	/// <summary>
	/// With no resolver the reader fetches no external DTDs or entities.
	/// </summary>
	private static XmlReaderSettings SafeReaderSettings() {
		var settings = new XmlReaderSettings ();
		settings.XmlResolver = null;
		return settings;
	}
}
