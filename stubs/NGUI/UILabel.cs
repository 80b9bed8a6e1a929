// Stand-in for NGUI's UILabel: the label's text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";

	/// <summary>Asks for a redraw; nothing is drawn here.</summary>
	public void MarkAsChanged() { }
}
