/*
 * A button that turns shadows on and off by switching between quality levels 0 and 2. Start reads
 * the current level to set the label. Each click then flips the level and updates the label to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonQuality : HJButton 
{
	Text		text;
	string[]	graphicNames = new[] {"Shadow Off", "Shadow On"};


	void Start () 
	{
		text = btn.GetComponentInChildren<Text>();
		int level	= QualitySettings.GetQualityLevel ();
		// Every level other than 2, including 1, is labeled "Shadow Off".
		text.text	= level == 2 ? graphicNames[1] : graphicNames[0];
	}

	public override void OnClicked ()
	{
		ToggleQualitySetting();
	}

	void ToggleQualitySetting()
	{
		int	level	= QualitySettings.GetQualityLevel();
		// From level 0 or 1 a click goes to 2, and from 2 it goes to 0. Passing false to
		// SetQualityLevel skips expensive changes such as anti-aliasing.
		level	= (level == 2) ? 0 : 2;
		QualitySettings.SetQualityLevel (level, false);
		text.text	= level == 2 ? graphicNames[1] : graphicNames[0];
	}

	void ChangeQualitySetting()
	{
		int	level	= QualitySettings.GetQualityLevel ();
		string[]	levelNames	= QualitySettings.names;
		
		Common.Log( "ChangeQualitySetting {0},{1}", level, levelNames[level]);
		for( int i = 0; i < levelNames.Length; i++ )
		{
			Common.Log("   {0} {1}", i, levelNames[i] );
		}
		
		if ( level >= levelNames.Length - 1 )
			level	= 0;
		else
			level++;
		
		QualitySettings.SetQualityLevel (level, false);
		text.text	= "Graphic "+ levelNames[level];
	}
}
