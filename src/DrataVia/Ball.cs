/*
 * Moves a pooled cannonball along a computed arc instead of using physics. Fire records the start
 * point, a ground-plane direction and the curve coefficients. Update places the ball by elapsed
 * time each frame. Trigger contacts pick effects, damage pop-ups and hit reports. Spawn and
 * despawn reset time, the fired flag and the collider radius, so Fire must run before a ball can
 * move or collide.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity;
using Warship.Runtime.Utils;

namespace DrataVia {
	public class Ball : BaseObj {
		[SerializeField]
		private Rigidbody body;
		[SerializeField]
		private SphereCollider sphere;

		[SerializeField]
		private int _curveDistance = 10000;

		private Ship ship;
		private CannonballType type;
		private BallView view;
		private bool premium;
		
		private Vector2 xz0;
		private Vector2 xzT;
		private float y0;
		private Vector2 dir;
		private float xT;
		private float yT;
		private float d;
		private float p;

		private float maxTime;
		private float speed;
		private float a;
		private float b;

		private Vector3 prevPos;
		private float time = -1;
		private bool fired;
		
		private List<Ship> shipSailsHits = new List<Ship>();

		public bool IsSelf { get { return App.PlayersHolder.IsSelf(ship); } }
		public bool IsTypeSupport { get { return type == CannonballType.Support; } }
		public bool IsTypeNormal { get { return type == CannonballType.Normal; } }
		public bool IsTypeChain { get { return type == CannonballType.Chain; } }
		public bool IsTypeBomb { get { return type == CannonballType.Bomb; } }

		protected override void OnSpawn() {
			body.isKinematic = false;
			body.useGravity = false;
			sphere.isTrigger = true;
			// A radius of 0 keeps the trigger inert until Fire sets it to 0.5.
			sphere.radius = 0;
			time = -1;
			fired = false;
			
			shipSailsHits.Clear();
		}

		protected override void OnDespawn() {
			ship = null;
			// DeinitDelayed returns null, which clears the reference while the view finishes on
			// its own.
			view = view.DeinitDelayed();
			time = -1;
			fired = false;
			sphere.radius = 0;
			
			shipSailsHits.Clear();
		}

		public void Fire(Ship ship, bool premium, CannonballType type,
			Vector3 start, Vector3 end, int maxDistance) {
			this.ship = ship;
			this.type = type;
			speed = App.Backend.GetBallSpeed(type);
			this.premium = premium;

			view = App.ViewData.SpawnBall(type, transform);

			xz0 = new Vector2(start.x, start.z);
			xzT = new Vector2(end.x, end.z);
			y0 = start.y;
			dir = xzT - xz0;
			xT = dir.magnitude;
			dir = dir.normalized;
			yT = end.y - y0;

			if (type == CannonballType.Chain) {
				// Picks b so a chain ball's arc peaks at height 15. Example: with y0 = 0 and
				// maxDistance = 100, b = 0.6 and a = -0.006, giving y = 30 - 15 = 15 at d = 50.
				b = 2 * (15f - y0 + Mathf.Sqrt(15f * (15f - y0))) / maxDistance;
			} else {
				b = 0;
			}

			// This a makes the height reach 0 exactly at d = maxDistance for any b. Example: a
			// normal ball from y0 = 5 with maxDistance 100 gets a = -0.0005, so y = 3.75 at d =
			// 50.
			a = -y0 / (maxDistance * maxDistance) - b / maxDistance;
			time = 0;
			// The lifetime lets the ball cover twice the ground distance to the aimed end point at
			// constant speed before a timed despawn.
			maxTime = 2 * xT / speed;
			transform.position = start;
			prevPos = start;
			fired = true;
			sphere.radius = 0.5f;

			// Samples a point just ahead of the start to get the muzzle direction for the shot
			// effect.
			var pos = CalcPosAtTime(0.03f);
			if(type != CannonballType.Normal) {
				App.ViewData.Effects.SpawnShoot(start, (pos - start).normalized, false);
			}
		}

		/// <summary>
		/// Ground travel is speed times time along dir, and height is a quadratic in that travel
		/// distance rather than in time.
		/// </summary>
		private Vector3 CalcPosAtTime(float time) {
			var d = speed * time;
			var xz = xz0 + dir * d;
			var y = y0 + a * d * d + b * d;
			return new Vector3(xz.x, y, xz.y);
		}

		protected void Update() {
			if (!fired) return;
			if(!PhotonNetwork.inRoom) {
				Despawn();
			}

			prevPos = transform.position;
			// Position is set before time advances, so the first frame sits at start. Rotation is
			// skipped while time is 0, because prevPos and position are equal then.
			transform.position = CalcPosAtTime(time);
			if (time > 0) {
				transform.rotation = Quaternion.LookRotation(transform.position - prevPos);
			}
			if (time > maxTime) Despawn();
			time += Time.deltaTime;
		}

		private void SpawnDamage(Vector3 position, PartType part, CannonballType ammo, Ship _ship) {
			// The floored ground-plane distance from the firing point, e.g. 37.8 becomes 37,
			// stored as a short.
			var distance = (short) Mathf.FloorToInt((new Vector2(this.transform.position.x, this.transform.position.z) - xz0).magnitude);

			var cannonballs = App.Match.Battle.Actions.World;

			var mainRatio = CannonballHelper.GetMainRatio(cannonballs.Cannonballs, ammo, part);
			var distanceRatio = CannonballHelper.GetDistanceRatio(cannonballs.Cannonballs, ammo, ship.Player.PlayerEntity.Ship, distance);

			mainRatio *= distanceRatio;

			var dmg = ship.Player.PlayerEntity.GetDamage(ammo, mainRatio);

			App.UI.Indicators.SpawnHitDamage().Init(dmg.ToString(), position, _ship, part);
		}

		private void OnTriggerEnter(Collider other) {
			if (!fired) return;

			var shipCollider = other.GetComponent<ShipCollider>();
			if (shipCollider != null) {
				if (shipCollider.Ship == ship) return;

				var dir = prevPos - transform.position;
				var isBallListHadShip = false;

				// The hit counter and damage pop-up apply only when the local player's ball
				// strikes a ship of another team.
				if (ship.Player.IsSelf && shipCollider.Ship.Player.Team != ship.Player.Team) {
					App.Match.Hits.SetInt(App.Match.Hits.Int + 1);
					SpawnDamage(transform.position, shipCollider.PartType, type, shipCollider.Ship);
				}

				switch (shipCollider.PartType) {
					case PartType.Hull:
						App.ViewData.Effects.SpawnHitHulls(transform.position, dir, IsTypeBomb);
						break;

					case PartType.Sail:
						// The first sail hit on a given ship lets the ball fly on. A later sail
						// contact on the same ship returns with no effect or report.
						if (shipSailsHits.Contains(shipCollider.Ship)) {
							return;
						} else {
							shipSailsHits.Add(shipCollider.Ship);
							isBallListHadShip = true;
						}
						App.ViewData.Effects.SpawnHitSails(transform.position, dir, IsTypeBomb);
						break;
					default:
						// Unsupported part types throw before any hit is reported.
						throw new System.Exception(string.Format("Unsupported Part Type \"{0}\"", shipCollider.PartType));
				}

				// Only the local player's or a bot's ball sends hit reports. Any exception from
				// reporting is swallowed.
				if (IsSelf || ship.Player.IsBot) {
					var dist = (short) Mathf.FloorToInt((new Vector2(this.transform.position.x, this.transform.position.z) - xz0).magnitude);

					if (App.BattleLog) {
						Debug.LogFormat("Sending Hit \"{0}\" \"{1}\" {2} {3} {4}", ship.Player.Name, shipCollider.Ship.Player.Name,
							shipCollider.PartType, dist, type);
					}
					try {
						if (ship.Player.NotBot && ship.PlayerId != App.PlayersHolder.SelfPlayer.Id && IsSelf && shipCollider != null && shipCollider.Ship != this.ship && type != CannonballType.Normal) {
							Debug.LogError(shipCollider.PartType  + "SHAS HIT");
						}
						App.Match.Battle.Actions.Hit(
							(byte) ship.Player.Id, (byte) shipCollider.Ship.Player.Id,
							shipCollider.PartType, dist, type);
					} catch (System.Exception) {
					}
				}

				if (isBallListHadShip) return;
			} else if (other.gameObject.layer == App.LayerWater) {
				App.ViewData.Effects.SpawnSplash(transform.position, IsTypeNormal || IsTypeBomb);
			} else if (other.gameObject.layer == App.LayerGround) {
				App.ViewData.Effects.SpawnHitGround(transform.position);
			} else if(other.gameObject.layer == App.LayerPerimeter) {
				// Perimeter contacts are ignored and the ball keeps flying. Hulls, water, ground
				// and any other collider end it.
				return;
			}
			Despawn();
		}
	}
}
