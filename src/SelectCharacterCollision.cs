/*
 * Plays a sound and focuses the matching character in LoadCharacters when this trigger touches an
 * object on the StoreCharacters layer.
 */
using UnityEngine;

public class SelectCharacterCollision : HJ
{
	public AudioClip auCollision;
	public Transform characters;

	private LoadCharacters script;
	private LayerMask maskCharacterStore;

	// Use this for initialization
	void Start () 
	{
		script = characters.GetComponent<LoadCharacters>();
		maskCharacterStore = LayerMask.NameToLayer("StoreCharacters");
	}

	void OnTriggerEnter(Collider other)
	{
		// maskCharacterStore holds a layer index, compared directly with the object's layer; the
		// collider's name picks the character to focus.
		if(other.gameObject.layer != maskCharacterStore) return;
		
		Singleton<AudioManager>.Instance.PlaySound(auCollision, 1f);
		script.SetFocus(other.name);
	}
}
