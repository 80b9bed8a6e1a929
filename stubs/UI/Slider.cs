// Stand-in for Unity UI's Slider: a value kept within minValue..maxValue that reports its changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		[System.Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();

		private float min = 0f;
		private float max = 1f;
		private float current = 0f;

		public float minValue { get { return min; } set { min = value; Set(current); } }
		public float maxValue { get { return max; } set { max = value; Set(current); } }
		public float value { get { return current; } set { Set(value); } }

		/// <summary>Clamps to the range, and calls onValueChanged only when the stored value changes.</summary>
		private void Set(float input)
		{
			float clamped = Mathf.Clamp(input, min, max);
			if (clamped == current)
				return;
			current = clamped;
			onValueChanged.Invoke(current);
		}
	}
}
