// Plain stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): UI widgets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	/// <summary>
	/// Holds UI widgets as plain data; events call persistent targets before listeners added in
	/// code, and a slider's value setter drives its event.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T>(T arg);

	// A listener set in the scene (Inspector): copied with its object, its target pointing into the copy.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public string argument;
		internal void invoke(object arg)
		{
			if (!target) return;
			Engine.invoke(target, Engine.findMethod(target.GetType(), method), argument ?? arg);
		}
	}

	public class UnityEventBase
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();
		public void AddPersistentListener(Object target, string method, string argument = null)
			=> persistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument });
	}

	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void Invoke()
		{
			foreach (var c in persistentCalls.ToArray()) c.invoke(null);
			foreach (var a in listeners.ToArray()) a();
		}
	}

	public class UnityEvent<T> : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
		public void AddListener(UnityAction<T> a) => listeners.Add(a);
		public void Invoke(T v)
		{
			foreach (var c in persistentCalls.ToArray()) c.invoke(v);
			foreach (var a in listeners.ToArray()) a(v);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0, maxValue = 1;
		float valueField;

		// Setting the value clamps it and calls onValueChanged when it changes, as Unity's slider does.
		public float value
		{
			get => valueField;
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == valueField) return;
				valueField = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue
		{
			get => maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue);
			set => this.value = minValue + (maxValue - minValue) * value;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		/// <summary>
		/// This is always an instance here, whereas Unity's current is null when the scene has no
		/// EventSystem.
		/// </summary>
		public static EventSystem current { get; } = new EventSystem();

		// True when the mouse is over an active button (its RectTransform's area around its position).
		public bool IsPointerOverGameObject()
		{
			Vector3 m = Input.mousePosition;
			// Only Selectables count here, while Unity counts any graphic that is a raycast
			// target.
			return Object.FindObjectsOfType<UI.Selectable>().Any(b =>
			{
				var rt = b.transform as RectTransform;
				if (rt == null) return false;
				Vector3 p = rt.position, s = Vector3.Scale(rt.sizeDelta, rt.lossyScale);
				return Mathf.Abs(m.x - p.x) <= Mathf.Abs(s.x) / 2 && Mathf.Abs(m.y - p.y) <= Mathf.Abs(s.y) / 2;
			});
		}
	}
}
