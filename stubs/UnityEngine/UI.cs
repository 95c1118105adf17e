// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events): no layout, nothing drawn; the host clicks
// Buttons with Host.Click.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		// listeners added while a scene is built are the designer's (persistent): RemoveAllListeners keeps them
		readonly List<UnityAction> persistent = new List<UnityAction>(), calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => (Host.Building ? persistent : calls).Add(call);
		public void RemoveAllListeners() => calls.Clear();
		public void Invoke()
		{
			foreach (UnityAction call in persistent.ToArray())
				call();
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		// As in Unity, the cross-fade acts on the canvas renderer's alpha, not on color, over duration seconds.
		float fadeFrom = 1, fadeTo = 1, fadeStart, fadeDuration;
		bool fadeRealtime;
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = canvasAlpha;
			fadeTo = alpha;
			fadeDuration = duration;
			fadeRealtime = ignoreTimeScale;
			fadeStart = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		}

		// host-side (not Unity's): the canvas renderer's alpha now
		public float canvasAlpha
		{
			get
			{
				float t = (fadeRealtime ? Time.realtimeSinceStartup : Time.time) - fadeStart;
				return t >= fadeDuration ? fadeTo : fadeFrom + (fadeTo - fadeFrom) * t / fadeDuration;
			}
		}
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
		public float preferredHeight => string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length * fontSize;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Button : Behaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, ISubmitHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		// Get-only (readonly field): a copy made by Instantiate starts with no listeners (Unity copies none added at run time).
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
		public bool interactable { get; set; } = true;

		internal bool Press()
		{
			if (!gameObject.activeInHierarchy || !enabled || !interactable)
				return false;
			onClick.Invoke();
			return true;
		}

		public void OnPointerDown(PointerEventData eventData) { }
		public void OnPointerUp(PointerEventData eventData) { }
		public void OnPointerEnter(PointerEventData eventData) { }
		public void OnSubmit(BaseEventData eventData) => Press();
	}

	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
	}
}
