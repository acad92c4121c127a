// Stand-in for Unity's UI components (UnityEngine.UI): Text, Image, Slider, Button.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class Slider : MonoBehaviour
	{
		float current;

		public float value
		{
			get { return current; }
			// Clamps to 0 to 1, where Unity clamps to the slider's minValue and maxValue.
			set { current = Mathf.Clamp01(value); }
		}
	}

	public class Button : MonoBehaviour
	{
	}
}
