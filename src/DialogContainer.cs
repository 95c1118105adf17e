/*
 * Dialog data mapped to XML by XmlSerializer: a dialogCollection root holds seqs/seq entries, and
 * each seq holds messages/message entries. Save writes a file, Load reads one, and LoadFromText
 * parses a string already in memory. Load and LoadFromText return null through the as cast when
 * the result is not a DialogContainer.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

[ XmlRootAttribute( "dialogCollection" ) ]
public class DialogContainer {
	[ XmlArrayAttribute( "seqs" ), XmlArrayItemAttribute( "seq" )]
	public DialogSeq[] seqs;

	public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(DialogContainer));
        // FileMode.Create replaces any existing file at the path.
        using(var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }
 
    public static DialogContainer  Load(string path)
    {
        var serializer = new XmlSerializer(typeof(DialogContainer));
        // FileMode.Open throws if the file does not exist.
        using(var stream = new FileStream(path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as DialogContainer;
        }
    }
 
    public static DialogContainer LoadFromText(string text)
    {
        var serializer = new XmlSerializer(typeof(DialogContainer));
        return serializer.Deserialize(new StringReader(text)) as DialogContainer;
    }
}

public class DialogSeqMessage {
	/// <summary>
	/// The enums number from 0 in declared order, for example Player is 1 and res_yes is 2. teller
	/// and type hold plain ints, so they have to be cast to compare with these names.
	/// </summary>
	public enum TellerType {
		God,
		Player,
		People1,
		People2,
		People3,
		Queen,
		Wizard,
		Ghost1,
		Ghost2
	} 
	
	public enum MessageType {
		message,
		req,
		res_yes,
		res_no
	}
	
	public int teller;
	public int type;
	public string text;
}

public class DialogSeq{
	public enum DialogType {
		PlayerUser,
		PlayerNPC,
		Description
	}

	/// <summary>
	/// Only no is written as an XML attribute, named "number"; the other public fields become child
	/// elements named after the field.
	/// </summary>
	[ XmlAttributeAttribute( "number" ) ]
	public int no; 
	public int dialogType;
	public bool isIf;

	[ XmlArrayAttribute( "messages" ), XmlArrayItemAttribute( "message" )]
	public DialogSeqMessage[] messages;
}
