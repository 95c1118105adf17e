/*
 * When the Escape key is pressed, it shows an OK/Cancel box with the localized appExit text and
 * passes AppQuit as the callback.
 */
using UnityEngine;

public class AppKeyProc : MonoBehaviour 
{
	void LateUpdate () 
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			Singleton<MsgBox>.Instance.ShowOkCancel( "!", Singleton<MultiLangManager>.Instance.GetTextWithTag( "appExit" ), AppQuit );
		}
	}

	public void AppQuit()
	{
		Application.Quit();
	}
}
