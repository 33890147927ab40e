/*
 * Health bar with three fill layers: health, a repair layer for restorable health, and a damage
 * layer that briefly keeps the previous health level after a hit and is cleared two seconds after
 * the last hit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIPlayerHealth : BaseUIBehaviour
	{
		public void SetMax(int _max)
		{
			max = _max;
			Set(max, 0);
		}

		public void Set(int val, int restore)
		{
			if (val < max && gameObject.activeInHierarchy)
			{
				// Only the first hit of a burst snapshots the old level; later hits restart the
				// timer, so the damage layer spans the whole burst.
				if (hideDamageCoroutine == null)
				{
					damage.fillAmount = health.fillAmount;
					hideDamageCoroutine = StartCoroutine(HideDamageDelayed(DamageHideDelay));
				}
				else
				{
					StopCoroutine(hideDamageCoroutine);
					hideDamageCoroutine = StartCoroutine(HideDamageDelayed(DamageHideDelay));
				}
			}

			val = Mathf.Clamp(val, 0, max);
			restore = Mathf.Clamp(restore, 0, max);

			health.fillAmount = (float) val / max;

			if (restore < val)
				repair.fillAmount = 0;
			else repair.fillAmount = (float) restore / max;
		}

		private IEnumerator HideDamageDelayed(float delay)
		{
			yield return new WaitForSeconds(delay);
			damage.fillAmount = 0f;
			hideDamageCoroutine = null;
			yield return null;
		}

		[SerializeField] private Image repair;
		[SerializeField] private Image damage;
		[SerializeField] private Image health;

		private int max;

		private Coroutine hideDamageCoroutine;

		private float restoreSpeed;
		private int restoreStart;
		private int restoreEnd;
		private int restoreLast;

		private const float DamageHideDelay = 2f;
	}
}
