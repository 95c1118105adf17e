/*
 * Replaces its Text label with the localized string keyed by the object's name.
 */
using UnityEngine;
using UnityEngine.UI;
public class TextMultiLang : MonoBehaviour {

	void Start() {
		GetComponent<Text>().text = MultiLangManager.Instance.GetTextWithTag( this.name );
	}
}
