/*
 * Finds the scene object named BtnLeft and, after each click on it, sends a synthetic pointer-up
 * so the button drops its pressed look. OnTouchDown sends the matching pointer-down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ExButtonState : MonoBehaviour
{
	private GameObject button;
	
	void Start()
	{
		button = GameObject.Find("BtnLeft");

		
		button.GetComponent<Button>().onClick.AddListener(
			()=>
			{
				ReturnNormalState();
			}
		);
	}
	
	void OnTouchDown()
	{
		Debug.Log("OnTouchDown");
		ExecuteEvents.Execute(button, new PointerEventData( EventSystem.current), ExecuteEvents.pointerDownHandler);
	}
	
	void ReturnNormalState()
	{
		Debug.Log("NormalState");

		PointerEventData data = new PointerEventData( EventSystem.current);
		ExecuteEvents.Execute(button, data, ExecuteEvents.pointerUpHandler);
	}

	public void TouchEvent(string i)
	{
		Debug.Log("TouchEvent " + i);
	}

}
