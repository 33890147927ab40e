/*
 * For the bronze type, a chest slot that hides the open button behind a countdown while the
 * backend reports commercial wait time left. With chests remaining, the open button shows. With
 * none, CheckTimer starts the countdown if time is left and attaches UpdateTimer to Boot's
 * per-second tick, which refreshes the HH:MM:SS text until the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIChestFreeItem : UIChestItem
	{
		[SerializeField]
		private GameObject _chestTimer;
		[SerializeField]
		private Text _chestTimerTxt;

		/// <summary>
		/// Only bronze refreshes on enable; other types keep whatever the base class set.
		/// </summary>
		private void OnEnable()
		{
			if(_type == ChestsType.bronze)
			{
				OnUpdateRemain();
			}
		}

		private void OnDisable()
		{
			if (_type == ChestsType.bronze)
			{
				Boot.OnSecondTick -= UpdateTimer;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (_type == ChestsType.bronze)
			{
				Boot.OnSecondTick -= UpdateTimer;
			}
		}

		protected override void Init()
		{
			base.Init();
		}

		protected override void OnUpdateRemain()
		{
			base.OnUpdateRemain();

			if (_remain < 1)
			{
				CheckTimer();
			}
			else
			{
				Boot.OnSecondTick -= UpdateTimer;
				_chestTimer.gameObject.SetActive(false);
				_openBtn.gameObject.SetActive(true);
			}
		}

		private void CheckTimer()
		{
			var diff = BackendEx.GetBronzeChestCommercialTimeLeft();

			if (diff.TotalSeconds > 0)
			{
				_chestTimer.SetActive(true);
				_openBtn.gameObject.SetActive(false);

				// With 1 hour 5 minutes 9 seconds left the text reads 01:05:09; Hours leaves out
				// whole days, so 26 hours shows as 02.
				_chestTimerTxt.text = string.Format("{0:D2}:{1:D2}:{2:D2}", diff.Hours, diff.Minutes, diff.Seconds);

				// Removed first so repeated calls keep a single handler subscribed.
				Boot.OnSecondTick -= UpdateTimer;
				Boot.OnSecondTick += UpdateTimer;
			}
			else
			{
				_chestTimer.SetActive(false);
				_openBtn.gameObject.SetActive(true);
			}

		}

		private void UpdateTimer(int second)
		{
			var diff = BackendEx.GetBronzeChestCommercialTimeLeft();

			if (diff.TotalSeconds > 0)
			{

				_chestTimerTxt.text = string.Format("{0:D2}:{1:D2}:{2:D2}", diff.Hours, diff.Minutes, diff.Seconds);
			}
			else
			{
				// On expiry the open button returns, but the tick handler stays attached until
				// OnDisable, OnDestroy or a positive remain count removes it.
				_openBtn.gameObject.SetActive(true);
				_chestTimer.gameObject.SetActive(false);
			}
		}
	}
}
