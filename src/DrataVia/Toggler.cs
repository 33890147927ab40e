using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	/// <summary>
	/// A box of toggles: OnChanged gets the child toggle that was switched on.
	/// </summary>
	public class Toggler : MonoBehaviour
	{
		public event Action<Toggle> OnChanged;

		private readonly List<Toggle> toggles = new List<Toggle>();

		private void Awake()
		{
			GetComponentsInChildren(toggles);
			foreach (var toggle in toggles)
			{
				toggle.onValueChanged.AddListener(isOn =>
				{
					if (isOn && OnChanged != null)
						OnChanged(toggle);
				});
			}
		}
	}
}
