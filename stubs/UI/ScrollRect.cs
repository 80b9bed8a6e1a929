// Stand-in for Unity UI's ScrollRect: which content it scrolls.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
	}
}
