using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
	/// <summary>
	/// The art the game asks for by name or kind, and the spawning of ship, gun and ball views.
	/// Sprites and textures come from Bootstrapper.ResourcesManager:
	/// "Icon_&lt;name&gt;", "&lt;chest&gt;_0".."_3", "&lt;template&gt;_Icon_HD", "&lt;template&gt;_Icon_Item",
	/// "Ship_Type_&lt;category&gt;_Left/_Right", "Rank_&lt;level&gt;", "Nation_Flag_&lt;country&gt;"; views
	/// are pooled prefabs: a gun by its skin name, a ball view "Ball_View_&lt;type&gt;", a ship by
	/// ShipViewData.
	/// </summary>
	public class ViewData : BaseObj
	{
		public Color teamColor = Color.green;
		public Color enemyColor = Color.red;

		/// <summary>
		/// Own shipyard flag per nation id, one slot per OriginCountry (NoCountry and seven
		/// nations); an empty slot shows the nation's flag from the flags atlas.
		/// </summary>
		public Texture[] NationFlagsShipyardPanelCustom = new Texture[8];

		/// <summary>
		/// All flags in FlagType order, flagsColumns to a row from the top left.
		/// </summary>
		[SerializeField] private Texture2D flags;
		[SerializeField] private int flagsColumns = 8;

		[SerializeField] private AudioViewData audioData;
		[SerializeField] private ShipCharsIconsForCustomize shipCharIconsCustomize;
		[SerializeField] private PlayerCharsIconsForCustomize playerCharIconsCustomize;
		[SerializeField] private List<string> templatesLackingSkins;

		private readonly Dictionary<string, ShipViewData> ships = new Dictionary<string, ShipViewData>();

		public AudioViewData Audio => audioData;
		public EffectsViewData Effects { get; } = new EffectsViewData();
		public ShipCharsIconsForCustomize ShipCharIconsCustomize => shipCharIconsCustomize;
		public PlayerCharsIconsForCustomize PlayerCharIconsCustomize => playerCharIconsCustomize;

		protected override void OnSpawn()
		{
			audioData.Init();
			shipCharIconsCustomize.Init();
			playerCharIconsCustomize.Init();
		}

		/// <summary>
		/// Fills the battle pool of a ship taking part, before any of its views is spawned.
		/// </summary>
		public void LoadBattle(int shipId)
		{
			Boot.PreSpawn<ShipView>(App.Backend.Ships[shipId].Template);
		}

		public ShipView SpawnBattleShip(string template, Transform parent)
		{
			return GetShip(template).SpawnBattle(parent);
		}

		public ShipMenuView SpawnMenuShip(int shipId, Transform parent)
		{
			return GetShip(App.Backend.Ships[shipId].Template).SpawnMenu(parent);
		}

		public BallView SpawnBall(CannonballType type, Transform parent)
		{
			return Spawn<BallView>("Ball_View_" + type, parent).Init();
		}

		public GunView SpawnGun(string skinName, Transform parent)
		{
			return Spawn<GunView>(skinName, parent);
		}

		public void UnloadSkins()
		{
			foreach (var ship in ships.Values)
				ship.UnloadSkins();
		}

		private ShipViewData GetShip(string template)
		{
			ShipViewData ship;
			if (!ships.TryGetValue(template, out ship))
			{
				ship = new ShipViewData(template, templatesLackingSkins.Contains(template));
				ships.Add(template, ship);
			}
			return ship;
		}

		public void FillMaterialFlag(Material material, FlagType flag)
		{
			var rect = FlagRect(flag);
			material.SetTexture(Constants.Shader_MainTex, flags);
			material.SetTextureScale(Constants.Shader_MainTex, new Vector2(rect.width, rect.height));
			material.SetTextureOffset(Constants.Shader_MainTex, new Vector2(rect.x, rect.y));
		}

		public void FillRawImageFlag(RawImage image, FlagType flag)
		{
			image.texture = flags;
			image.uvRect = FlagRect(flag);
		}

		/// <summary>
		/// With 8 columns and 54 flags there are 7 rows; flag 9 is column 1 of row 1, so its rect
		/// starts at (0.125, 5/7) and is 1/8 by 1/7.
		/// </summary>
		private Rect FlagRect(FlagType flag)
		{
			var rows = ((int)FlagType.MaxFlag + flagsColumns - 1) / flagsColumns;
			var column = (int)flag % flagsColumns;
			var row = (int)flag / flagsColumns;
			return new Rect((float)column / flagsColumns, (float)(rows - 1 - row) / rows, 1f / flagsColumns, 1f / rows);
		}

		public Sprite GetNamedIcon(string name)
		{
			return Load<Sprite>("Icon_" + name);
		}

		/// <summary>
		/// The chest's icon, then its three opening stages.
		/// </summary>
		public Sprite[] GetChestUIStates(string chest)
		{
			var states = new Sprite[4];
			for (var i = 0; i < states.Length; i++)
				states[i] = Load<Sprite>(chest + "_" + i);
			return states;
		}

		public Sprite ShipIconHD(int shipId)
		{
			return ShipIconHD(App.Backend.Ships[shipId].Template);
		}

		public Sprite ShipIconHD(string template)
		{
			return Load<Sprite>(template + "_Icon_HD");
		}

		public Sprite ShipIconItem(int shipId)
		{
			return Load<Sprite>(App.Backend.Ships[shipId].Template + "_Icon_Item");
		}

		public ShipTypeSprites ShipType(ShipCategory category)
		{
			return new ShipTypeSprites
			{
				left = Load<Sprite>("Ship_Type_" + category + "_Left"),
				right = Load<Sprite>("Ship_Type_" + category + "_Right")
			};
		}

		public Sprite RankIcon(int level)
		{
			return Load<Sprite>("Rank_" + level);
		}

		public string RankToString(int rank)
		{
			return Utils.GetRankText(rank);
		}

		public Sprite GetNationFlag(ShipNationsData.OriginCountry country)
		{
			return Load<Sprite>("Nation_Flag_" + country);
		}

		public Color TeamEnemyColor(bool isEnemy)
		{
			return isEnemy ? enemyColor : teamColor;
		}

		public SkinUIData GetSkin(SailsSkinType skin)
		{
			return new SkinUIData(skin);
		}

		private static T Load<T>(string name) where T : Object
		{
			return Bootstrapper.ResourcesManager.Load<T>(name);
		}

		/// <summary>
		/// Takes an instance of the named prefab from its pool, making the pool on first use.
		/// </summary>
		internal static T Spawn<T>(string name, Transform parent) where T : Component
		{
			Boot.PreSpawn<T>(name);
			return Boot.Spawn<T>(name, parent);
		}
	}

	/// <summary>
	/// A ship category's badge, drawn facing left or right.
	/// </summary>
	public class ShipTypeSprites
	{
		public Sprite left;
		public Sprite right;
	}

	/// <summary>
	/// Battle effects, each a pooled prefab named by its kind: "Effect_Shoot[_Big]",
	/// "Effect_Hit_Hulls[_Bomb]", "Effect_Hit_Sails[_Bomb]", "Effect_Splash[_Big]",
	/// "Effect_Hit_Ground", "Effect_Ship_Death_&lt;category&gt;" and "Effect_Hulls_Fire". The ship death
	/// and the fires are put out by their holders.
	/// </summary>
	public class EffectsViewData
	{
		private const float OneShotTime = 3f;

		public void SpawnShoot(Vector3 position, Vector3 direction, bool big)
		{
			SpawnOneShot(big ? "Effect_Shoot_Big" : "Effect_Shoot", position, direction);
		}

		public void SpawnHitHulls(Vector3 position, Vector3 direction, bool bomb)
		{
			SpawnOneShot(bomb ? "Effect_Hit_Hulls_Bomb" : "Effect_Hit_Hulls", position, direction);
		}

		public void SpawnHitSails(Vector3 position, Vector3 direction, bool bomb)
		{
			SpawnOneShot(bomb ? "Effect_Hit_Sails_Bomb" : "Effect_Hit_Sails", position, direction);
		}

		public void SpawnSplash(Vector3 position, bool big)
		{
			SpawnOneShot(big ? "Effect_Splash_Big" : "Effect_Splash", position, Vector3.forward);
		}

		public void SpawnHitGround(Vector3 position)
		{
			SpawnOneShot("Effect_Hit_Ground", position, Vector3.forward);
		}

		public BaseEffect SpawnShipDeath(Vector3 position, Vector3 forward, ShipCategory category)
		{
			return Spawn("Effect_Ship_Death_" + category, position, forward);
		}

		/// <summary>
		/// The fire sits on its fire place and burns until ShipView puts it out.
		/// </summary>
		public ShipFireEffect SpawnHullsFire(Transform place)
		{
			return ViewData.Spawn<ShipFireEffect>("Effect_Hulls_Fire", place);
		}

		/// <summary>
		/// A hit, splash or shot plays out and goes back to its pool after OneShotTime seconds.
		/// </summary>
		private static void SpawnOneShot(string name, Vector3 position, Vector3 direction)
		{
			var effect = Spawn(name, position, direction);
			Boot.WaitTime(OneShotTime, () => effect.Deinit());
		}

		private static BaseEffect Spawn(string name, Vector3 position, Vector3 direction)
		{
			var effect = ViewData.Spawn<BaseEffect>(name, null);
			effect.transform.SetPositionAndRotation(position, Quaternion.LookRotation(direction));
			return effect;
		}
	}
}
