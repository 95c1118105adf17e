// Stand-in host call (not Unity's): the example and tests click a UI Button as a tap would.
using UnityEngine.UI;

namespace UnityEngine
{
	public static partial class Host
	{
		// Invokes onClick if the button is active in hierarchy, enabled and interactable; the pointer is over UI meanwhile.
		public static bool Click(Button button)
		{
			bool over = PointerOverUI;
			PointerOverUI = true;
			try { return button.Press(); }
			catch (System.Exception e) { Debug.LogException(e); return true; }
			finally { PointerOverUI = over; }
		}
	}
}
