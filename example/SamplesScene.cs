// The "Samples" scene built in code (`scene Samples`): the game's sample components with the objects and inspector
// values they read. Keys i w s t (ExAnimator triggers on TriggerCharacter) and q w e r t y (ExAnimatorInput's "state"
// on StateCharacter); keys h s p r send pointer enter, submit, pointer down and up to BtnLeft (ExecuteEventsOnButton),
// and a click of BtnLeft returns it to normal (ExButtonState); ExInterface births Enemy1 and Enemy2 (ExLife);
// Rotator circles (ExRotate); tap Outlined: outlined while pressed (ExTouchOutline); click BtnToggle: Toggled flips
// (ActiveStateToggler).
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static SceneKit;

public static class SamplesScene
{
	public static void Build()
	{
		Obj("Main Camera", null, new Vector3(0, 0, -10), "MainCamera").AddComponent<Camera>();
		Obj("EventSystem").AddComponent<EventSystem>();
		var canvas = UI("Canvas", null).transform;

		var triggers = Obj("TriggerCharacter", null, new Vector3(-3, 3, 0));
		triggers.AddComponent<Animator>();
		triggers.AddComponent<ExAnimator>();
		var states = Obj("StateCharacter", null, new Vector3(3, 3, 0));
		states.AddComponent<Animator>();
		states.AddComponent<ExAnimatorInput>();

		var btnLeft = Btn("BtnLeft", canvas, null, "Left");
		Add<ExecuteEventsOnButton>(Obj("ButtonEvents"), "button", btnLeft);
		Obj("ButtonState").AddComponent<ExButtonState>();

		var e1 = Obj("Enemy1", null, new Vector3(-2, -3, 0));
		var e2 = Obj("Enemy2", null, new Vector3(2, -3, 0));
		e1.AddComponent<ExLife>();
		e2.AddComponent<ExLife>();
		Add<ExInterface>(Obj("Interface"), "enemy1", e1, "enemy2", e2);

		Cube("Rotator").AddComponent<ExRotate>();
		Cube("Outlined", null, new Vector3(3, 0, 0)).AddComponent<ExTouchOutline>();

		var toggled = Obj("Toggled").AddComponent<ActiveStateToggler>();
		Btn("BtnToggle", canvas, () => toggled.ToggleActive(), "Toggle");
	}
}
