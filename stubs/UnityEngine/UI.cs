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
		Color colorValue = Color.white;
		public virtual Color color { get { return colorValue; } set { colorValue = value; } }
	}

	public class Text : Graphic
	{
		string textValue = "";
		public virtual string text { get { return textValue; } set { textValue = value; } }
	}

	public class Image : Graphic
	{
		Sprite spriteValue;
		float fillAmountValue = 1;
		public Sprite sprite { get { return spriteValue; } set { spriteValue = value; } }
		public float fillAmount { get { return fillAmountValue; } set { fillAmountValue = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		Texture textureValue;
		Rect uvRectValue = new Rect(0, 0, 1, 1);
		public Texture texture { get { return textureValue; } set { textureValue = value; } }
		public Texture mainTexture { get { return textureValue; } }
		public Rect uvRect { get { return uvRectValue; } set { uvRectValue = value; } }
	}

	public class Selectable : MonoBehaviour
	{
		bool interactableValue = true;
		public bool interactable { get { return interactableValue; } set { interactableValue = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent onClickValue = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return onClickValue; } set { onClickValue = value; } }
		void Press() { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
	}

	public class Toggle : Selectable
	{
		bool isOnValue = true;
		public bool isOn { get { return isOnValue; } set { isOnValue = value; } }
	}

	public class InputField : Selectable
	{
		string textValue = "";
		public string text { get { return textValue; } set { textValue = value ?? ""; } }
	}

	public class Slider : Selectable
	{
		float valueValue;
		public float value { get { return valueValue; } set { valueValue = Mathf.Clamp01(value); } }
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		Vector2 position = new Vector2(0, 1);
		public Vector2 normalizedPosition { get { return position; } set { position = value; } }
		public float horizontalNormalizedPosition { get { return position.x; } set { position.x = value; } }
		public float verticalNormalizedPosition { get { return position.y; } set { position.y = value; } }
	}

	public class LayoutElement : MonoBehaviour
	{
		float minWidthValue = -1;
		public float minWidth { get { return minWidthValue; } set { minWidthValue = value; } }
	}

	public class CanvasScaler : MonoBehaviour
	{
		Vector2 referenceResolutionValue = new Vector2(800, 600);
		float matchWidthOrHeightValue;
		public Vector2 referenceResolution { get { return referenceResolutionValue; } set { referenceResolutionValue = value; } }
		public float matchWidthOrHeight { get { return matchWidthOrHeightValue; } set { matchWidthOrHeightValue = value; } }
	}
}
