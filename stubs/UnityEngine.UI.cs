// Stand-in for the Unity UI components (UnityEngine.UI).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class MaskableGraphic : Graphic { }
	public class Text : MaskableGraphic { public string text = ""; public int fontSize = 14; }
	public class RawImage : MaskableGraphic { public Texture texture; }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class Selectable : MonoBehaviour { public bool interactable = true; }

	public class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			public void RemoveAllListeners() { listeners.Clear(); }
			public void Invoke() { foreach (var a in listeners.ToArray()) a(); }
		}
	}

	public class Slider : Selectable
	{
		float min, max = 1, val;
		public bool wholeNumbers;
		public float minValue { get => min; set { min = value; this.value = val; } }
		public float maxValue { get => max; set { max = value; this.value = val; } }
		public float value
		{
			get => val;
			set { float v = Mathf.Clamp(value, min, max); val = wholeNumbers ? Mathf.Round(v) : v; }
		}
	}
}
