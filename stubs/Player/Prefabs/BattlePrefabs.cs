// Stand-in for the Unity player: the battle's prefabs, with no more in them than the game's code reads of them.
using System.Collections.Generic;
using Common.Client.Data;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models.Data.Ship;
using Warship.Runtime.Entity.Plain;

namespace UnityPlayer
{
	/// <summary>The prefabs of the battle (its panels are made at the start too) whose content the code reads; the rest stay blanks.</summary>
	static class BattlePrefabs
	{
		public static void Register(CommonData handbook)
		{
			// UISettingsBattle.OnSpawn: the control choice (_btnControl[0..2]).
			MenuPrefabs.ControlChoice(Assets.Prefab<UISettingsBattle>());

			// UIMatch.OnSpawn: the team strips' slots (UIMatchShip children of myTeam and enemyTeam), one per ship of a team: four,
			// as the largest battle mode has 8 players.
			var match = Assets.Prefab<UIMatch>();
			foreach (var team in new[] { "myTeam", "enemyTeam" })
				for (int i = 0; i < 4; i++)
					Assets.Child<UIMatchShip>(Assets.Get<Transform>(match, team), "ship" + i);

			// UITable.OnSpawn: the rows of each side (UITableItem children of boxTeam and boxEnemy), MaxPlayers / 2 a side: four.
			var table = Assets.Prefab<UITable>();
			foreach (var box in new[] { "boxTeam", "boxEnemy" })
				for (int i = 0; i < 4; i++)
					Assets.Child<UITableItem>(Assets.Get<Transform>(table, box), "row" + i);

			// UIBattle: a control per TypeControl (_controls[CurrentInput] is the one shown), and the ammo panel's slots: the
			// ammo each stands for (Type, passed to OnTypeChaned), their button and images (UIAmmoTypeSlot.Init, SetParamsPreShow).
			var battle = Assets.Prefab<UIBattle>();
			var controls = new List<Transform>();
			foreach (var control in System.Enum.GetNames(typeof(TypeControl)))
				controls.Add(Assets.Child<Image>(battle, control).transform);
			Assets.Set(battle, "_controls", controls.ToArray());
			var ammo = Assets.Get<UIAmmoTypePanel>(battle, "_ammoPanel");
			foreach (var type in new[] { CannonballType.Bomb, CannonballType.Chain, CannonballType.Normal })
			{
				var slot = Assets.Get<UIAmmoTypeSlot>(ammo, "_" + type.ToString().ToLower() + "Slot");
				slot.Type = type;
				Assets.Set(slot, "_button", Assets.Child<Button>(slot, "button"));
				Assets.Set(slot, "_outlineImage", Assets.Child<Image>(slot, "outline"));
				Assets.Set(slot, "_ammoImage", Assets.Child<Image>(slot, "ammo"));
			}

			// UIReward.OnShow: the reward slots under itemsBox (items[0..4]: experience, silver, gold, points, silver chests).
			var reward = Assets.Prefab<UIReward>();
			for (int i = 0; i < 5; i++)
				Assets.Child<UIRewardItem>(Assets.Get<Transform>(reward, "itemsBox"), "item" + i);

			// UIMiniShip.Init: a marker sprite per ship category (shipTypes[(int)category]).
			Assets.Set(Assets.Prefab<UIMiniShip>(), "shipTypes", new List<Sprite>(Assets.Sprites(System.Enum.GetNames(typeof(Warship.Runtime.Data.Ship.ShipCategory)).Length)));

			// ViewData's audio: a clip for the ships' ambient sound and for the main guns' shots (RandomShip, RandomShot).
			var sounds = Assets.Get<AudioViewData>(Assets.Prefab<ViewData>(), "audioData");
			Assets.Set(sounds, "ships", new List<AudioClip> { new AudioClip { name = "ship" } });
			Assets.Set(sounds, "shots", new List<AudioClip> { new AudioClip { name = "shot" } });

			// "Ship" (PhotonNetwork.Instantiate): Ship.OnPhotonSpawn takes its ShipSupportWeapon and ShipCollider (a ball hitting
			// the ship's capsule finds it there); ShipAudio.PlayShot plays on shots[i].
			var ship = Assets.Prefab<Ship>("Ship");
			Assets.Add<ShipSupportWeapon>(ship);
			Assets.Add<ShipCollider>(ship);
			var audio = Assets.Get<ShipAudio>(ship, "shipAudio");
			Assets.Set(audio, "shots", new List<AudioSource> { Assets.Add<AudioSource>(audio) });

			// Ball: its trigger and body are on the ball itself, so the engine reports OnTriggerEnter to it.
			var ball = Assets.Prefab<Ball>();
			foreach (var part in new[] { "body", "sphere" })
				Object.Destroy(Assets.Get<Component>(ball, part).gameObject);
			Assets.Set(ball, "body", Assets.Add<Rigidbody>(ball));
			Assets.Set(ball, "sphere", Assets.Add<SphereCollider>(ball));

			// Each ship's battle view (named after its template): Ship.CommonInit reads the capsule's shape (a disabled
			// CapsuleCollider), InitColoring the "hull" renderer of each LOD; ShipWeaponMain.Init spawns a heavy gun on each
			// anchor under guns, named as GunInfoTools parses them, as many per sector as the handbook's cannonCount.
			foreach (var data in handbook.Read<List<WarshipData>>("ships"))
			{
				var view = Assets.Prefab<ShipView>(data.Template);
				var capsule = Part<CapsuleCollider>(view.transform, "capsule");
				capsule.enabled = false;
				capsule.center = new Vector3(0, 2, 0);
				capsule.radius = 4;
				capsule.height = 8;
				Part<MeshRenderer>(Part<Transform>(view.lods, "lod0"), "hull");
				int index = 0;
				var sectors = data.FiringSectors;
				foreach (var (sector, fire) in new[] { ("front", sectors.Front), ("right", sectors.Right), ("back", sectors.Back), ("left", sectors.Left) })
				{
					int count = fire.CannonCount;
					for (int i = 0; i < count; i++)
						Part<Transform>(view.guns, "x_" + ++index + "_x_24_" + sector + "_heavy").localPosition = GunAt(sector, i - (count - 1) / 2f);
				}
			}
		}

		/// <summary>Guns on deck, 2 up: bow and stern chasers at the ends, a broadside's guns a metre apart along its side.</summary>
		static Vector3 GunAt(string sector, float along)
		{
			switch (sector)
			{
				case "front": return new Vector3(0, 2, 12);
				case "back": return new Vector3(0, 2, -12);
				default: return new Vector3(sector == "right" ? 3 : -3, 2, along);
			}
		}

		static T Part<T>(Transform parent, string name) where T : Component
		{
			var part = Engine.CreatePrefab(name, typeof(T)).GetComponent<T>();
			part.transform.SetParent(parent, false);
			return part;
		}
	}
}
