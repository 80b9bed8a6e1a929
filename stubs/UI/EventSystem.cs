// Stand-in for Unity's EventSystem: the selected object and whether the pointer is over UI, both set by the host.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		private GameObject selected;

		/// <summary>Host: whether the pointer is over a UI object.</summary>
		public bool pointerOverGameObject;

		public GameObject currentSelectedGameObject { get { return selected; } }

		public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

		public bool IsPointerOverGameObject() { return pointerOverGameObject; }

		void OnEnable()
		{
			if (current == null)
				current = this;
		}

		void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}
}
