/*
 * Modal message panel. Awake finds the title and content Text children and the OK and back Buttons
 * by their names, and Start hides the panel. Callers then use Show for a plain notice, or
 * ShowOkCancel to run a callback when OK is pressed. Every Show, ShowOkCancel and Hide call plays
 * the shared button click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgBox : Singleton<MsgBox>
{
	public RectTransform panelMsgBox;
	Text txtTitle;
	Text txtContent;
	Button btnOk;
	Button btnCancel;

	/// <summary>
	/// The protected constructor stops other classes from creating an instance with new.
	/// </summary>
	protected MsgBox() {}
	
	public string title {
		get {
			return txtTitle.text;
		}
		set {
			txtTitle.text = value;
		}
	}
	
	public string content {
		get {
			return txtContent.text;
		}
		set {
			txtContent.text = value;
		}
	}
	
	void Awake()
	{
		// The children are matched by exact object name, so renaming TextTitle, TextContent,
		// BtnBack or BtnOk in the scene leaves the matching field null and later calls fail.
		foreach( Text txt in panelMsgBox.GetComponentsInChildren<Text>() ) {
			if( txt.name == "TextTitle" ) {
				txtTitle = txt;
			}
			else if(txt.name == "TextContent") {
				txtContent = txt;
			}
		}
		
		if( txtTitle == null ) {
			Common.LogErr( "txtTitle is null" );
		}
		
		if( txtContent == null ) {
			Common.LogErr( "txtContent is null" );
		}
		
		foreach( Button btn in panelMsgBox.GetComponentsInChildren<Button>()) {
			if( btn.name == "BtnBack" ) {
				btnCancel = btn;
			}
			else if( btn.name == "BtnOk" ) {
				btnOk = btn;
			}
		}
		
		if( clipButton == null ) {
			clipButton = Resources.Load("Sounds/auButton", typeof( AudioClip )) as AudioClip;
		}
	}
	
	/// <summary>
	/// The clip is static, so it is loaded from Resources once and shared by every instance; Awake
	/// skips the load when it is already set.
	/// </summary>
	static AudioClip clipButton = null;
	
	void Start()
	{
		panelMsgBox.gameObject.SetActive( false );
	}
	
	public void Show( string pTitle, string pContent )
	{
		AudioManager.Instance.PlaySound(clipButton);
		title = pTitle;
		content = pContent;
		// The OK button is hidden here, so a plain message can only be closed through the other
		// controls.
		btnOk.gameObject.SetActive( false );
		panelMsgBox.gameObject.SetActive( true );
	}
	
	public void Hide()
	{
		AudioManager.Instance.PlaySound(clipButton);
		panelMsgBox.gameObject.SetActive( false );
	}
	
	public delegate void OnOkClicked();
	public void ShowOkCancel( string pTitle, string pContent, OnOkClicked func )
	{
		AudioManager.Instance.PlaySound(clipButton);
		title = pTitle;
		content = pContent;
		btnOk.gameObject.SetActive( true );
		// Old listeners are removed first so that callbacks from earlier ShowOkCancel calls don't
		// pile up and all fire on one click.
		btnOk.onClick.RemoveAllListeners();
		btnOk.onClick.AddListener( () => {
			func();
		});
		panelMsgBox.gameObject.SetActive( true );
		
	}
}
