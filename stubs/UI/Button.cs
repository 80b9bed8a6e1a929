// Stand-in for Unity UI's Button: onClick listeners, run by the host's Press when a player could press it.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// True when the button is active, enabled and interactable, and no enabled CanvasGroup above it
		/// switches off interaction or raycasts.
		/// </summary>
		public bool CanBePressed()
		{
			if (!gameObject.activeInHierarchy || !enabled || !interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && (!group.interactable || !group.blocksRaycasts))
					return false;
			}
			return true;
		}

		/// <summary>Host: a player's click. Runs onClick only if the button can be pressed.</summary>
		public bool Press()
		{
			if (!CanBePressed())
				return false;
			onClick.Invoke();
			return true;
		}
	}
}
