/*
 * Spawn point whose own renderer is hidden on ResetCC. LoadCharacter is empty here, and Hide and
 * Show are virtual, so subclasses can replace them to place a character at this spot.
 */
using UnityEngine;

public class Spawn : HJCC {
	Renderer render;

	protected override void UserAwake()
	{
		base.UserAwake();
		render = GetComponent<Renderer>();
	}

	public GameObject loadedCharacter = null;
	public string characterName;

	public override void ResetCC()
	{
		base.ResetCC();
		Hide();
	}

	public virtual void LoadCharacter( string characterName ) {}

	public virtual void Hide() {
		render.enabled = false;

	}

	public virtual void Show() {
		render.enabled = true;
	}
}
