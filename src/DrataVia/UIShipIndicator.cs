/*
 * Floating label over one ship. Init fills in the name, type and team colours and enables the
 * label one frame later. Update pins the label to the ship's screen position each frame, and three
 * times a second it toggles the aiming details and refreshes the distance text. Deinit clears the
 * ship, which stops Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIShipIndicator : BaseUI
	{
		[SerializeField]
		private GameObject box;
		[SerializeField]
		private Image imageSails;
		[SerializeField]
		private Image imageHulls;
		[SerializeField]
		private Text textName;
		[SerializeField]
		private Image iconType;
		[SerializeField]
		private Text textShip;
		[SerializeField]
		private Text textDistance;

		private Ship ship;
		private float nextInternalUpdate;
		private const float InternalUpdate = 1f / 3f;
		private const int DepthAdjust = 1000;

		private StringFast str = new StringFast(32);

		public UIShipIndicator Init(Ship _ship)
		{
			ship = _ship;
			imageHulls.color = App.ViewData.TeamEnemyColor(ship.IsEnemyToSelf);
			textName.text = ship.Name;
			iconType.sprite = App.ViewData.ShipType(ship.Category).right;
			iconType.color = App.ViewData.TeamEnemyColor(ship.IsEnemyToSelf);
			textShip.text = ship.ShipName;
			SetHealth(1f, 1f);
			nextInternalUpdate = Time.time + InternalUpdate;
			box.SetActive(false);
			Boot.WaitFrames(1, () => Enable());
			return this;
		}
		
		public UIShipIndicator Deinit()
		{
			Disable();
			ship = null;
			// Returns null so a caller can clear its reference in the same statement.
			return null;
		}

		public void SetHealth(float hulls, float sails)
		{
			imageSails.fillAmount = sails;
			imageHulls.fillAmount = hulls;
		}

		private void Update()
		{
			if(ship == null)
				return;
			
			// When the camera is zoomed the label anchors on the hull point, otherwise on the
			// sails point.
			var target = App.ShipCamera.IsZoom ? ship.IndicatorHulls : ship.IndicatorSails;
			var screen = Boot.UnityCamera.WorldToScreen(target.position);

			var zPositive = screen.z >= 0f;
			box.SetActive(zPositive);
			if(!zPositive)
				return;

			// Depth is scaled down, so z 500 becomes 0.5.
			transform.position = new Vector3(screen.x, screen.y, screen.z / DepthAdjust);

			if(Time.time < nextInternalUpdate)
				return;
			nextInternalUpdate = Time.time + InternalUpdate;
			var aiming = App.ShipCamera.HitShip == ship;
			iconType.gameObject.SetActive(aiming);
			textShip.gameObject.SetActive(aiming);

			var self = App.PlayersHolder.SelfShip;
			if(self == null)
				textDistance.text = string.Empty;
			else
			{
				var selfTrans = self.Dead ? Boot.UnityCamera.transform : self.transform;
				// Measures horizontal distance only, on the XZ plane. When the local ship is dead,
				// distance is taken from the camera instead.
				var distance = (new Vector2(target.position.x, target.position.z) - new Vector2(selfTrans.position.x, selfTrans.position.z)).magnitude;
				// 1500 units gives " 1.50 km".
				textDistance.text = str.S(" ").A((distance / 1000f).ToString("F2")).A(" km").ToString();
			}
		}
	}
}
