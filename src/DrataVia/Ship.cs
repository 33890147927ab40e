/*
 * Runs one networked battle ship. Ship holds hull and sail health, moves a Rigidbody with forces
 * derived from the ship's data, and syncs speed level and steering through Photon serialization.
 * OnPhotonSpawn resets pooled state and reads the owner id. One of InitAsSelfShip, InitAsOtherShip
 * or InitAsBotShip then runs CommonInit, which builds the data dummy, tunes the body and spawns
 * the view; DespawnShip releases all of these. Update advances timed repairs, the speed buff and
 * the view tilt, and OnFixedUpdate applies thrust and torque. ShipAudio plays the ambient loop and
 * rotates shots across its audio sources.
 */
using System.Collections.Generic;
using UnityEngine;
using Warship.Models.Data.Ship;
using Warship.Models.Dummy;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
	/// <summary>
	/// Ship is a pooled Photon object. It stays inert until an Init method runs CommonInit, and
	/// SetSpeed, SetSteer and OnFixedUpdate do nothing while stopped is set.
	/// </summary>
	[RequireComponent( typeof(Rigidbody) )]
	[RequireComponent( typeof(ShipWeaponMain) )]
	public class Ship : PhotonObj, IPunObservable
	{
		/// <summary>
		/// Holds the Time.time at which the red highlight set by Coloring expires; Tmr compares it
		/// against the clock.
		/// </summary>
		public double TimeEndColoring;
        /// <summary>
        /// Coloring adds this to Time.time, so the highlight lasts about a tenth of a second after
        /// the latest trigger contact.
        /// </summary>
        public const double COLORING_TIME = 0.1f;

        /// <summary>
        /// Raised at the end of every SetHealth call, but not by the timed repairs in
        /// DoRestoreHulls and DoRestoreSails.
        /// </summary>
        public event System.EventHandler HealthChanged;
		public static System.EventHandler<EventArgsGeneric<Ship>> ShipSpawned;
		public static System.EventHandler<EventArgsGeneric<Ship>> ShipDespawned;
		public static System.EventHandler<EventArgsGeneric<Ship>> BeforeShipDespawned;
		public static System.EventHandler<EventArgsGeneric<Ship>> ShipDeath;

		/// <summary>
		/// SetSpeed clamps to 0..3, and thrust scales linearly with the level, so 0 means no
		/// forward force.
		/// </summary>
		public const int MaxSpeedLevel = 3;

		public Player Player { get; private set; }
		public int PlayerId { get; private set; }
		public ShipDummy Dummy { get; private set; }
		public ShipCategory Category { get { return Dummy.Category; } }
		public bool Dead { get; private set; }
		public bool NotDead { get { return !Dead; } }
		public bool HullDead { get { return hullsHealth <= 0; } }
		public bool NotHullDead { get { return !HullDead; } }
		public bool SailsDead { get { return sailsHealth <= 0; } }
		public bool NotSailsDead { get { return !SailsDead; } }
		public int SailsHealth { get { return sailsHealth; } }
        public int HullHealth { get { return hullsHealth; } }
		/// <summary>
		/// Multiplies thrust in OnFixedUpdate, so sails at half health give half the force.
		/// SetHealth caps health at the maximum, which keeps this at or below 1.
		/// </summary>
		public float SailsRate { get { return sailsHealth / (float)sailsHealthMax; } }
		/// <summary>
		/// Compares the local Photon player's ID with the id taken from instantiation data in
		/// OnPhotonSpawn.
		/// </summary>
		public bool IsMine { get { return PhotonNetwork.player.ID == PlayerId; } }
		public bool NotMine { get { return !IsMine; } }
		public string Name { get { return Player.Name; } }
		public int PlayerLevel { get { return Player.Level; } }
		private bool GunsMainPrem { get { return Player.GunsMainPrem; } }
		private bool GunsSupPrem { get { return Player.GunsSupPrem; } }
		public int Kills{ get { return Player.Kills; } }
		public int Damage{ get { return Player.Damage; } }
		public bool IsPremium{ get{ return App.Backend.Ships[Dummy.Id].Premium; } }

		public bool IsEnemy(Ship other){ return Player.IsEnemy( other.Player );}
		public bool IsEnemyToSelf { get { return Player.IsEnemyToSelf; } }

		public Ship Killer { get; private set; }
		public void SetKiller( Ship ship ) { Killer = ship; }
		public string ShipName { get { return Dummy.Name; } }

		public Transform IndicatorSails { get { return view.indicatorSails; } }
		public Transform IndicatorHulls { get { return view.indicatorHulls; } }

		public Color HighlightEnemyColor = Color.red;

		public float Speed { get { return velocity; } }

		private int speedIndex;

		/// <summary>
		/// The setter also runs on remote copies through OnPhotonSerializeView. It forwards the
		/// level to the sails only while the ship and its sails are alive.
		/// </summary>
		public int SpeedIndex
		{
			get { return speedIndex; }
			set
			{
				speedIndex = value;
				if (sails != null && NotDead && NotSailsDead)
					sails.SetSpeedIndex( speedIndex );

				// Runs once per InitAsSelfShip, on the first nonzero speed. Each such run adds one
				// to the InGameTutor PlayerPrefs counter and hides pirateHook. In a scene whose
				// name contains Tutorial it returns before setting markActive, so the check
				// repeats.
				if (value > 0 && !this.markActive)
				{
					if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Contains("Tutorial"))
						return;

					this.markActive = true;
					var tutorCounterVar = "InGameTutor";
					var tutorCounter = PlayerPrefs.GetInt( tutorCounterVar, 0 );
					tutorCounter++;
					PlayerPrefs.SetInt( tutorCounterVar, tutorCounter );
					App.UI.pirateHook.SetActive( false );
				}
			}
		}

		/// <summary>
		/// Defaults to true so other and bot ships skip the tutorial step; only InitAsSelfShip
		/// clears it.
		/// </summary>
		public bool markActive = true;

		public ShipWeaponMain Weapon { get { return weapon; } }

		public ShipSupportWeapon SupportWeapon { get { return supportWeapon; } }
		public int SailsHealthMax { get { return sailsHealthMax; } }
        public int HullsHealthMax { get { return hullsHealthMax; } }
		public ShipView View { get { return view; } }

		private bool inited;
		private bool stopped;
		[SerializeField] private ShipAudio shipAudio;
		private ShipView view;
		private Rigidbody body;
		private IShipSails sails;
		private ShipWeaponMain weapon;
		private ShipSupportWeapon supportWeapon;
		private SectorsView sectors;
		private UIShipIndicatorImages indicatorImages;
		private UIShipIndicatorTexts indicatorTexts;
		private AnimShipDeath animDeath;

		/// <summary>
		/// InitForces computes these for self and bot ships; InitAsOtherShip does not call it.
		/// </summary>
		private float forwardForce;
		private float steerForce;
		/// <summary>
		/// Speed measured each physics step in OnFixedUpdate; steering torque scales with it, so a
		/// ship at rest does not turn.
		/// </summary>
		private float velocity;

		/// <summary>
		/// The reader must take values in the order the writer sends them: speed level, then
		/// steering. Steering goes over the wire as an int, so 0.7 arrives as 0 and only whole
		/// values keep their size.
		/// </summary>
		public void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info )
		{
			if (stream.isWriting)
			{
				stream.SendNext( SpeedIndex );
				stream.SendNext( (int)steering );
			}
			else
			{
				SpeedIndex = (int)stream.ReceiveNext();
				steering = (int)stream.ReceiveNext();
			}
		}

		#region Health

		private int hullsHealth;
		private int sailsHealth;
		private int hullsHealthMax;
		private int sailsHealthMax;

		#endregion Health

		#region Navigation

		private float steering;
		private CapsuleCollider capsule;
		private ShipCollider shipCollider;

		#endregion Navigation

		#region Buffs

		/// <summary>
		/// A target of -1 marks no active repair. Times are compared with
		/// PhotonNetwork.ServerTimestamp, and speeds are health per millisecond.
		/// </summary>
		private int restoreHullsLast;
		private int restoreHullsEnd;
		private float restoreHullsSpeed;
		private int restoreHullsTarget;
		private int restoreSailsLast;
		private int restoreSailsEnd;
		private float restoreSailsSpeed;
		private int restoreSailsTarget;

		/// <summary>
		/// speedBuffEnd starts at -1 and speedBuffFactor at 1, so thrust is unbuffed until
		/// BuffSpeed runs.
		/// </summary>
		private int speedBuffEnd;
		private float speedBuffFactor;

		#endregion Buffs

		#region Coloring

		/// <summary>
		/// Holds one hull renderer per LOD child; InitColoring fills it and Coloring and Tmr
		/// recolor it.
		/// </summary>
		private Renderer[] hull;

		private Color hullOldColor;

		/// <summary>
		/// Tag of the opposing team's sector trigger; set in InitColoring from the player's team.
		/// </summary>
		private string compareTagString;

		#endregion Coloring

		/// <summary>
		/// Resets pooled state. Because StopShip leaves stopped set, StartShip must be called
		/// before speed and steering take effect. ShipSpawned is raised even when the player id is
		/// missing and only logged.
		/// </summary>
		protected override void OnPhotonSpawn()
		{
			steering = 0f;
			inited = false;
			Dead = false;
			body = GetComponent<Rigidbody>();
			weapon = GetComponent<ShipWeaponMain>();
			capsule = GetComponent<CapsuleCollider>();
			Killer = null;
			supportWeapon = GetComponent<ShipSupportWeapon>();
			shipCollider = GetComponent<ShipCollider>();
			restoreHullsTarget = -1;
			restoreSailsTarget = -1;
			SpeedIndex = 0;
			speedBuffEnd = -1;
			speedBuffFactor = 1f;
			shipCollider.SetShip( this );
			shipCollider.SetPartType( PartType.Hull );
			StopShip();
			if (PhotonView.instantiationData != null && PhotonView.instantiationData.Length > 0)
			{
				PlayerId = (int)PhotonView.instantiationData[ 0 ];
			}
			else
			{
				Debug.LogError( "No player id provided via instantiation data" );
			}
			ShipSpawned.SafeRaise( this, new EventArgsGeneric<Ship>( this ) );
		}

		/// <summary>
		/// Only announces the coming despawn; releasing the view, weapons and indicators is left to
		/// DespawnShip.
		/// </summary>
		protected override void OnPhotonDespawn()
		{
			BeforeShipDespawned.SafeRaise( this, new EventArgsGeneric<Ship>( this ) );
		}

		/// <summary>
		/// StopShip runs while sails is still set, so the sails view is reset to level 0 before the
		/// reference is dropped. ShipDespawned is raised after every part is released.
		/// </summary>
		public void DespawnShip()
		{
			inited = false;
			restoreHullsTarget = -1;
			restoreSailsTarget = -1;
			StopShip();
			// From here until the next Init, members that read Player or Dummy, such as Name or
			// Category, throw NullReferenceException.
			Player = null;
			Dummy = null;
			if (shipAudio != null)
				shipAudio.Deinit();
			if (weapon != null)
				weapon.Deinit();
			if (supportWeapon != null)
				supportWeapon.Deinit();
			SpeedIndex = 0;
			sails = null;
			if (view != null)
				view = view.Deinit();
			if (sectors != null)
				sectors = sectors.Deinit();
			if (indicatorImages != null)
				indicatorImages.Deinit();
			if (indicatorTexts != null)
				indicatorTexts.Deinit();
			if (animDeath != null)
				animDeath = animDeath.Deinit();
			if (body != null)
			{
				body.velocity = Vector3.zero;
				body.inertiaTensor = Vector3.one;
				body.inertiaTensorRotation = Quaternion.identity;
			}
			ShipDespawned.SafeRaise( this, new EventArgsGeneric<Ship>( this ) );
			steering = 0f;
		}

		/// <summary>
		/// CommonInit must come first: InitForces reads the mass and drag it sets, and the weapon,
		/// camera and HUD need the view and Dummy. Interpolation smooths the locally simulated
		/// motion.
		/// </summary>
		public void InitAsSelfShip( Player player )
		{
            markActive = false;
			CommonInit( player );
			body.interpolation = RigidbodyInterpolation.Interpolate;
			InitForces();
			velocity = 0f;
			weapon.Init( this, view.guns );
			sectors = App.SectorsView.Init( weapon );
			string healthData = string.Format( "{0}/{1}", hullsHealthMax, hullsHealthMax );
			string sailData = string.Format( "{0}/{1}", sailsHealthMax, sailsHealthMax );
			App.UI.HullSails.SetHull( 1f, healthData );
			App.UI.HullSails.SetSail( 1f, sailData );
			// Limits the camera with the main gun's MaxRange and the view's height and front
			// distance.
			App.ShipCamera.Init( transform, view.camFrontDist, 10f, Dummy.Main.MaxRange, view.shipHeightMax );
			shipAudio.PlayAmbient();
		}

		/// <summary>
		/// A remote ship gets no forces and no weapon init; it only shows world-space indicators.
		/// </summary>
		public void InitAsOtherShip( Player player )
		{
			CommonInit( player );
			body.interpolation = RigidbodyInterpolation.None;
			indicatorImages = App.UI.Indicators.SpawnShipImages().Init( this );
			indicatorTexts = App.UI.Indicators.SpawnShipTexts().Init( this );
		}

		/// <summary>
		/// Bots get forces and a weapon like the self ship, but turn 1.5 times as hard.
		/// </summary>
		public void InitAsBotShip( Player player )
		{
			CommonInit( player );
			body.interpolation = RigidbodyInterpolation.Interpolate;
			indicatorImages = App.UI.Indicators.SpawnShipImages().Init( this );
			indicatorTexts = App.UI.Indicators.SpawnShipTexts().Init( this );
			InitForces();
			steerForce *= 1.5f;
			velocity = 0f;
            weapon.Init( this, view.guns );
		}

		/// <summary>
		/// Needs view.guns, so it must follow one of the Init methods.
		/// </summary>
		public void InitSupportWeapon()
		{
			supportWeapon.Init( this, view.guns );
		}

		/// <summary>
		/// One third per speed level, so level 3 (3 × 1/3 = 1) gives the full force.
		/// </summary>
		private const float speedMult = 1f / 3f;

		private void InitForces()
		{
			// A body whose velocity is scaled by 1−drag·dt each step levels off where force equals
			// m·drag·v/(1−drag·dt). So at level 3 with full sails and no buff, the ship tends to
			// Sail.MaxSpeed: mass 2, drag 0.5, dt 0.02 gives a factor of 1.0101, and with MaxSpeed
			// 10 forwardForce is 3.367. Likewise, at MaxSpeed and steering 1, the turn rate
			// settles at 2π per TurnTime milliseconds, one full circle.
			forwardForce = speedMult * (float)Dummy.Sail.MaxSpeed * ( body.mass * body.drag / ( 1.0f - body.drag * Time.fixedDeltaTime ) );
			steerForce = 2 * Mathf.PI / ( Dummy.Handweel.TurnTime / 1000f * (float)Dummy.Sail.MaxSpeed ) * ( body.angularDrag / ( 1.0f - body.angularDrag * Time.fixedDeltaTime ) );
		}

		/// <summary>
		/// Sets inited only at the end, so Update skips the ship until the view, health and
		/// coloring exist.
		/// </summary>
		private void CommonInit( Player player )
		{
			Player = player;
			Dummy = App.Backend.BuildShipDummy( Player.PlayerEntity.Ship );
			body.useGravity = false;
			body.isKinematic = false;
			// Keeps the ship on a flat plane, turning only about the vertical axis.
			body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
			float mass = (float)Dummy.Mass;
			// Mass is divided by 1000 with a floor of 0.2: Dummy.Mass 3000 gives 3, and 150 gives
			// 0.2 rather than 0.15.
			float onemassperoneton = (float)mass / 1000f;
			if (onemassperoneton < 0.2f)
				onemassperoneton = 0.2f;
			body.mass = onemassperoneton;
			body.drag = (float)Dummy.SpeedReaction;
			body.angularDrag = (float)Dummy.TurnReaction;
			hullsHealthMax = Dummy.Hull.Health;
			sailsHealthMax = Dummy.Sail.Durability;
			hullsHealth = hullsHealthMax;
			sailsHealth = sailsHealthMax;
			view = App.ViewData.SpawnBattleShip( Dummy.Template, transform ).Init( this );
			view.SetFlag( player.ShipFlag );
			view.SetSailsSkin( player.ShipSails );
			sails = view.ShipSails;
			capsule.center = view.Capsule.center;
			// The physics capsule is 1.3 times wider than the view's capsule.
			capsule.radius = view.Capsule.radius * 1.3f;
			capsule.height = view.Capsule.height;
			capsule.isTrigger = false;
			steering = 0f;
			InitColoring();
			inited = true;
		}

		/// <summary>
		/// Battle.Actions.Shoot decides whether the shot is allowed. The RPC targets All, including
		/// the sender, so every client, this one too, spawns its ball in RpcShootGunBall.
		/// </summary>
		public void NetShootGunBall( Vector3 start, Vector3 end, int maxDistance, CannonballType type, Broadside sector )
		{
			if (App.Match.Battle.Actions.Shoot( (byte)Player.Id, sector, type ))
			{
				if (Player.IsSelf)
					App.Match.Shoots.SetInt( App.Match.Shoots.Int + 1 );
				PhotonView.RPC( "RpcShootGunBall", PhotonTargets.All, start, end, maxDistance, (byte)type );
				if (type == CannonballType.Bomb)
					App.UI.Battle.SetBombs( Player.ActorEntity.Ammo.Bomb );
			}
		}

		/// <summary>
		/// Type 0 plays the support shot sound and any other type plays the main shot sound. Either
		/// way a Ball is spawned and fired from this ship.
		/// </summary>
		[PunRPC]
		public void RpcShootGunBall( Vector3 start, Vector3 end, int maxDistance, byte type )
		{
			if (type == 0)
			{
				shipAudio.PlaySupportShot();
			}
			else shipAudio.PlayShot();
			
			Ball ball = Boot.Spawn<Ball>();
			ball.Fire( this, true, (CannonballType)type, start, end, maxDistance );
		}

		/// <summary>
		/// Only Hull and Sail are handled; any other part throws.
		/// </summary>
		public int GetHealth( PartType part )
		{
			switch (part)
			{
				case PartType.Hull:
					return hullsHealth;
				case PartType.Sail:
					return sailsHealth;
				default:
					throw new System.Exception( string.Format( "Unknown Part Type \"{0}\"", part ) );
			}
		}

		/// <summary>
		/// Health arrives as an absolute value and is capped at the maximum, with no lower bound.
		/// If a repair is running, the target moves by the same change so the amount still to
		/// restore is kept: sails 50, target 80, hit to 40 gives target 70. An unknown part changes
		/// nothing, but the view still refreshes and HealthChanged still fires.
		/// </summary>
		public void SetHealth( Ship attacker, PartType partType, int health )
		{
			switch (partType)
			{
				case PartType.Sail:
					if (restoreSailsTarget > sailsHealth)
						restoreSailsTarget = health + restoreSailsTarget - sailsHealth;
					sailsHealth = Mathf.Min( health, sailsHealthMax );
					break;
				case PartType.Hull:
					if (restoreHullsTarget > hullsHealth)
						restoreHullsTarget = health + restoreHullsTarget - hullsHealth;
					hullsHealth = Mathf.Min( health, hullsHealthMax );
					break;
			}
			// SetSpeed can raise SpeedIndex again, but thrust stays zero while SailsRate is zero.
			if (SailsDead)
				StopSails();
			UpdateViewHealth();
			// The damage direction shows only for the local player's own ship when another ship
			// hit it.
			if (Player != null && Player.IsSelf && attacker != null && attacker.PlayerId != PlayerId)
			{
				UpdateDamageDirection( attacker );
			}

			HealthChanged.SafeRaise(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// The non-self branch uses indicatorImages, which only InitAsOtherShip and InitAsBotShip
		/// create.
		/// </summary>
		private void UpdateViewHealth()
		{
			float hullFactor = (float)hullsHealth / hullsHealthMax;
			float sailFactor = (float)sailsHealth / sailsHealthMax;
			view.SetHullsRatio( hullFactor );
			view.SetSailsRatio( sailFactor );
			if (Player != null && Player.IsSelf)
			{
				string healthData = string.Format( "{0}/{1}", hullsHealth, hullsHealthMax );
				string sailData = string.Format( "{0}/{1}", sailsHealth, sailsHealthMax );
				App.UI.HullSails.SetHull( hullFactor, healthData );
				App.UI.HullSails.SetSail( sailFactor, sailData );
			}
			else
			{
				indicatorImages.SetHealth( hullFactor, sailFactor );
			}
		}

		/// <summary>
		/// Vector3.Angle is unsigned from 0 to 180, and the sign comes from the cross product's y.
		/// An attacker directly right of the camera's flattened forward gives -90, and one directly
		/// left gives +90.
		/// </summary>
		private void UpdateDamageDirection( Ship attacker )
		{
			Vector3 vectorTo = (attacker.transform.position - transform.position).normalized;
			Vector3 forward = Camera.main.transform.forward;
			forward.y = 0f;
			float angle = Vector3.Angle( forward, vectorTo );
			if (Vector3.Cross( vectorTo, forward ).y < 0f)
				angle = -angle;
			App.UI.DamageDirection.Damage( angle );
			App.UI.Battle.ShowDamage();
		}

		/// <summary>
		/// Spreads amount over duration milliseconds: 300 over 3000 is 0.1 per ms, with the target
		/// 300 above current health. The immediate DoRestoreHulls call applies any catch-up when
		/// startTime is already past.
		/// </summary>
		public void RestoreHulls( int startTime, int duration, int amount )
		{
			restoreHullsLast = startTime;
			restoreHullsEnd = startTime + duration;
			restoreHullsSpeed = amount / (float)duration;
			restoreHullsTarget = hullsHealth + amount;
			DoRestoreHulls();
		}

		public void RestoreSails( int startTime, int duration, int amount )
		{
			restoreSailsLast = startTime;
			restoreSailsEnd = startTime + duration;
			restoreSailsSpeed = amount / (float)duration;
			restoreSailsTarget = sailsHealth + amount;
			DoRestoreSails();
		}

		public void BuffSpeed( int startTime, int duration, int amount )
		{
			speedBuffEnd = startTime + duration;
			// amount is a percentage: 20 gives a factor of 1.2 until speedBuffEnd.
			speedBuffFactor = 1f + amount / 100f;
			UpdateSpeedBuff();
		}

		private void DoRestoreHulls()
		{
			if (hullsHealth >= restoreHullsTarget)
				return;
			// Clamping to restoreHullsEnd ends the repair there. With target 400, end 10000, 0.1
			// per ms and server time 8000, health becomes 400 − 2000 × 0.1 = 200.
			int endTime = Mathf.Min( PhotonNetwork.ServerTimestamp, restoreHullsEnd );
			// Health is the target less what the remaining milliseconds would still restore at the
			// per-millisecond rate, rounded and capped at the maximum, so no rounding is lost from
			// frame to frame; at restoreHullsEnd it is the target.
			hullsHealth = Mathf.Min( hullsHealthMax, Mathf.RoundToInt( restoreHullsTarget - ( restoreHullsEnd - endTime ) * restoreHullsSpeed ) );
			restoreHullsLast = endTime;
			UpdateViewHealth();
			// The target is cleared on reaching full health or the target itself, so a later hit
			// is not pulled back up to a finished repair's target.
			if (hullsHealth == hullsHealthMax || hullsHealth >= restoreHullsTarget)
				restoreHullsTarget = -1;
		}

		/// <summary>
		/// Same schedule as DoRestoreHulls, applied to the sails.
		/// </summary>
		private void DoRestoreSails()
		{
			if (sailsHealth >= restoreSailsTarget)
				return;
			int endTime = Mathf.Min( PhotonNetwork.ServerTimestamp, restoreSailsEnd );
			sailsHealth = Mathf.Min( sailsHealthMax, Mathf.RoundToInt( restoreSailsTarget - ( restoreSailsEnd - endTime ) * restoreSailsSpeed ) );
			restoreSailsLast = endTime;
			UpdateViewHealth();
			if (sailsHealth == sailsHealthMax || sailsHealth >= restoreSailsTarget)
				restoreSailsTarget = -1;
		}

		private void UpdateSpeedBuff()
		{
			// Once the end time passes, the factor drops back to 1 and stays there until the next
			// BuffSpeed.
			speedBuffFactor = speedBuffEnd < PhotonNetwork.ServerTimestamp ? 1f : speedBuffFactor;
		}

		private void UpdateConsumables()
		{
			DoRestoreHulls();
			DoRestoreSails();
			UpdateSpeedBuff();
		}

		/// <summary>
		/// Dead is cleared again only by OnPhotonSpawn. The death animation starts from the ship's
		/// current position and rotation before Hide stops the body.
		/// </summary>
		public void SetDeath()
		{
			Dead = true;
			animDeath = App.SpawnAnimShipDeath().Init( transform.position, transform.rotation, this );
			Hide();
			ShipDeath.SafeRaise( this, new EventArgsGeneric<Ship>( this ) );
		}

		public void StartShip()
		{
			stopped = false;
		}

		/// <summary>
		/// Zeros velocity as well as setting the gate, so a stopped ship neither moves nor accepts
		/// speed or steering until StartShip.
		/// </summary>
		public void StopShip()
		{
			FullStop();
			stopped = true;
		}

		/// <summary>
		/// Resets velocity and the inertia tensor, and the sails level through StopSails.
		/// </summary>
		private void FullStop()
		{
			StopSails();
			body.velocity = Vector3.zero;
			body.inertiaTensor = Vector3.one;
			body.inertiaTensorRotation = Quaternion.identity;
		}

		private void StopSails()
		{
			SpeedIndex = 0;
			if (sails != null)
				sails.SetSpeedIndex( 0 );
		}

		public void Hide()
		{
			App.UI.pirateHook.SetActive( false );
			FullStop();
			Disable();
			if (indicatorImages != null)
				indicatorImages.Disable();
			if (indicatorTexts != null)
				indicatorTexts.Disable();
		}

		/// <summary>
		/// Rolls the view toward steering × tiltMax, but only while SpeedIndex is above 0. Lerp
		/// with tiltSpeed × deltaTime eases it, and the local position is pinned to zero each
		/// frame.
		/// </summary>
		private void TiltView()
		{
			view.transform.localPosition = Vector3.zero;
			view.transform.localRotation = Quaternion.Lerp( view.transform.localRotation, Quaternion.Euler( 0f, 0f, steering * view.tiltMax * (SpeedIndex > 0 ? 1 : 0) ), view.tiltSpeed * Time.deltaTime );
		}

		public void SetSpeed( int speed )
		{
			if (stopped)
				return;
			// For example, 5 becomes 3 and -1 becomes 0.
			SpeedIndex = Mathf.Clamp( speed, 0, MaxSpeedLevel );
		}

		public void SetSteer( float steer )
		{
			if (stopped)
				return;
			steering = steer;
		}

		private void Update()
		{
			if (!inited)
				return;
			TiltView();
			UpdateConsumables();
		}

		/// <summary>
		/// The array has a fixed size of 5, so a view with more LOD children throws, and each LOD
		/// child must have a hull child with a Renderer. The first renderer's shared color is kept
		/// as the color to restore.
		/// </summary>
		private void InitColoring()
		{
			hull = new Renderer[ 5 ];
			for (int i = 0; i < view.lods.childCount; i++)
			{
				Transform lodChild = view.lods.GetChild( i );
				Transform hullObj = lodChild.Find( "hull" );
				hull[ i ] = hullObj.GetComponent<Renderer>();
			}
			hullOldColor = hull[ 0 ].sharedMaterial.color;

			// Team 0 watches for SectorViewTeam1; every other team watches for SectorViewTeam0.
			int viewTeam = Player.Team == 0 ? 1 : 0;
			compareTagString = "SectorViewTeam" + viewTeam;
		}

		private void OnTriggerEnter( Collider col )
		{
			if (col.CompareTag( compareTagString ))
			{
				Coloring();
			}
		}

		/// <summary>
		/// Writing material.color gives each renderer its own material instance. IsInvoking keeps a
		/// single repeating Tmr, so repeated contacts only push TimeEndColoring later.
		/// </summary>
		public void Coloring()
		{
			foreach (Renderer oldhull in hull)
			{
				if (oldhull == null)
				{
					continue;
				}

				oldhull.material.color = HighlightEnemyColor;
			}
			TimeEndColoring = Time.time + COLORING_TIME;

			if (IsInvoking( "Tmr" ))
			{
				return;
			}
			InvokeRepeating( "Tmr", 0, 0.1f );
		}

		/// <summary>
		/// Runs every 0.1 seconds and restores the kept color once the deadline has passed,
		/// rewriting it on each later tick.
		/// </summary>
		private void Tmr()
		{
			if (TimeEndColoring < Time.time)
			{
				foreach (Renderer oldhull in hull)
				{
					if (oldhull == null)
					{
						continue;
					}

					oldhull.material.color = hullOldColor;
				}
			}
		}

		#region Update Methods

		public void OnSelfPlayerUpdate()
		{
			// Unity's overloaded equality makes a destroyed ship compare equal to null, so this
			// returns early.
			if (this == null) return;

			if (sectors != null)
				sectors.UpdateView();

			App.UI.Battle.SetSpeedMode( SpeedIndex );
		}

		/// <summary>
		/// Thrust = forwardForce × SpeedIndex × SailsRate × speedBuffFactor. With 3.367, level 2,
		/// sails 0.5 and buff 1.2, that is about 4.04. Torque is an acceleration proportional to
		/// the current speed.
		/// </summary>
		public void OnFixedUpdate()
		{
			if (stopped)
				return;
			velocity = body.velocity.magnitude;
			body.AddForce( transform.forward * forwardForce * SpeedIndex * SailsRateSpeed() * speedBuffFactor );
			body.AddTorque( 0f, velocity * steering * steerForce, 0f, ForceMode.Acceleration );
		}

		/// <summary>
		/// Ignores stopped and the speed factor, so it can turn a ship at rest.
		/// </summary>
		public void Tutorial_Rotate( float tutorSteering )
		{
			body.AddTorque( 0f, tutorSteering * steerForce, 0f, ForceMode.Acceleration );
		}

		private float SailsRateSpeed()
		{
			return SailsRate;
		}

		#endregion Update Methods

		#region Progress

		public float CalcMainDamageProgress()
		{
			return CalcDamageProgress( true );
		}

		public float CalcSupportDamageProgress()
		{
			return CalcDamageProgress( false );
		}

		public float CalcMainRangeProgress()
		{
			return CalcRangeProgress( true );
		}

		public float CalcSupportRangeProgress()
		{
			return CalcRangeProgress( false );
		}

		public float CalcMainReloadProgress()
		{
			return CalcReloadProgress( true );
		}

		public float CalcSupportReloadProgress()
		{
			return CalcReloadProgress( false );
		}

		/// <summary>
		/// Places this ship's stat between the GetFirst and GetLast entries of the backend table
		/// for the chosen gun type, with premium flags selecting Ft42 or Ft36 for main guns and
		/// Ft14 or Ft8 for support. Damage 30 in a table from 20 to 40 gives 0.5, and values
		/// outside the table fall below 0 or above 1.
		/// </summary>
		private float CalcDamageProgress( bool main )
		{
			var ship = App.Backend.Ships[ this.Dummy.Id ];
			List<WeaponCharData> damageData;

            if (main)
            {
                damageData = (GunsMainPrem ? ship.Main.Ft42.Damage : ship.Main.Ft36.Damage);
            }
            else
            {
                damageData = (GunsSupPrem ? ship.Support.Ft14.Damage : ship.Support.Ft8.Damage);
            }

            return (float)(((main ? Dummy.Main.Damage : Dummy.Support.Damage) - damageData.GetFirst().Value) / (float)(damageData.GetLast().Value - damageData.GetFirst().Value));
		}

		/// <summary>
		/// Uses the same normalization as CalcDamageProgress, on the Effective field of the range
		/// tables.
		/// </summary>
		private float CalcRangeProgress( bool main )
		{
			var ship = App.Backend.Ships[ this.Dummy.Id ];
			List<RangeCharData> rangeData;
			if (main)
				rangeData = GunsMainPrem ? ship.Main.Ft42.Range : ship.Main.Ft36.Range;
			else
				rangeData = GunsSupPrem ? ship.Support.Ft14.Range : ship.Support.Ft8.Range;

			return ((main ? Dummy.Main.EffectiveRange : Dummy.Support.EffectiveRange) - rangeData.GetFirst().Effective) / (float)(rangeData.GetLast().Effective - rangeData.GetFirst().Effective);
		}

		/// <summary>
		/// Uses the same normalization on the reload tables, so a reload value equal to the first
		/// entry gives 0.
		/// </summary>
		private float CalcReloadProgress( bool main )
		{
			var ship = App.Backend.Ships[ this.Dummy.Id ];
			List<WeaponCharData> reloadData;
			if (main)
				reloadData = GunsMainPrem ? ship.Main.Ft42.Reload : ship.Main.Ft36.Reload;
			else
                reloadData = GunsSupPrem ? ship.Support.Ft14.Reload : ship.Support.Ft8.Reload;

			return (float)(((main ? Dummy.Main.Reload : Dummy.Support.Reload) - reloadData.GetFirst().Value) / (float)(reloadData.GetLast().Value - reloadData.GetFirst().Value));
		}

		#endregion Progress
	}

	/// <summary>
	/// Routes ship sounds to the mixer, the ambient loop to Battle and shots to Sound, and plays
	/// shots round-robin so each new shot uses the next source.
	/// </summary>
	public class ShipAudio : BaseBehaviour
	{
		[SerializeField] private AudioSource ambient;
		[SerializeField] private List<AudioSource> shots;
		[SerializeField] private List<AudioSource> supportShots;

		private int shotIndex;
		private int supportShotIndex;

		private void Start()
		{
			// Takes the first matching mixer group, so the group must exist or indexing throws.
			ambient.outputAudioMixerGroup = App.Mixer.FindMatchingGroups( "Battle" )[0];
			foreach (AudioSource shot in shots)
			{
				shot.outputAudioMixerGroup = App.Mixer.FindMatchingGroups( "Sound" )[0];
			}
			foreach (AudioSource supportShot in supportShots)
			{
				supportShot.outputAudioMixerGroup = App.Mixer.FindMatchingGroups( "Sound" )[0];
			}
		}

		public void PlayAmbient()
		{
			ambient.loop = true;
			ambient.clip = App.ViewData.Audio.RandomShip();
			ambient.Play();
		}

		/// <summary>
		/// Stops only the ambient loop; shot indices carry over to the next use.
		/// </summary>
		public void Deinit()
		{
			ambient.Stop();
			ambient.clip = null;
		}

		/// <summary>
		/// With three sources the order runs 0, 1, 2, 0, and each plays a random shot clip.
		/// </summary>
		public void PlayShot()
		{
			shots[ shotIndex ].PlayOneShot( App.ViewData.Audio.RandomShot() );
			shotIndex++;
			if (shotIndex >= shots.Count)
				shotIndex = 0;
		}

		public void PlaySupportShot()
		{
			supportShots[ supportShotIndex ].PlayOneShot( App.ViewData.Audio.RandomSupportShot() );
			supportShotIndex++;
			if (supportShotIndex >= supportShots.Count)
				supportShotIndex = 0;
		}
	}

}
