/*
 * Every frame sets this rect's height to the text's preferred height plus offset. The width is
 * measured once in Awake (200 + 10 = 210).
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAutoResizeFromUIElement : MonoBehaviour {
	RectTransform rt;
	public Text text;
	public float offset = 10;

	float width;
	void Awake() {
		rt = gameObject.GetComponent<RectTransform>();
		width = rt.rect.width + offset;
	}

	void Update() {
		rt.sizeDelta = new Vector2(width, text.preferredHeight + offset);
	}
}
