/*
 * Image-only ship indicator with hull and sail bars plus a type icon, positioned the same way as
 * the text indicator. SetHealth sets the bars at once. The Tweak images trail them: they hold for
 * a second after an update, then ease down toward the new values in LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIShipIndicatorImages : BaseUI
	{
		[SerializeField]
		private GameObject box;
		[SerializeField]
		private Image imageSails;
		[SerializeField] 
		private Image imageHulls;
		[SerializeField]
		private Image iconType;

		[SerializeField]
		private Image imageHullTweak;
		[SerializeField]
		private Image imageSailsTweak;
		private float _delta = 0.001f;
		
		private Ship ship;
		private float nextInternalUpdate;
		private const float InternalUpdate = 1f / 3f;
		private const int DepthAdjust = 1000;
		private bool _updateHull;
		private bool _updateSails;

		private bool activateTimer;
		private float timer;
		private const int timerTime = 1;

		public UIShipIndicatorImages Init(Ship _ship)
		{
			ship = _ship;
			imageHulls.color = App.ViewData.TeamEnemyColor(ship.IsEnemyToSelf);
			iconType.sprite = App.ViewData.ShipType(ship.Category).right;
			iconType.color = App.ViewData.TeamEnemyColor(ship.IsEnemyToSelf);
			SetHealth(1f, 1f);
			nextInternalUpdate = Time.time + InternalUpdate;
			box.SetActive(false);
			Boot.WaitFrames(1, () => Enable());
			return this;
		}
		
		public UIShipIndicatorImages Deinit()
		{
			Disable();
			ship = null;
			return null;
		}

		public void SetHealth(float hulls, float sails)
		{
			// Any nonzero value below 0.1 is raised to 0.1, so 0.04 shows as 0.1; exactly zero
			// stays empty.
			if(hulls < 0.1f && hulls > 0f)
				hulls = 0.1f;

			if(sails < 0.1f && sails > 0f)
				sails = 0.1f;

			imageSails.fillAmount = sails;
			imageHulls.fillAmount = hulls;

			// Starts the hold in LateUpdate. The timer itself isn't reset here, so repeated hits
			// within the same second don't extend the hold.
			activateTimer = true;
		}

		private void LateUpdate()
		{
			if(activateTimer)
			{
				timer += Time.deltaTime;
				if (timer > timerTime)
				{
					activateTimer = false;
					timer = 0;
				}
				return;
			}

			// A trailing bar starts moving only when it sits at least _delta above its bar, so it
			// follows drops but not rises.
			if (!_updateHull)
			{ 
				if (imageHullTweak.fillAmount - imageHulls.fillAmount >= _delta)
				{
					_updateHull = true;
				}
			}
			else
			{			
				// Lerp by deltaTime closes that fraction of the gap each frame: tweak 1, bar 0.5
				// and deltaTime 0.02 give 0.99.
				imageHullTweak.fillAmount = Mathf.Lerp(imageHullTweak.fillAmount, imageHulls.fillAmount, Time.deltaTime);
				_updateHull = !Mathf.Approximately(imageHullTweak.fillAmount, imageHulls.fillAmount);

			}

			if (!_updateSails)
			{ 
				if (imageSailsTweak.fillAmount - imageSails.fillAmount >= _delta)
				{
					_updateSails = true;
				}
			}
			else
			{			
				imageSailsTweak.fillAmount = Mathf.Lerp(imageSailsTweak.fillAmount, imageSails.fillAmount, Time.deltaTime);
				_updateSails = !Mathf.Approximately(imageSailsTweak.fillAmount, imageSails.fillAmount);

			}
		}

		private void Update()
		{
			// Also waits until both cameras exist before positioning.
			if(ship == null || App.ShipCamera == null || Boot.UnityCamera == null)
				return;
			
			var target = App.ShipCamera.IsZoom ? ship.IndicatorHulls : ship.IndicatorSails;
			var screen = Boot.UnityCamera.WorldToScreen(target.position);

			var zPositive = screen.z >= 0f;
			box.SetActive(zPositive);
			if(!zPositive)
				return;

			transform.position = new Vector3(screen.x, screen.y, screen.z / DepthAdjust);

			if(Time.time < nextInternalUpdate)
				return;
			nextInternalUpdate = Time.time + InternalUpdate;
			var aiming = App.ShipCamera.HitShip == ship;
			iconType.gameObject.SetActive(aiming);
		}
	}
}
