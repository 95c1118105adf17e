/*
 * Holds a list of character records and moves it to and from XML with XmlSerializer. Save writes a
 * file whose root is characterRoot, with a characters element holding one info element per record.
 * Load reads the same shape from a file and LoadFromText reads it from a string. Both readers come
 * from SafeSettings.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class CharacterInfo 
{
	public	enum	CostType
	{
		Free	= 0,
		Coin,
		Money,
	}

	/// <summary>
	/// XmlSerializer maps each public field to a child element of the same name; unlockLevel is
	/// stored as text, not as a number.
	/// </summary>
	public	string	key;
	public	string	desc;
	public	string	mesh;
	public	string	unlockLevel;
}
	

[XmlRoot( "characterRoot" )]
public class CharacterInfoContainer
{
	[XmlArray( "characters" ), XmlArrayItem( "info" )]
	public CharacterInfo[]	infos;


	public void Save(string path)
	{
		XmlSerializer	ser = new XmlSerializer( typeof( CharacterInfoContainer ) );

		// FileMode.Create replaces any existing file at the path.
		using (FileStream stream = new FileStream (path, FileMode.Create))
		{
			ser.Serialize (stream, this);
		}
	}
	
	public static CharacterInfoContainer Load(string path)
	{
		XmlSerializer	ser = new XmlSerializer( typeof( CharacterInfoContainer ) );
		
		using (FileStream stream = new FileStream (path, FileMode.Open))
		using (XmlReader reader = XmlReader.Create( stream, SafeSettings() ))
		{
			// The as cast returns null instead of throwing when the root does not deserialize to
			// this type; malformed XML makes Deserialize throw.
			return ser.Deserialize (reader) as CharacterInfoContainer;
		}
	}

	public static CharacterInfoContainer LoadFromText(string text)
	{
		XmlSerializer	ser = new XmlSerializer( typeof( CharacterInfoContainer ) );

		using (XmlReader reader = XmlReader.Create( new StringReader( text ), SafeSettings() ))
		{
			return ser.Deserialize( reader ) as CharacterInfoContainer;
		}
	}

	static XmlReaderSettings SafeSettings()
	{
		XmlReaderSettings	settings = new XmlReaderSettings();
#pragma warning disable 618
		settings.ProhibitDtd	= true;
#pragma warning restore 618
		settings.XmlResolver	= null;
		return settings;
	}
}
