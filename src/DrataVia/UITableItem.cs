/*
 * Renders one score-table row for a ship: marker for the local player, rank, name, death marker,
 * ship icon and name, kills and damage. Init binds the row to a ship, fills every field and colors
 * it by side. After that, any Match.StatsChanged refreshes the kills and damage from the bound
 * ship. Deinit unbinds the row and hides its content. Clear only empties the texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UITableItem : BaseUI
    {
        [SerializeField]
        private GameObject player;
        [SerializeField]
        private Image imageSelf;
        [SerializeField]
        private Text textRank;
        [SerializeField]
        private Image imageRank;
        [SerializeField]
        private Text textName;
        [SerializeField]
        private Image imageDead;
        [SerializeField]
        private Image imageShip;
        [SerializeField]
        private Text textShip;
        [SerializeField]
        private Text textKills;
        [SerializeField]
        private Text textDamage;

        public Ship Ship { get; private set; }

        /// <summary>
        /// A rebuild removes this row's StatsChanged handler before adding it again, so one stays.
        /// </summary>
        public void Init(Ship ship)
        {
            Ship = ship;

            player.SetActive(true);
            imageSelf.gameObject.SetActive(Ship.IsMine);
            // The label shows rank + 1, so a rank of 0 reads "1", while the icon lookup uses the
            // raw rank.
            int rank = ShipRank(ship);
            textRank.text = (rank + 1).ToString();
            imageRank.sprite = App.ViewData.RankIcon(rank);
            textName.text = Ship.Name;
            imageDead.gameObject.SetActive(Ship.Dead);
            imageShip.sprite = App.ViewData.ShipType(Ship.Category).right;
            textShip.text = Ship.Dummy.Name;
            textKills.text = Ship.Kills.ToString();
            textDamage.text = Ship.Damage.ToString();
            App.Match.StatsChanged -= OnStatsChanged;
            App.Match.StatsChanged += OnStatsChanged;

            var color = Ship.IsEnemyToSelf ? App.ViewData.enemyColor : App.ViewData.teamColor;
            textName.color = color;
            imageDead.color = color;
            imageShip.color = color;
        }

        /// <summary>
        /// The arguments are ignored and the numbers are reread from the bound ship. After Deinit
        /// sets Ship to null, the handler stays attached but does nothing.
        /// </summary>
        void OnStatsChanged(Ship s, int dmg, int kills)
        {
            if (Ship != null && Ship.Player != null)
            {
                textKills.text = Ship.Kills.ToString();
                textDamage.text = Ship.Damage.ToString();
            }
        }

        /// <summary>
        /// Only the texts are emptied; images, colors and visibility stay as they were.
        /// </summary>
        public void Clear()
        {
            textRank.text = string.Empty;
            textName.text = string.Empty;
            textShip.text = string.Empty;
            textKills.text = string.Empty;
            textDamage.text = string.Empty;
        }

        int ShipRank(Ship ship)
        {
            if (ship.Player.IsBot)
            {
                // The int overload of Random.Range excludes its upper bound, so the + 1 makes
                // MaxBotPlayerFakeRank reachable. A bot's rank is rolled again on every Init, so
                // it can change between rebuilds.
                return Random.Range(BotConfig.MinBotPlayerFakeRank, BotConfig.MaxBotPlayerFakeRank + 1);
            }
            else
            {
                return ship.PlayerLevel;
            }
        }

        public void Deinit()
        {
            Ship = null;

            // The row object itself stays active; only the player content and the local-player
            // marker are hidden.
            player.SetActive(false);
            imageSelf.gameObject.SetActive(false);
        }
    }
}
