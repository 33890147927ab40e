/*
 * Keeps the shipyard header's player name, currency counts and player panel in sync with player
 * data. OnSpawn takes the UIPlayerHeader from the same GameObject, replacing any value set in the
 * inspector. It fills the header once, then again on each player-data update, whatever the path.
 * The ruby count is shown from Money.Point.
 */
using UnityEngine;
using UnityEngine.UI;
using Warship.Models.State;

namespace DrataVia
{
    public class UIShipYardHeader : BaseUI
    {

        public UIPlayerHeader playerInfoUpDate;

        [Header("Text fields")]
        public Text shipYardName;
        public Text playerRank;
        public Text playerName;
        public Text rubyCount;
        public Text silverCount;
        public Text goldCount;

        [Header("Buttons")]
        public Tapper goToBank;
        public Tapper showProfile;

        [Header("PlayerInfo")]
        public UIPlayerHeader PlayerInfo;

        private void UpDateInfoHeader()
        {
            var player = App.Backend.PlayerData.Player;
            playerName.text = player.Name;
            rubyCount.text = player.Money.Point.ToString();
            silverCount.text = player.Money.Silver.ToString();
            goldCount.text = player.Money.Gold.ToString();

            playerInfoUpDate.InitPlayerPanel();

        }

        protected override void OnSpawn()
        {
            App.UIManager.Bind(showProfile, UIEnums.UIShipYardHeader_showProfile, App.UI.ShowProfile);
            playerInfoUpDate = this.gameObject.GetComponent<UIPlayerHeader>();
            // InitPlayerPanel runs here and runs again inside UpDateInfoHeader a few lines later.
            playerInfoUpDate.InitPlayerPanel();
            App.Backend.PlayerData.OnUpdate += OnPlayerDataUpdate;
            UpDateInfoHeader();

            App.UIManager.Bind(goToBank, UIEnums.UIShipYardHeader_OnClick, () => { App.UI.ShowBank("silver"); });
        }

        protected override void OnDespawn()
        {
            App.Backend.PlayerData.OnUpdate -= OnPlayerDataUpdate;
        }

        void OnPlayerDataUpdate(string path)
        {
            UpDateInfoHeader();
        }
    }
}
