// Stand-in for Unity UI's Image: its sprite, colour and fill amount.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;

		private float fill = 1f;

		/// <summary>Kept between 0 and 1, as the engine does.</summary>
		public float fillAmount
		{
			get { return fill; }
			set { fill = value < 0f ? 0f : value > 1f ? 1f : value; }
		}

		/// <summary>Sizes to the sprite; nothing is drawn here, so there is no size to change.</summary>
		public void SetNativeSize() { }
	}
}
