// Stand-in for the Unity engine's UI widgets (UnityEngine.UI) and events (UnityEngine.Events), written for this project: plain state holders.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		readonly List<UnityAction> persistentListeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		/// A call that the scene sets (Unity's persistent call): it runs before the added ones and RemoveAllListeners keeps it.
		public void AddPersistentListener(UnityAction call) { persistentListeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction call in persistentListeners.ToArray()) call(); foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
		void Press() { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}

	public class Toggle : Selectable
	{
		public bool isOn { get; set; } = true;
	}

	public class InputField : Selectable
	{
		string textValue = "";
		public string text { get { return textValue; } set { textValue = value ?? ""; } }
	}

	public class Slider : Selectable
	{
		float valueValue;
		/// <summary>
		/// This stub has no minValue or maxValue and always clamps to 0–1; Unity's Slider clamps to
		/// its own range, which is 0–1 only by default.
		/// </summary>
		public float value { get { return valueValue; } set { valueValue = Mathf.Clamp01(value); } }
	}

	public class ScrollRect : MonoBehaviour
	{
		public float horizontalNormalizedPosition { get; set; }
	}

	public class LayoutElement : MonoBehaviour
	{
		public float minWidth { get; set; } = -1;
	}

	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
		public float matchWidthOrHeight { get; set; }
	}
}
