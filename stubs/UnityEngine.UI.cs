// Stand-in for the Unity UI components (UnityEngine.UI).

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text = ""; }
	public class RawImage : Graphic { }

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class Selectable : MonoBehaviour { public bool interactable = true; }

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		float min, max = 1, val;
		/// <summary>
		/// minValue has no setter in this stub and stays 0, unlike Unity's Slider, where it can be
		/// set.
		/// </summary>
		public float minValue { get => min; }
		public float maxValue { get => max; set { max = value; this.value = val; } }
		public float value
		{
			get => val;
			set { val = Mathf.Clamp(value, min, max); }
		}
	}
}
