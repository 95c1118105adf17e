/*
 * Decides whether input counts as over the UI: an open popup always does, then any touch over a UI
 * object, then the mouse pointer, all through the current EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : Singleton<InputManager>
{
	int popups;

	public bool IsPointerOverGUI()
	{
		if (popups > 0)
			return true;

		EventSystem eventSystem = EventSystem.current;
		if (eventSystem == null)
			return false;

		for (int i = 0; i < Input.touchCount; i++)
		{
			if (eventSystem.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
				return true;
		}
		return eventSystem.IsPointerOverGameObject();
	}

	public void ShowPopup()
	{
		popups++;
	}

	public void HidePopup()
	{
		// Extra hides never push the count below zero.
		if (popups > 0)
			popups--;
	}
}
