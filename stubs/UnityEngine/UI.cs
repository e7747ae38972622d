// Stand-in for Unity's UI (UnityEngine.UI), event system interfaces (UnityEngine.EventSystems) and UnityEvents
// (UnityEngine.Events). Nothing is drawn: texts and buttons are state that the `show` command prints.
// UnityEngine.UI.TweenMain stands in for a tween library's base class (not Unity's): it really runs over frames.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Stub behaviour: Button.OnPointerClick invokes onClick on every call. Unity's Button ignores
	/// clicks other than the left button and does nothing while it is inactive or not interactable.
	/// </summary>
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }

		internal UnityEvent Copy()
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			copy.listeners = new List<UnityAction>(listeners);
			return copy;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 delta;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Analytics
{
	// Only a `using` line of the game needs this namespace; a namespace exists once it holds a type.
	internal static class NamespaceMarker { }
}

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color color;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		protected virtual void Start() { }
		protected virtual void OnFillVBO(List<UIVertex> vbo) { }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour { }

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			onClick.Invoke();
		}
	}

	public class Slider : Selectable
	{
		/// <summary>
		/// Stub behaviour: value is a plain field, so writing it neither clamps nor notifies.
		/// Unity's Slider.value clamps to minValue..maxValue and raises onValueChanged.
		/// </summary>
		public float value;
	}

	/// <summary>
	/// Base of a tween: while enabled, after its delay, the factor moves by amountPerDelta each second of game time;
	/// OnUpdate gets the sampled factor, and at the end the tween disables itself and raises OnFinished.
	/// </summary>
	public abstract class TweenMain : MonoBehaviour
	{
		public enum Style { Once, Loop, PingPong }
		public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

		public Style style = Style.Once;
		public Method method = Method.Linear;
		public float delay;
		public float duration = 1f;
		public bool fromOffset;
		public bool toOffset;
		public UnityEvent OnFinished = new UnityEvent();

		float factor;
		float direction = 1f;
		float startTime;

		public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }
		public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * direction; } }

		public void PlayForward() { Play(1f); }
		public void PlayReverse() { Play(-1f); }

		void Play(float dir)
		{
			direction = dir;
			startTime = Time.time + delay;
			enabled = true;
		}

		protected virtual void Start() { }
		protected abstract void OnUpdate(float factor, bool isFinished);
		public virtual void ToCurrentValue() { }
		public virtual void FromCurrentValue() { }

		void Update()
		{
			if (Time.time < startTime) return;
			factor += amountPerDelta * Time.deltaTime;
			bool finished = false;
			if (style == Style.Loop && factor > 1f) factor -= 1f;
			else if (style == Style.PingPong && (factor > 1f || factor < 0f))
			{
				factor = factor > 1f ? 2f - factor : -factor;
				direction = -direction;
			}
			else if (style == Style.Once && (factor >= 1f || factor <= 0f))
			{
				factor = Mathf.Clamp01(factor);
				finished = true;
			}
			OnUpdate(Sample(factor), finished);
			if (finished)
			{
				enabled = false;
				OnFinished.Invoke();
			}
		}

		float Sample(float f)
		{
			switch (method)
			{
				case Method.EaseIn: return 1f - Mathf.Cos(f * Mathf.PI * 0.5f);
				case Method.EaseOut: return Mathf.Sin(f * Mathf.PI * 0.5f);
				case Method.EaseInOut: return f * f * (3f - 2f * f);
				default: return f;
			}
		}

		public static T Tween<T>(GameObject go, float duration, UnityAction finished = null) where T : TweenMain
		{
			return Tween<T>(go, duration, Style.Once, Method.Linear, finished);
		}

		public static T Tween<T>(GameObject go, float duration, Style style, Method method, UnityAction finished = null) where T : TweenMain
		{
			T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
			comp.duration = duration;
			comp.style = style;
			comp.method = method;
			comp.factor = 0f;
			if (finished != null) comp.OnFinished.AddListener(finished);
			comp.Play(1f);
			return comp;
		}
	}
}
