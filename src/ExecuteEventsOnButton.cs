/*
 * Keyboard driver that simulates UI events on the assigned button: H sends pointer-enter, S sends
 * submit, P sends pointer-down on press, and R sends pointer-up on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ExecuteEventsOnButton : MonoBehaviour
{
	public Button button;
	
	void Update()
	{
		// One event data object is built per frame and shared by every event sent in that frame.
		PointerEventData pointer = new PointerEventData(  EventSystem.current);
		
		if (Input.GetKeyDown(KeyCode.H))
		{
			ExecuteEvents.Execute( button.gameObject, pointer, ExecuteEvents.pointerEnterHandler);
		}

		if (Input.GetKeyDown(KeyCode.S))
		{
			ExecuteEvents.Execute(button.gameObject, pointer, ExecuteEvents.submitHandler);
		}
		
		if (Input.GetKeyDown(KeyCode.P))
		{
			ExecuteEvents.Execute( button.gameObject, pointer, ExecuteEvents.pointerDownHandler);
		}
		
		if (Input.GetKeyUp(KeyCode.R))
		{
			ExecuteEvents.Execute( button.gameObject, pointer, ExecuteEvents.pointerUpHandler);
		}
	}
}
