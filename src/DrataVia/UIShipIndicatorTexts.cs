/*
 * Text-only ship indicator showing the name, ship name and distance. It is placed over the ship
 * each frame and refreshed three times a second. The name colour comes from comparing the ship's
 * team with the local player's, using the two serialized colours.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIShipIndicatorTexts : BaseUI
	{
		[SerializeField]
		private GameObject box;
		[SerializeField]
		private Text textName;
		[SerializeField]
		private Text textShip;
		[SerializeField]
		private Text textDistance;

		[SerializeField]
		private Color _enemyColor;
		[SerializeField]
		private Color _aliaseColor;

		private Ship ship;
		private float nextInternalUpdate;
		private const float InternalUpdate = 1f / 3f;
		private const int DepthAdjust = 1000;

		private StringFast str = new StringFast(32);

		public UIShipIndicatorTexts Init(Ship _ship)
		{
			ship = _ship;
			textName.text = ship.Name;
			textShip.text = ship.ShipName;
			nextInternalUpdate = Time.time + InternalUpdate;
			// Needs App.PlayersHolder.SelfPlayer set, since its Team is read here and again each
			// frame in Update.
			textName.color = _ship.Player.Team == App.PlayersHolder.SelfPlayer.Team ? _aliaseColor : _enemyColor;
			box.SetActive(false);
			Boot.WaitFrames(1, () => Enable());
			return this;
		}
		
		public UIShipIndicatorTexts Deinit()
		{
			Disable();
			ship = null;
			return null;
		}
		
		private void Update()
		{
			if(ship == null)
				return;

			// Recomputed every frame, so a ship whose player changes team gets the new colour
			// without a new Init.
			textName.color = ship.Player.Team == App.PlayersHolder.SelfPlayer.Team ? _aliaseColor : _enemyColor;
			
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
			// The ship name shows only while the camera is aimed at this ship.
			textShip.gameObject.SetActive(aiming);

			var self = App.PlayersHolder.SelfShip;
			if(self == null)
				textDistance.text = string.Empty;
			else
			{
				// If the local ship is dead, distance is measured from the camera. For example,
				// 2000 units reads " 2.00 km".
				var selfTrans = self.Dead ? Boot.UnityCamera.transform : self.transform;
				var distance = (new Vector2(target.position.x, target.position.z) - new Vector2(selfTrans.position.x, selfTrans.position.z)).magnitude;
				textDistance.text = str.S(" ").A((distance / 1000f).ToString("F2")).A(" km").ToString();
			}
		}
	}
}
