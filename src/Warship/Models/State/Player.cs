using System.Collections.Generic;

using Warship.Models.Data;
using Common.Models.Data;
using Common.Models.CommonResources;
using Warship.Runtime.State.Resources;
using Warship.Models.State.Quests;
using Warship.Models.State.Awards;
using Warship.Runtime.IO;
using Warship.Models.State.Resources;
using Warship.Models.State.Market;
using Warship.Models.Messages;
using Warship.Models.State.ShipState;
using Warship.Models.Tops;
using Warship.Models.State.Achievements;

namespace Warship.Models.State
{
	/// <summary>
	/// Player state.
	/// </summary>
	public class Player
	{
		/// <summary>
		/// Only some members are created here. Money, Consumables, Ammo, Buffs, Morale, Randoms,
		/// Chests, Awards, Sales and BattleResults stay null until set.
		/// </summary>
		public Player()
		{
			// Premium starts with a default EndTime, so IsActive is false for a new player until
			// an end time is written.
			Premium = new Premium();
			// Ships are keyed by int and Daily, Quests, Achievements and Tops by string. Code that
			// reads player state by key must use those same keys.
			Ships = new Dictionary<int, StateShip>();
			Daily = new Dictionary<string, QuestState>();
			// Daily and Quests are separate dictionaries of the same state type. A quest key may
			// appear in both without conflict.
			Quests = new Dictionary<string, QuestState>();
			Achievements = new Dictionary<string, AchievementState>();
			Tops = new Dictionary<string, TopStatePlayer>();
			// Messages is created empty, so callers can append at once without a null check.
			Messages = new List<Message>();
			Bonuses = new Bonuses();
			// Statistics builds its own Chests, Modes and Ships, but its Consumables stays null.
			Statistics = new Statistics();
		}

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public string Id { get; set; }
		
		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>The version.</value>
		public int Version { get; set; }
		
		/// <summary>
		/// Gets or sets the region.
		/// </summary>
		/// <value>The region.</value>
		public string Region { get; set; }

		/// <summary>
		/// Gets or sets the current ship.
		/// </summary>
		/// <value>The current ship.</value>
		public int CurrentShip { get; set; }
		
		/// <summary>
		/// Gets or sets the experience.
		/// </summary>
		/// <value>The experience.</value>
		public int Experience { get; set; }

		/// <summary>
		/// Gets or sets the email.
		/// </summary>
		/// <value>The email.</value>
		public string Email { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the money.
		/// </summary>
		/// <value>The money.</value>
		public Money Money { get; set; }

		/// <summary>
		/// Gets or sets the consumables.
		/// </summary>
		/// <value>The consumables.</value>
		public Consumables Consumables { get; set; }

		/// <summary>
		/// Gets or sets the ammo.
		/// </summary>
		/// <value>The ammo.</value>
		public Ammo Ammo { get; set; }

		/// <summary>
		/// Gets or sets the buffs.
		/// </summary>
		/// <value>The buffs.</value>
		public Buffs Buffs { get; set; }

		/// <summary>
		/// Gets or sets the bonuses.
		/// </summary>
		/// <value>The bonuses.</value>
		public Bonuses Bonuses { get; set; }
		
		/// <summary>
		/// Gets or sets the morale.
		/// </summary>
		/// <value>The morale.</value>
		public RecoveryResourceValue Morale { get; set; }

		/// <summary>
		/// Gets or sets the premium.
		/// </summary>
		/// <value>The premium.</value>
		public Premium Premium { get; set; }

		/// <summary>
		/// Gets or sets the randoms.
		/// </summary>
		/// <value>The randoms.</value>
		public Dictionary<string, int> Randoms { get; set; }

		#region Awards

		/// <summary>
		/// Gets or sets the chests.
		/// </summary>
		/// <value>The chests.</value>
		public Chests Chests { get; set; }

		/// <summary>
		/// Gets or sets the awards.
		/// </summary>
		/// <value>The awards.</value>
		public AwardsState Awards { get; set; }

		#endregion

		#region Market

		/// <summary>
		/// Gets or sets the sales.
		/// </summary>
		/// <value>The sales.</value>
		public SalesState Sales { get; set; }

		#endregion

		/// <summary>
		/// Gets or sets the ships.
		/// </summary>
		/// <value>The ships.</value>
		public Dictionary<int, StateShip> Ships { get; set; }

		/// <summary>
		/// Gets or sets the statistics.
		/// </summary>
		/// <value>The statistics.</value>
		public Statistics Statistics { get; set; }

		/// <summary>
		/// Gets or sets the battles.
		/// </summary>
		/// <value>The battles.</value>
		public List<BattleStoreResult> BattleResults { get; set; }

		#region Quests 

		/// <summary>
		/// Gets or sets the daily.
		/// </summary>
		/// <value>The daily.</value>		
		public Dictionary<string, QuestState> Daily { get; set; }

		/// <summary>
		/// Gets or sets the quests.
		/// </summary>
		/// <value>The quests.</value>
		public Dictionary<string, QuestState> Quests { get; set; }

		/// <summary>
		/// Gets or sets the achievements.
		/// </summary>
		/// <value>The achievements.</value>
		public Dictionary<string, AchievementState> Achievements { get; set; }

		#endregion

		/// <summary>
		/// Gets or sets the tops.
		/// </summary>
		/// <value>The tops.</value>
		public Dictionary<string, TopStatePlayer> Tops { get; set; }

		/// <summary>
		/// Gets or sets the messages.
		/// </summary>
		/// <value>The messages.</value>
		public List<Message> Messages { get; set; }


	}
}
