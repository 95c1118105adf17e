/*
 * Sends each click of the Button on the same object to OnClicked, which subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;

public class HJButton : MonoBehaviour
{
	protected Button btn;

	void Awake()
	{
		btn = GetComponent<Button>();
		btn.onClick.AddListener(OnClicked);
	}

	public virtual void OnClicked()
	{
	}
}
