// Stand-in for the Unity engine: UnityEngine.UI controls (Selectable, Button, Toggle, Slider, ScrollRect, InputField); tests drive them through their events.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		[SerializeField] public Graphic targetGraphic;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		float m_MaxValue = 1f;
		float m_Value;

		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

		public float value { get { return m_Value; } set { Set(value); } }

		// Clamped to the range from 0 (minValue is never changed); listeners hear only a real change.
		void Set(float input)
		{
			float v = Mathf.Clamp(input, 0f, m_MaxValue);
			if (m_Value == v)
				return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		Vector2 m_Position;

		public Vector2 normalizedPosition
		{
			get { return m_Position; }
			set
			{
				if (m_Position == value)
					return;
				m_Position = value;
				onValueChanged.Invoke(value);
			}
		}

		/// <summary>
		/// Empty here: this stub has no scrolling velocity to stop, which Unity's ScrollRect sets
		/// to zero.
		/// </summary>
		public void StopMovement() { }
	}

	public class InputField : Selectable
	{
		string m_Text = "";

		/// <summary>
		/// Only stores the text; Unity's setter also applies the field's character limit and raises
		/// onValueChanged.
		/// </summary>
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}
