// Stands in for the Unity engine: the UI and its pointer events, which only keep their state.

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Slider : Behaviour
	{
		float current;
		public float value { get => current; set => current = Mathf.Clamp01(value); }
	}

	public class Button : Behaviour
	{
		public Image image => GetComponent<Image>();
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
