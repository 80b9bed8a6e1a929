// Stand-in for Unity's CanvasGroup: alpha and the interaction switches that Button honours for its children.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
