// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the
// members the scripts use, holding what each element shows.
using System;

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		float fill = 1;
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		float current;
		/// <summary>The listeners the scene wires to the slider, called when its value changes.</summary>
		public Action<float> onValueChanged;
		/// <summary>Kept between the slider's ends, 0 and 1.</summary>
		public float value
		{
			get => current;
			set { value = Mathf.Clamp01(value); if (current == value) return; current = value; onValueChanged?.Invoke(value); }
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
		void Awake() => current = this;
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
