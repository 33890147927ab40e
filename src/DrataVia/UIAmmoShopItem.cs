/*
 * Shows one ammo offer in a shop: its price, an offer name built from the reward amount and a
 * localized label, and the player's remaining bomb count. Init runs once from Start, after the
 * base class sets up the product, price and localization, and subscribes to localization changes;
 * OnDestroy unsubscribes only if Init ran. OnEnable and Buy refresh the remaining count.
 */
using Warship.Models.Prices;
using Warship.Models.Rewards;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models;
using Common.Models.Price;
using Common.Models.Reward;

namespace DrataVia
{
    public class UIAmmoShopItem : UIInternalBuyObject
    {
        [SerializeField] private Text _priceTxt;
        [SerializeField] private Text _offerNameTxt;
        [SerializeField] private Text _remainsTxt;

        AmmoReward _reward;
        bool _init;
        int _remain;
        int _amount;
        int _duration;
        string _count;
        string _remianTxtLoc;

        [SerializeField, Header("Localization")]
        private string _nameLocCode;
        [SerializeField] private string _remainLocCode;

        private void Start()
        {
            Init();
        }

        private void OnEnable()
        {
            // Unity calls OnEnable before Start, so the first enable is skipped until Init has
            // filled the remains format string.
            if (!_init)
            {
                return;
            }
            UpdateRemains();
        }

        private void OnDestroy()
        {
            if (_init)
            {
                _localization.OnChanged -= UpdateLocalization;
            }
        }

        protected override void Init()
        {
            base.Init();
            _reward = _product.Reward as AmmoReward;
            _priceTxt.text = _price.Value.ToString();
            // A reward of 1 gets no number, so the name becomes a space plus the localized text; a
            // reward of 5 reads "5 " plus the text.
            _count = _reward.Value > 1 ? _reward.Value.ToString() : string.Empty;
            _localization.OnChanged += UpdateLocalization;

            // UpdateLocalization must run first because it fills _remianTxtLoc, the format string
            // UpdateRemains uses.
            UpdateLocalization();
            UpdateRemains();

            _init = true;
        }

        protected override void Buy()
        {
            base.Buy();
            UpdateRemains();
        }

        private void UpdateRemains()
        {
            _remain = App.Backend.PlayerData.Player.Ammo.Bomb;
            _remainsTxt.text = string.Format(_remianTxtLoc, _remain);
        }

        private void UpdateLocalization()
        {
            _offerNameTxt.text = _count + " " + _localization.Get(_nameLocCode);
            _remianTxtLoc = _localization.Get(_remainLocCode);
            _remainsTxt.text = string.Format(_remianTxtLoc, _remain);
        }
    }

}
