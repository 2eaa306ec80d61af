// Plain stand-ins for Unity's UI, event system, UnityEvent and scene manager, as the game's
// scripts call them: graphics keep their colour, text and sprite; a button clicks through its
// onClick; a scroll rect moves its content by the drag; scenes load through the host.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> _calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { _calls.Add(call); }
		public void RemoveListener(UnityAction call) { _calls.Remove(call); }
		public void RemoveAllListeners() { _calls.Clear(); }
		public void Invoke() { foreach (var c in _calls.ToArray()) c(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { _calls.Remove(call); }
		public void RemoveAllListeners() { _calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (var c in _calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void Start() { }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public struct ColorBlock
	{
		public Color normalColor;
		public Color disabledColor;
		public static ColorBlock defaultColorBlock {
			get {
				return new ColorBlock {
					normalColor = Color.white,
					disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
				};
			}
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors = ColorBlock.defaultColorBlock;

		/// <summary>Interactable when it is and every CanvasGroup above it lets interaction through.</summary>
		public bool IsInteractable()
		{
			if (!interactable) return false;
			for (var t = transform; t != null; t = t.parent) {
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	/// <summary>A drag moves the content by the drag's delta, along the axes it scrolls.</summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;

		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (content == null) return;
			Vector2 pos = content.anchoredPosition;
			if (horizontal) pos.x += eventData.delta.x;
			if (vertical) pos.y += eventData.delta.y;
			content.anchoredPosition = pos;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>Single replaces the scene at the end of the frame; Additive adds at once.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Host.RequestScene(sceneName, mode == LoadSceneMode.Additive);
		}
	}
}
