/*
 * Shows a minutes-and-seconds countdown to the given UTC time. It updates on each App.Tickable
 * second tick, subscribed in Show(DateTime) and removed in OnHide.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace DrataVia
{
	public class UIMaintenanceWindow : BaseUI
	{
		[SerializeField] private Text _descriptionTextMessage;
		[SerializeField] private Text _descriptionTimeMessage;

		private Localization _localization;
		private DateTime _date;

		#region UI Methods

		protected override void OnSpawn()
		{
			_localization = Boot.Localization;
			Hide();
		}

		public void Show(DateTime date)
		{
			Show();
			_date = date;
			App.Tickable.SecondTick += OnTick;
		}

		protected override void OnHide()
		{
			App.Tickable.SecondTick -= OnTick;
		}

		#endregion

		private void OnTick(object sender, EventArgs e)
		{			
			var timeSpan = _date - DateTime.UtcNow;
			// Hours are dropped, so 1 h 2 m 5 s shows "02:05".
			_descriptionTimeMessage.text = $"{timeSpan.Minutes,2:00}:{timeSpan.Seconds,2:00}";
		}	
		
	}
}
