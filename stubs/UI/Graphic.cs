// Stand-in for Unity UI's Graphic: the base of Text and Image, holding their colour.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}
}
