// Stand-in for the Unity engine's UnityEngine.EventSystems: the pointer is over UI while Host.PointerOverUI is set;
// ExecuteEvents calls the handlers of the target's enabled components.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; set; }
		void OnEnable() => current = this;
		void OnDisable() { if (current == this) current = null; }
		public bool IsPointerOverGameObject() => Host.PointerOverUI;
		/// <summary>
		/// The pointer id is ignored and every pointer gets the same Host flag, while Unity answers
		/// for the given pointer.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId) => Host.PointerOverUI;
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system is dropped, so the data carries no selection or input module, which
		/// Unity's BaseEventData reaches through it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter((PointerEventData)d);
		public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			foreach (Component c in target.components)
				if (!c.destroyed && c is T h && (!(c is Behaviour b) || (b.enabled && target.activeInHierarchy)))
					handlers.Add(h);
			foreach (T h in handlers)
				functor(h, eventData);
			return handlers.Count > 0;
		}
	}
}
