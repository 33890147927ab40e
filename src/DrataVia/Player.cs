/*
 * Represents a networked player in battle, whether the local player, a remote player or a bot,
 * created by Photon instantiation. OnPhotonSpawn reads the name and id from the instantiation data
 * and the level and cosmetics from the owner's custom properties, then raises SpawnedPlayer. Init
 * attaches the Ship and runs the self, bot or remote setup. For the local player, SetStarted
 * subscribes to game loop, input and buff events, and Clear or a Photon disconnect removes them
 * again. Each frame the local player turns input into ship speed and steering, forces a turn back
 * at the map border, and drives its weapons.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Warship.Models.Data.Ship;
using Warship.Runtime.Entity;
using UnityEngine;

namespace DrataVia
{
	public class Player : PhotonObj, IPunObservable
	{
		public static event EventHandler DespawnedPlayer;
		public static event EventHandler<EventArgsGeneric<Player>> SpawnedPlayer;

		public string Name { get; private set; }
		public Ship Ship { get; private set; }
		/// <summary>
		/// False when no self player is set; otherwise true only when the holder's self player is
		/// this very instance.
		/// </summary>
		public bool IsSelf { get { return App.PlayersHolder.SelfPlayer != null && App.PlayersHolder.SelfPlayer == this; } }
		public bool NotSelf { get { return !IsSelf; } }
		public PlayerEntity PlayerEntity { get; private set; }
		public ActorEntity ActorEntity { get; private set; }

		/// <summary>
		/// The entity's team read as a byte, or -1 before SetPlayerEntity has run.
		/// </summary>
		public int Team
		{
			get
			{
				if (PlayerEntity != null)
					return (byte)PlayerEntity.Team;
				return -1;
			}
		}

		public Warship.Runtime.Data.Ship.ShipCategory Category
		{
			// Looks up the backend ship by the entity's ship id, so PlayerEntity must already be
			// set.
			get { return App.Backend.Ships[PlayerEntity.Ship.Id].Category; }
		}

		public bool IsBot
		{
			// A player counts as a bot once SetAsBot has added the Bot component.
			get { return _botHandler != null; }
		}

		public bool NotBot
		{
			get { return !IsBot; }
		}

		public int Id { get; private set; }

		/// <summary>
		/// Without an entity or statistics this logs the case and returns 1; Damage below does the
		/// same.
		/// </summary>
		public int Kills
		{
			get
			{
				if (PlayerEntity == null || PlayerEntity.Statistics == null)
				{
					Debug.Log("NULL : " + (PlayerEntity == null));
					return 1;
				}
				return PlayerEntity.Statistics.Kills;
			}
		}

		public int Damage
		{
			get
			{
				if (PlayerEntity == null || PlayerEntity.Statistics == null)
				{
					Debug.Log("NULL : " + (PlayerEntity == null));
					return 1;
				}
				return PlayerEntity.Statistics.Damage;
			}
		}

		public int Level { get { return level; } }
		public bool GunsMainPrem { get { return gunsMainPrem; } }
		public bool GunsSupPrem { get { return gunsSupPrem; } }

		public FlagType ShipFlag { get; private set; }
		public SailsSkinType ShipSails { get; private set; }

		/// <summary>
		/// Stays -1 until ReadProps runs, and Clean sets it back to -1.
		/// </summary>
		private int level = -1;
		private bool gunsMainPrem;
		private bool gunsSupPrem;
		private Bot _botHandler;

		private const string SPEED_CHANGE_FX = "fx/rynda";

		public bool IsEnemy(Player other)
		{
			return App.PlayersHolder.AreEnemies(Id, other.Id);
		}

		public bool IsEnemyToSelf { get { return App.PlayersHolder.AreEnemies(Id, App.PlayersHolder.SelfPlayer.Id); } }

		public void SetState(BotState state)
		{
			if (IsBot)
			{
				_botHandler.SetState(state);
			}
		}

		/// <summary>
		/// Set by SetStarted and reset each time the player is spawned.
		/// </summary>
		private bool started = false;

		private Warship.Runtime.Entity.Plain.CannonballType _ammoType;
		/// <summary>
		/// For the local player this subscribes the same handlers that OnDisconnectFromPhoton and
		/// Clear remove, so any subscription added here needs a matching removal in both. Bots call
		/// this from Init.
		/// </summary>
		public void SetStarted()
		{
			started = true;
			this.Ship.InitSupportWeapon();

			if (IsSelf)
			{
				_audioClipSpeedChange = Resources.Load<AudioClip>(SPEED_CHANGE_FX);
				App.GameLoop.UpdateEvent += OnUpdate;
				App.GameLoop.FixedUpdateEvent += OnFixedUpdate;
				App.BattleInput.SpeedChanged += OnSpeedChanged;
				App.BattleInput.Turn += OnSteer;
				App.EventsManager.Subscribe(EventLogic.RepairSails, OnRepairSailsBuff);
				App.EventsManager.Subscribe(EventLogic.RepairHull, OnRepairHullBuff);
				App.EventsManager.Subscribe(EventLogic.SpeedBuff, OnSpeedBuff);
				App.Net.DisconnectedFromPhoton += OnDisconnectFromPhoton;
			}
		}

		void OnDisconnectFromPhoton(object sender, EventArgs e)
		{
			// Unsubscribes from the disconnect event first, then removes each handler that
			// SetStarted added.
			App.Net.DisconnectedFromPhoton -= OnDisconnectFromPhoton;
			Debug.Log("OnDisconnectFromPhoton");
			App.GameLoop.UpdateEvent -= OnUpdate;
			App.GameLoop.FixedUpdateEvent -= OnFixedUpdate;
			App.EventsManager.UnSubscribe(EventLogic.RepairSails, OnRepairSailsBuff);
			App.EventsManager.UnSubscribe(EventLogic.RepairHull, OnRepairHullBuff);
			App.EventsManager.UnSubscribe(EventLogic.SpeedBuff, OnSpeedBuff);
			App.BattleInput.SpeedChanged -= OnSpeedChanged;
			App.BattleInput.Turn -= OnSteer;
			_audioClipSpeedChange = null;
		}

		private void OnSteer(object sender, EventArgsGeneric<float, float> e)
		{
			// The clamped steer value is kept until OnUpdate applies it once.
			_steer = Mathf.Clamp(e.Object1, -1f, 1f);
			steerHasChanged = true;
		}

		private void OnSpeedChanged(object sender, EventArgsGeneric<float> e)
		{
			// Truncates the input to an integer speed level, which OnUpdate passes to
			// Ship.SetSpeed every frame.
			_speed = (int)e.Object1;
			if (_speed < 3)
			{
				App.AudioManager.PlayFx(_audioClipSpeedChange);
			}
			else if (_speed > 0)
			{
				App.AudioManager.PlayFx(_audioClipSpeedChange);
			}
		}

		private int spawnIndex;
		/// <summary>
		/// Keeps only the index, which SpawnShip uses to pick a point from the team's spawn list.
		/// </summary>
		public void SetSpawn(float posX, float posY, int _spawnIndex)
		{
			spawnIndex = _spawnIndex;
		}

		protected override void OnPhotonSpawn()
		{
			started = false;

			// Element 0 of the instantiation data is the name. An optional non-null element 1 is a
			// bot id, parsed from its text, and it replaces the owner's actor id.
			Name = PhotonView.instantiationData[0] as string;
			if (App.Match == null)
				throw new Exception("Match is Null in Player PhotonObj OnSpawn");

			if (PhotonView.instantiationData.Length > 1 && PhotonView.instantiationData[1] != null)
			{
				int idBot = int.Parse(PhotonView.instantiationData[1].ToString());
				Id = idBot;
				SetAsBot();
			}
			else
				Id = PhotonView.ownerId;

			ReadProps();

			EventHandlerExtensions.SafeRaise(SpawnedPlayer, this, new EventArgsGeneric<Player>(this));
		}

		/// <summary>
		/// Bots get level 0 and default looks, and an ownerless view gets level 1 and default
		/// looks. Otherwise the values come from the owner's custom properties under the keys that
		/// P2PNet.CreatePlayerProps writes, and each key must be present with the matching type for
		/// the casts to succeed.
		/// </summary>
		private void ReadProps()
		{
			if (IsBot)
			{
				level = 0;
				gunsMainPrem = false;
				gunsSupPrem = false;
				ShipFlag = FlagType.Default;
				ShipSails = SailsSkinType.Default;
				return;
			}
			PhotonPlayer owner = PhotonView.owner;
			if (owner == null)
			{
				level = 1;
				gunsMainPrem = false;
				gunsSupPrem = false;
				ShipFlag = FlagType.Default;
				ShipSails = SailsSkinType.Default;
			}
			else
			{
				level = (int)owner.CustomProperties["level"];
				gunsMainPrem = (bool)owner.CustomProperties["main_prem"];
				gunsSupPrem = (bool)owner.CustomProperties["sup_prem"];
				ShipFlag = (FlagType)(int)owner.CustomProperties["ship_flag"];
				ShipSails = (SailsSkinType)(int)owner.CustomProperties["ship_sails"];
			}
		}

		/// <summary>
		/// ActorEntity, which the repair and ammo checks read, is set only for the local non-bot
		/// player, and it is null when the entity is not an ActorEntity.
		/// </summary>
		public void SetPlayerEntity(PlayerEntity entity)
		{
			PlayerEntity = entity;
			if (IsSelf && NotBot)
				ActorEntity = PlayerEntity as ActorEntity;
		}

		public void SetAsBot()
		{
			_botHandler = gameObject.AddComponent<Bot>();
		}

		/// <summary>
		/// Picks the spawn point by team and spawnIndex, then network-instantiates the Ship with
		/// this player's Id as instantiation data. Any failure is rethrown as
		/// IndexOutOfRangeException naming the team, team count and index. For example, team 1 with
		/// index 4 in a four-point list fails this way.
		/// </summary>
		public void SpawnShip()
		{
			try
			{
				int teamId = (byte)PlayerEntity.Team;
				List<SpawnPoint> points = App.MapBattle.TeamSpawnPoints[teamId];
				SpawnPoint spawn = points[spawnIndex];

				Debug.LogFormat("Player {0} Team {1} spawnIndex {2}", Id, teamId, spawnIndex);

				PhotonNetwork.Instantiate("Ship", spawn.transform.position, spawn.transform.rotation, 0, new object[] { Id });
			}
			catch (Exception)
			{
				int teamId = (byte)PlayerEntity.Team;
				int countTs = App.MapBattle.TeamSpawnPoints.Count;
				throw new IndexOutOfRangeException("teamId " + teamId + " count teamSpawn " + countTs + " spawn index " + spawnIndex);
			}
		}

		/// <summary>
		/// Unsubscribes first, then resets identity and references.
		/// </summary>
		protected void OnLeftRoom()
		{
			Clear();
			Clean();
		}

		public void Clear()
		{
			if (IsSelf)
			{
				App.GameLoop.UpdateEvent -= OnUpdate;
				App.GameLoop.FixedUpdateEvent -= OnFixedUpdate;
				App.EventsManager.UnSubscribe(EventLogic.RepairSails, OnRepairSailsBuff);
				App.EventsManager.UnSubscribe(EventLogic.RepairHull, OnRepairHullBuff);
				App.EventsManager.UnSubscribe(EventLogic.SpeedBuff, OnSpeedBuff);
				App.BattleInput.SpeedChanged -= OnSpeedChanged;
				App.BattleInput.Turn -= OnSteer;
				_audioClipSpeedChange = null;
			}
			if (IsBot)
				_botHandler.Deinit();
		}

		/// <summary>
		/// Resets the id and level to -1 and drops the entity and ship references.
		/// </summary>
		private void Clean()
		{
			Id = -1;
			level = -1;
			PlayerEntity = null;
			ActorEntity = null;
			Ship = null;
		}

		/// <summary>
		/// Resets input state, then raises DespawnedPlayer while the Id is still set, then clears.
		/// A bot's navigation agent object is destroyed only if the bot was inited.
		/// </summary>
		protected override void OnPhotonDespawn()
		{
			_steer = 0;
			_speed = 0;

			EventHandlerExtensions.SafeRaise(DespawnedPlayer, this, EventArgs.Empty);

			Clean();

			if (_botHandler != null)
			{
				if (_botHandler.Inited)
					Destroy(_botHandler.NavAgent.gameObject);
				Destroy(_botHandler);
			}

			Clear();
		}

		/// <summary>
		/// Resets input, then sets up the ship by role: self, remote, or bot, which also starts at
		/// once and initialises its Bot with the id and ship. The ammo type starts as the weapon's
		/// ball type.
		/// </summary>
		public void Init(Ship ship)
		{
			_steer = 0;
			_speed = 0;
			this.Ship = ship;
			if (IsSelf)
			{
				Ship.InitAsSelfShip(this);
			}
			else if (IsBot)
			{
				Ship.InitAsBotShip(this);
				SetStarted();
				_botHandler.Init(Id, ship);
			}
			else
			{
				Ship.InitAsOtherShip(this);
			}
			_ammoType = Ship.Weapon.BallType;
		}

		public int _speed = 0;
		private float _steer = 0.0f;
		private bool steerHasChanged = false;
		private AudioClip _audioClipSpeedChange;
		/// <summary>
		/// Runs only for the local player, from GameLoop. Nothing happens without a ship or once it
		/// is dead. Steering and speed also need intact sails, while the weapons update whenever
		/// the ship lives.
		/// </summary>
		private void OnUpdate(object sender, EventArgs e)
		{
			if (Ship == null)
				return;
			if (Ship.NotDead)
			{
				Ship.OnSelfPlayerUpdate();
				{
					if (Ship.NotSailsDead)
					{
						Warship.Runtime.Entity.Plain.Broadside side;
						bool leavingBattlefield = IsLeavingBattlefield(out side);
						// At the border, input is overridden with speed level 3 and a steer of 1
						// for Right, -1 for Left or 0 for MaxSide.
						if (leavingBattlefield)
						{
							int steer = side == Warship.Runtime.Entity.Plain.Broadside.MaxSide ? 0 : side == Warship.Runtime.Entity.Plain.Broadside.Right ? 1 : -1;
							Ship.SetSpeed(3);
							Ship.SetSteer(steer);
						}
						else
						{
							Ship.SetSpeed(_speed);
							// Each Turn event is applied once; afterwards _steer is zeroed and no
							// further SetSteer is sent until another event arrives.
							if (steerHasChanged)
							{
								Ship.SetSteer(_steer);
								steerHasChanged = false;
								_steer = 0;
							}
						}
					}
				}
				// Aims at the ship camera's point and reads Fire as a press in this frame only.
				Ship.Weapon.UpdateWeapon(App.ShipCamera.Point, _ammoType, CnControls.CnInputManager.GetButtonDown("Fire"));
				Ship.SupportWeapon.UpdateWeapon();

				if (Ship.Weapon.WeaponSector)
				{
					App.UI.Battle.UpdateScope(Ship.Weapon.WeaponSector);
				}
			}
		}

		/// <summary>
		/// Each buff handler asks the battle actions to consume the matching item, but only when
		/// its availability check passes.
		/// </summary>
		public void OnRepairSailsBuff(object sender, EventArgsGeneric<object[]> e)
		{
			if (IsSailsRepairAvailable)
			{
				App.Match.Battle.Actions.Consume((byte)Id, Warship.Runtime.Entity.Plain.ConsumeType.Sailcloth);
			}
		}

		public void OnRepairHullBuff(object sender, EventArgsGeneric<object[]> e)
		{
			if (IsHullRepairAvailable)
			{
				App.Match.Battle.Actions.Consume((byte)Id, Warship.Runtime.Entity.Plain.ConsumeType.Plank);
			}
		}

		public void OnSpeedBuff(object sender, EventArgsGeneric<object[]> e)
		{
			if (IsSpeedBuffAvailable)
			{
				App.Match.Battle.Actions.Consume((byte)Id, Warship.Runtime.Entity.Plain.ConsumeType.SpeedBuff);
			}
		}

		public void SetAmmoType(Warship.Runtime.Entity.Plain.CannonballType ammoType)
		{
			_ammoType = ammoType;

			// Bomb falls back to Normal when no bombs are left. This reads ActorEntity, which is
			// set only for the local player.
			if (_ammoType == Warship.Runtime.Entity.Plain.CannonballType.Bomb && ActorEntity.Ammo.Bomb <= 0)
				_ammoType = Warship.Runtime.Entity.Plain.CannonballType.Normal;

			Debug.Log("SET AMMO : " + _ammoType);
		}

		/// <summary>
		/// A repair is offered only while current health is below the ship's maximum and at least
		/// one matching consumable remains.
		/// </summary>
		bool IsSailsRepairAvailable { get { return Ship.SailsHealth < Ship.Dummy.Sail.Durability && ActorEntity.Consumables.Sailcloth > 0; } }
		bool IsHullRepairAvailable { get { return Ship.HullHealth < Ship.Dummy.Hull.Health && ActorEntity.Consumables.Plank > 0; } }
		bool IsSpeedBuffAvailable { get { return ActorEntity.Consumables.SpeedBuff > 0; } }

		void OnFixedUpdate(object sender, EventArgs e)
		{
			if (Ship == null)
				return;
			Ship.OnFixedUpdate();
		}

		/// <summary>
		/// Compares the ship's XZ position with the rectangle MapCenter ± MapHalfSize, checking the
		/// far z edge, then the near z edge, then the x edges, and picks the turn side from the
		/// wrapped yaw. For example, with center (0,0) and half size (100,100), a ship at z 120
		/// with yaw 30 falls in the 0 to 175 band and returns Right. Inside all edges it returns
		/// false with MaxSide.
		/// </summary>
		bool IsLeavingBattlefield(out Warship.Runtime.Entity.Plain.Broadside sideToTurnBack)
		{
			Vector2 temp = Vector3Ex.GetXZ(Ship.transform.position);
			Vector2 maxBorders = Vector3Ex.GetXZ(App.MapBattle.MapCenter) + App.MapBattle.MapHalfSize;
			Vector2 minBorders = Vector3Ex.GetXZ(App.MapBattle.MapCenter) - App.MapBattle.MapHalfSize;
			float rotate = Utils.WrapAngle(Ship.transform.rotation.eulerAngles.y);
			if (temp.y > maxBorders.y)
			{
				if (rotate > 0 && rotate < 175)
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.Right;
					return true;
				}
				else if (rotate < 0 && rotate > -175)
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.Left;
					return true;
				}
				else
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.MaxSide;
					return true;
				}
			}
			else if (temp.y < minBorders.y)
			{
				if (rotate > 5)
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.Left;
					return true;
				}
				else if (rotate < -5)
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.Right;
					return true;
				}
				else
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.MaxSide;
					return true;
				}
			}
			else if (temp.x > maxBorders.x)
			{
				if (rotate > 90 || rotate < -95)
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.Right;
					return true;
				}
				else if (rotate < 90 && rotate > -85)
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.Left;
					return true;
				}
				else
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.MaxSide;
					return true;
				}
			}
			else if (temp.x < minBorders.x)
			{
				if (rotate > -90 && rotate < 85)
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.Right;
					return true;
				}
				else if (rotate < -90 || rotate > 95)
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.Left;
					return true;
				}
				else
				{
					sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.MaxSide;
					return true;
				}
			}
			else
			{
				sideToTurnBack = Warship.Runtime.Entity.Plain.Broadside.MaxSide;
				return false;
			}
		}

		void OnDrawGizmos()
		{
			if (IsBot)
			{
				_botHandler.DrawGizmo();
			}
		}

		#region IPunObservable

		/// <summary>
		/// No state is streamed through this view.
		/// </summary>
		void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
		{
		}

		#endregion
	}
}
