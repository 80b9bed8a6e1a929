// Stand-in for Unity UI's Text: a label's string, colour and font size.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}
}
