/*
 * Drives one 3D level button on the level map. Awake captures the material's own colours and adds
 * a collider so Unity mouse events reach the object. CheckLock, which must run after stage and
 * level are assigned, decides the lock state and writes the level number to the label. The lock
 * state then drives both the material colour and whether the object self-rotates while on screen.
 * A press on an unlocked level starts a spark effect and a faster spin. The release opens the map
 * unless the camera is being dragged, and stages from 3 on only show a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMainLevel : MonoBehaviour
{
	private bool isSpin;
	private bool isLock = true;
    private Color colorDefault = Color.clear;
    private Color colorEmission = Color.clear;
    private Color colorLock = Common.HexToColor("555555");
	public int stage;
	public int level;
    private Material mat;
	public float spinSpeed = 100f;
	private CameraTouchMoveUpDown scrCam;
	private Text textLevel;
    private SelfRotate scSelfRotate;

    void Awake()
    {
        // Renderer.material gives this renderer its own material instance, so recolouring a locked
        // level leaves other buttons unchanged.
        mat = GetComponent<Renderer>().material;
        colorDefault = mat.color;
        colorEmission = mat.GetColor("_EmissionColor");
        spinSpeed  = Random.Range(90f, 110f);
        gameObject.AddComponent<BoxCollider>();
        scrCam = Camera.main.GetComponent<CameraTouchMoveUpDown>();
        textLevel = transform.GetChild(0).transform.GetComponentInChildren<Text>();
        scSelfRotate = GetComponent<SelfRotate>();
        scSelfRotate.enabled = false;
    }

    void OnBecameVisible()
    {
        if(scSelfRotate != null)
        {
            // Rotation runs only while the object is visible, and then only if the last SetLock
            // unlocked it.
            scSelfRotate.enabled = isSpin;
        }
    }

    void OnBecameInvisible()
    {
        if (scSelfRotate != null)
        {
            scSelfRotate.enabled = false;
        }
    }

    public void CheckLock()
    {
        // An unset stage or level leaves the previous lock state and label unchanged.
        if(stage == 0 || level == 0)
        {
			Common.LogErr("stage ,level = 0");
			return;
        }
		
        if (Singleton<MenuManager>.Instance.isDebug)
        {
            isLock = false;
        }
		else if(stage >= 3) //map3~ not prepared
        {
            isLock = true;
        }	
        else
        {
            isLock = LevelLockManager.IsLock(stage, level);
        }
    	
		textLevel.text = level.ToString();
        SetLock(isLock);
    }
	
	private void SetLock(bool isLock)
	{
		// isSpin takes effect on the next OnBecameVisible, not immediately.
		isSpin = !isLock;
        Blink(!isLock);
	}
	
	private void Blink(bool isOn)
	{
	    if (isOn)
	    {
	        mat.color = colorDefault;
	        mat.SetColor("_EmissionColor", colorEmission);
	    }
	    else
	    {
	        mat.color = colorLock;
	        mat.SetColor("_EmissionColor", colorLock);
	    }
	}
	
	void OnMouseUp()
	{
		if (InputManager.Instance.IsPointerOverGUI())
		{
			return;
		}
		
		if(stage >= 3)
		{
			Singleton<MsgBox>.Instance.Show("Preparing...", Singleton<MultiLangManager>.Instance.GetTextWithTag("newMap"));
		}
		else if(!isLock)
		{
			Singleton<FxManager>.Instance.fxSparkRising.SetActive(false);
			// When the press also passed OnMouseDown's checks, this undoes its ×4, for example 100
			// → 400 → 100.
			spinSpeed *= 0.25f;
			if(!scrCam.isDragging)
			{
				Singleton<MenuManager>.Instance.GotoMap(stage, level);
			}
		}
	}

	void OnMouseDown()
	{
		if (InputManager.Instance.IsPointerOverGUI()) 
		{
			return;
		}
		
		if(!isLock)
		{
			if(!scrCam.isDragging)
			{
				Singleton<FxManager>.Instance.fxSparkRising.transform.position = transform.position;
				Singleton<FxManager>.Instance.fxSparkRising.SetActive(true);
				spinSpeed *= 4f;
			}
		}
	}
}
