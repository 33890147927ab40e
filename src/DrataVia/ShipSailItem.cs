/*
 * Holds UI and audio data for ship customization: a sail skin's name and icon, random audio clip
 * pickers, and icon tables that map characteristic enums to sprites.
 */
namespace DrataVia
{
	using System;
	using System.Collections.Generic;
	using Common.Models.Data;
	using UnityEngine;


	public class SkinUIData
	{
		/// <summary>
		/// Builds the icon name from the enum's name, so a skin value named X looks for
		/// "Sails_Skin_UI_X"; a missing sprite throws at once instead of leaving Icon null.
		/// </summary>
		public SkinUIData(SailsSkinType type)
		{
			this.Type = type;
			this.Name = this.Type.ToString();
			this.IconName = "Sails_Skin_UI_" + this.Name;

			this.Icon = Bootstrapper.ResourcesManager.Load<Sprite>(this.IconName);
			if (this.Icon == null)
			{
				throw new Exception(string.Format("Sails Skin Icon \"{0}\" Not Found", this.IconName));
			}
		}

		public SailsSkinType Type
		{
			get;
			private set;
		}

		public string Name
		{
			get;
			private set;
		}

		public string IconName
		{
			get;
			private set;
		}

		public Sprite Icon
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Clip lists are filled from Unity serialized fields, and each picker draws one clip from its
	/// own list.
	/// </summary>
	[Serializable]
	public class AudioViewData 
	{
		[SerializeField]
		private List<AudioClip> ships;

		[SerializeField]
		private List<AudioClip> shots;

		[SerializeField]
		private List<AudioClip> supShots;

		public AudioClip RandomShip()
		{
			return this.ships.RandomElement();
		}

		public AudioClip RandomShot()
		{
			return this.shots.RandomElement();
		}

		public AudioClip RandomSupportShot()
		{
			return this.supShots.RandomElement();
		}

		public void Init()
		{
		}
	}

	/// <summary>
	/// Init must run before GetCharSprite, since the lookup array stays null until then.
	/// </summary>
	[Serializable]
	public class ShipCharsIconsForCustomize
	{
		[SerializeField]
		private Sprite Range;

		[SerializeField]
		private Sprite Reload;

		[SerializeField]
		private Sprite Damage;

		[SerializeField]
		private Sprite Health;

		[SerializeField]
		private Sprite Durability;

		[SerializeField]
		private Sprite MaxSpeed;

		[SerializeField]
		private Sprite TurnTime;

		private Sprite[] _ary;

		public void Init()
		{
			this._ary = new Sprite[]
			{
				this.Range,
				this.Reload,
				this.Damage,
				this.Health,
				this.Durability,
				this.MaxSpeed,
				this.TurnTime
			};
		}

		/// <summary>
		/// The enum's integer value indexes the array in the order Init builds it, so Range must be
		/// 0 and TurnTime 6.
		/// </summary>
		public Sprite GetCharSprite(SkinsUIMapper.SailsEffectsMap effect)
		{
			return this._ary[(int)effect];
		}
	}

	[Serializable]
	public class PlayerCharsIconsForCustomize
	{
		[SerializeField]
		private Sprite Exp;

		[SerializeField]
		private Sprite Money;

		private Sprite[] _ary;

		/// <summary>
		/// Exp sits at index 0 and Money at 1, and FlagsEffectsMap values must match those
		/// positions.
		/// </summary>
		public void Init()
		{
			this._ary = new Sprite[2]
			{
				this.Exp,
				this.Money
			};
		}

		public Sprite GetCharSprite(SkinsUIMapper.FlagsEffectsMap effect)
		{
			return this._ary[(int)effect];
		}
	}
}
