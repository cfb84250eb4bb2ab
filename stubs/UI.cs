// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button, Slider, ScrollRect), the EventTrigger and the UnityEvent
// handlers a scene wires to them. Nothing is drawn: a click or a value reaches the wired handler.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public class UnityEvent {
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action a) { listeners.Add(a); }
		public void Invoke() { foreach (Action a in listeners.ToArray()) Engine.Guard(a); }
	}
	public class UnityEvent<T> {
		readonly List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener(Action<T> a) { listeners.Add(a); }
		public void Invoke(T v) { foreach (Action<T> a in listeners.ToArray()) Engine.Guard(() => a(v)); }
	}
}

namespace UnityEngine.EventSystems {
	/// <summary>Stands in for the scene's event trigger: what runs when a drag on this object ends.</summary>
	public class EventTrigger : MonoBehaviour {
		public Events.UnityEvent onEndDrag = new Events.UnityEvent();
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public float fillAmount = 1;
		public bool fillCenter = true;
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
		/// <summary>Host input: a click reaches the handlers only on an active, interactable button.</summary>
		public void Click() { if (gameObject.activeInHierarchy && enabled && interactable) onClick.Invoke(); }
	}

	public class Slider : Selectable {
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public float value {
			get { return current; }
			set {
				float v = Math.Clamp(value, 0, 1);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : Behaviour {
		public float horizontalNormalizedPosition;
		/// <summary>Host input: drags the list to a position and lets go.</summary>
		public void Drag(float position) {
			horizontalNormalizedPosition = position;
			GetComponent<EventSystems.EventTrigger>()?.onEndDrag.Invoke();
		}
	}
}
