/*
 * Drives a chest-opening popup. Init picks the chest kind, loads its sprites and roulette reward,
 * builds a strip of reward items and an optional preview list, then sets up either a fast open or
 * the buy, open or timer controls for that kind. Spin opens the chest on the backend, fills the
 * result texts and starts Spiner, which scrolls the strip to the won item before the animator
 * plays the reward state. Per-show state (view data, strip items, _init) lasts until OnHide clears
 * it, so Init does nothing again until the popup has been hidden.
 */
using Common.Models.Price;
using Common.Models.Reward;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIChestView : BaseUI
    {
        [SerializeField] private Button _backButton;
        [SerializeField] private Transform _previewContent;
        [SerializeField] private Transform _rewardLine;
        [SerializeField] private Text _header;

        [SerializeField] private Animator _animator;
        [SerializeField] private Image _icon;
        [SerializeField] private Image _openStage1;
        [SerializeField] private Image _openStage2;
        [SerializeField] private Image _openStage3;
        [SerializeField] private Image _rewardImage;

        [SerializeField] private Button _buyButton;
        [SerializeField] private Text _price;
        [SerializeField] private Image _priceIcon;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _getButton;
        [SerializeField] private Button _skipButton;

        [SerializeField] private GameObject _openUnactiveButton;
        [SerializeField] private Text _openUnactiveButtonText;

        [SerializeField] private GameObject _resultResources;
        [SerializeField] private Text _resultResourcesTypeTxt;
        [SerializeField] private Text _resultResourcesValueTxt;
        [SerializeField] private GameObject _resultSpecial;
        [SerializeField] private Text _resultSpecialValueTxt;

        [SerializeField] private Slider _progress;
        [SerializeField] private Text _progressTxt;

        [SerializeField] private GameObject _pointInfo;
        [SerializeField] private Text _pointInfoTxt;

        private Localization _localization;
        private string kind;
        private RouletteReward rouletteData;

        /// <summary>
        /// Keyed by the reward's full type: one entry per distinct type, holding its display data
        /// and the min/max value seen across all roulette variants of that type.
        /// </summary>
        private Dictionary<string, ResourceViewData> _resorceViewData = new Dictionary<string, ResourceViewData>();
        /// <summary>
        /// Maps each reward type to the one strip copy that the spin lands on.
        /// </summary>
        private Dictionary<string, GameObject> _rewardItemList = new Dictionary<string, GameObject>();
        private RectTransform _rtRewardLine;
        private bool _init;
        private RectTransform _additionalItem;
        /// <summary>
        /// Number of reward types spawned into the strip in this show; SpawnRewardItem uses it to
        /// spread copies by sibling index.
        /// </summary>
        private int viewCnt = 0;
        private bool _fastOpen;
        /// <summary>
        /// Spins since the ship item was last moved; compared with _showAdditionalCnt in Spin.
        /// </summary>
        private int _showCnt = 0;
        [SerializeField] private Vector2 _showAdditionalMinMax = Vector2.zero;
        private int _showAdditionalCnt;
        private Coroutine _coroutine;
        private ChestsType _type;

        /// <summary>
        /// Display data for one reward type. _min and _max start at the opposite int extremes, so
        /// the first AddValue sets both.
        /// </summary>
        private class ResourceViewData
        {
            public Sprite icon;
            public string description;
            public string type;
            public string kind;
            public int previewSize;
            public int rewardSize;
            public int value;

            private int _min = int.MaxValue;
            private int _max = int.MinValue;

            /// <summary>
            /// Widens the tracked range: adding 500, then 200, then 800 leaves _min 200 and _max
            /// 800.
            /// </summary>
            public void AddValue(int value)
            {
                _min = _min > value ? value : _min;
                _max = _max < value ? value : _max;
            }

            /// <summary>
            /// Premium values are seconds shown as a time range; ship returns its stored
            /// description; any other kind shows a number range such as "1 K - 5 K", or a single
            /// value when min equals max.
            /// </summary>
            public string GetDescription()
            {
                if (kind == "premium")
                {
                    string min = string.Empty;
                    string max = string.Empty;
                    min = UIAssistent.ConvertSecondsToTimeReduction(_min);
                    max = UIAssistent.ConvertSecondsToTimeReduction(_max);
                    return (_min != _max) ? (min + " - " + max) : max;
                }
                else if (kind == "ship")
                {
                    return description;
                }
                else
                {
                    return (_min != _max) ? ValueToView(_min) + " - " + ValueToView(_max) : ValueToView(_min);
                }
            }

            private string ValueToView(int value)
            {
                // Integer division truncates: 2500 shows as "2 K", 1999999 as "1 M", and 999 stays
                // "999".
                return value >= 1000000 ? value / 1000000 + " M" : value >= 1000 ? value / 1000 + " K" : value.ToString();
            }
        }

        /// <summary>
        /// One-time setup when the popup is spawned: binds the back, get, skip and open buttons and
        /// draws the first count of spins before the ship item is moved.
        /// </summary>
        protected override void OnSpawn()
        {
            _localization = Boot.Localization;
            App.UIManager.Bind(_backButton, UIEnums.UIChestView_BackHide,
               () =>
               {
                   DespawnItems();
                   Hide();
               });
            App.UIManager.Bind(_getButton, UIEnums.UIChestView_Get,
               () =>
               {
                   DespawnItems();
                   Hide();
               });
            App.UIManager.Bind(_skipButton, UIEnums.UIChestView_Skip,
                () =>
                {
                    // Skip jumps the animator to the fast reward state and stops the strip scroll
                    // wherever it is.
                    _animator.SetTrigger("RewardFast");
                    if (_coroutine != null)
                    {
                        StopCoroutine(_coroutine);
                    }
                });
            App.UIManager.Bind(_openButton, UIEnums.UIChestView_OpenButton, OpenChestAction);
            _rtRewardLine = _rewardLine.GetComponent<RectTransform>();
            // Random.Range with floats includes both ends, so the +1 lets the truncated result
            // reach y: for 2..4 it gives 2, 3 or 4, and 5 only on an exact top draw.
            _showAdditionalCnt = (int)UnityEngine.Random.Range(_showAdditionalMinMax.x, _showAdditionalMinMax.y + 1);
        }

        /// <summary>
        /// Clears per-show state so the next Init starts clean: stops the second-tick timer, drops
        /// the buy bindings and view data, and resets _init. Spawned items are not despawned here;
        /// the back, get and failed-buy paths call DespawnItems first.
        /// </summary>
        protected override void OnHide()
        {
            if (_coroutine != null)
            {
                _coroutine = null;
            }
            Boot.OnSecondTick -= UpdateTimer;
            rouletteData = null;
            App.UIManager.UnBind(UIEnums.UIChestView_RewardForCommercial);
            _buyButton.onClick.RemoveAllListeners();
            App.UIManager.UnBind(UIEnums.UIChestView_BuyButton);
            _resorceViewData.Clear();
            // Both must be emptied: _rewardItemList.Add throws on a key already present, and stale
            // _resorceViewData entries would make ViewReward merge into the previous show's
            // ranges.
            _rewardItemList.Clear();
            viewCnt = 0;
            _init = false;
        }

        private void OnEnable()
        {
            // _fastOpen is set in Init before Show, so a fast open's trigger is not followed by a
            // reset.
            if (!_fastOpen)
            {
                _animator.SetTrigger("ResetChest");
            }
        }

        /// <summary>
        /// Shows the remaining ad cooldown as hh:mm:ss (1 h 5 min 9 s becomes "01:05:09"). It stays
        /// subscribed to Boot.OnSecondTick until OnHide removes it.
        /// </summary>
        private void UpdateTimer(int second)
        {
            var time = BackendEx.GetBronzeChestCommercialTimeLeft();
            if (time.TotalSeconds > 0)
            {
                _openUnactiveButtonText.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                               time.Hours, time.Minutes, time.Seconds);
            }
            else
            {
                // The Open button's own OpenChestAction takes the ad reward for bronze.
                _openButton.gameObject.SetActive(true);
                _openUnactiveButton.SetActive(false);
            }
        }

        /// <summary>
        /// Returns every control to its hidden or enabled default, so the open mode set up later
        /// only has to turn on what it needs.
        /// </summary>
        private void FullReset()
        {
            _previewContent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            _rewardLine.gameObject.SetActive(true);

            _buyButton.interactable = true;
            _openButton.interactable = true;

            _buyButton.gameObject.SetActive(false);
            _openButton.gameObject.SetActive(false);
            _getButton.gameObject.SetActive(false);

            _resultSpecial.SetActive(false);
            _resultResources.SetActive(false);

            _progress.gameObject.SetActive(false);

            _pointInfo.SetActive(false);
            _openUnactiveButton.SetActive(false);
        }

        /// <summary>
        /// Fast and normal opens both hide the progress bar and VIP-point line; they differ only in
        /// the animator trigger.
        /// </summary>
        private void InitFastOpen()
        {
            _animator.SetTrigger("OpenChestFast");
            _progress.gameObject.SetActive(false);
            _pointInfo.SetActive(false);
        }

        private void OpenChest()
        {
            _animator.SetTrigger("OpenChest");
            _progress.gameObject.SetActive(false);
            _pointInfo.SetActive(false);
        }

        /// <summary>
        /// Chooses the controls for a normal open by chest kind; remain is the count Init read from
        /// the player's chest data for that kind.
        /// </summary>
        private void InitNormalOpen(ChestsType type, int remain)
        {
            _type = type;
            switch (type)
            {
                case ChestsType.bronze:
                    // Bronze starts with the inactive timer button; Open replaces it when the ad
                    // cooldown is under one second or the player already holds bronze chests.
                    _openUnactiveButton.SetActive(true);
                    IRewardView bronzeBonus = App.Backend.Chests[kind].Bonus as IRewardView;

                    if (bronzeBonus != null && bronzeBonus.GetValue() > 0)
                    {
                        _pointInfo.SetActive(true);
                        string multiPrefix = UIAssistent.GetMultiPrefix(bronzeBonus.GetValue());
                        _pointInfoTxt.text = "<color=#ffc54f>+" + bronzeBonus.GetValue() + "</color> "
                                                        + Boot.Localization.Get("popup_open_chest_vip_points" + multiPrefix);
                    }

                    var time = BackendEx.GetBronzeChestCommercialTimeLeft();
                    // A cooldown below one second counts as ready; otherwise the countdown is
                    // shown and UpdateTimer keeps it current each second.
                    if (time.TotalSeconds < 1)
                    {
                        _openButton.gameObject.SetActive(true);
                        _openUnactiveButton.SetActive(false);
                    }
                    else
                    {
                        _openUnactiveButtonText.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                                       time.Hours, time.Minutes, time.Seconds);
                        Boot.OnSecondTick += UpdateTimer;
                    }

                    // A held chest overrides the cooldown: with remain 2 and a running timer, Open
                    // is shown, though the timer stays subscribed.
                    if (remain > 0)
                    {
                        _openButton.gameObject.SetActive(true);
                        _openUnactiveButton.SetActive(false);
                    }
                    break;

                // For VIP the ChestPrice value is the target count, compared against the player's
                // VIP count to enable Open and fill the progress bar.
                case ChestsType.vip:
                    _progress.gameObject.SetActive(true);
                    var order = App.Backend.Chests["vip"];
                    var maxVip = (order.Price as Warship.Models.Prices.ChestPrice).Value;
                    var currentVip = App.Backend.PlayerData.Player.Chests.Vip;
                    _openUnactiveButtonText.text = _localization.Get("popup_open_chest_open");
                    if (currentVip >= maxVip)
                    {
                        _progressTxt.text = maxVip + "/" + maxVip;
                        _openButton.gameObject.SetActive(true);
                        _openUnactiveButton.SetActive(false);
                    }
                    else
                    {
                        _progressTxt.text = currentVip + "/" + maxVip;
                        _openButton.gameObject.SetActive(false);
                        _openUnactiveButton.SetActive(true);
                    }

                    _progress.maxValue = maxVip;
                    // Non-zero counts under 20 are drawn as 20: 3 of 100 fills the bar to 20 while
                    // the label still reads 3/100.
                    _progress.value = currentVip < 20 && currentVip != 0 ? 20 : currentVip;
                    break;

                default:
                    IRewardView bonus = App.Backend.Chests[kind].Bonus as IRewardView;

                    if (bonus != null && bonus.GetValue() > 0)
                    {
                        _pointInfo.SetActive(true);
                        string multiPrefix = UIAssistent.GetMultiPrefix(bonus.GetValue());
                        _pointInfoTxt.text = "<color=#ffc54f>+" + bonus.GetValue() + "</color> "
                                                        + Boot.Localization.Get("popup_open_chest_vip_points" + multiPrefix);
                    }

                    // Gold, silver and other kinds with none held show the buy button priced from
                    // the "chest_" order; with any held, Open is shown instead.
                    if (remain < 1)
                    {
                        MoneyPrice chestPrice = App.Backend.Orders["chest_" + kind].Price as MoneyPrice;
                        _price.text = chestPrice.Value.ToString();
                        _priceIcon.sprite = App.ViewData.GetNamedIcon(chestPrice.Kind);
                        // The closure captures this price, so BuyChest checks the same price the
                        // label shows.
                        App.UIManager.Bind(_buyButton, UIEnums.UIChestView_BuyButton,
                                       () => { BuyChest(chestPrice); });
                        _buyButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        _openButton.gameObject.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows a chest popup; it returns at once while a previous show is active, until OnHide
        /// clears _init. Steps run in order: reset controls, pick kind and held count, load sprites
        /// and rewards, build the strip, Show, then set up the open mode.
        /// </summary>
        public void Init(ChestsType type, bool fastOpen = false)
        {
            if (_init)
            {
                return;
            }
            _init = true;
            _fastOpen = fastOpen;
            FullReset();

            // skips is the player's stored count of this kind. A type outside these four leaves
            // kind as it was and skips at 0.
            int skips = 0;
            switch (type)
            {
                case ChestsType.bronze:
                    kind = "bronze";
                    skips = App.Backend.PlayerData.Player.Chests.Bronze;

                    break;

                case ChestsType.gold:
                    kind = "gold";
                    skips = App.Backend.PlayerData.Player.Chests.Gold;
                    break;

                case ChestsType.silver:
                    kind = "silver";
                    skips = App.Backend.PlayerData.Player.Chests.Silver;
                    break;

                case ChestsType.vip:
                    kind = "vip";
                    skips = App.Backend.PlayerData.Player.Chests.Vip;
                    break;

                default: break;
            }

            _header.text = _localization.Get("popup_open_chest_" + kind);
            Sprite[] states = null;

            // The sprite array must hold at least four entries: the closed icon and three opening
            // stages.
            states = App.ViewData.GetChestUIStates("chest_" + kind);
            _icon.sprite = states[0];
            _openStage1.sprite = states[1];
            _openStage2.sprite = states[2];
            _openStage3.sprite = states[3];

            rouletteData = App.Backend.Chests[kind].Reward as RouletteReward;

            // Previews are built only for a normal open; the reward strip is built either way.
            ViewReward(rouletteData, !fastOpen);

            Show();

            if (fastOpen)
            {
                // A fast bronze open claims the ad reward here, because the Open button is not
                // used on this path.
                if (type == ChestsType.bronze)
                {
                    App.Backend.RewardForCommercial();
                }
                InitFastOpen();
            }
            else
            {
                InitNormalOpen(type, skips);
            }

            // The strip starts at x 0 each show, the origin from which Spin's target offset is
            // applied.
            _rtRewardLine.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Builds one ResourceViewData per reward type and spawns its strip items, plus a preview
        /// when asked. The first ship found is moved to the front of data.Rewards, which reorders
        /// the backend's own list, so it is spawned first.
        /// </summary>
        private void ViewReward(RouletteReward data, bool preview = false)
        {
            var ship = data.Rewards.Find(x => x.Type == "ship");
            if (ship != null)
            {
                data.Rewards.Remove(ship);
                data.Rewards.Insert(0, ship);
            }



            for (int i = 0; i < data.Rewards.Count; i++)
            {
                WeightReward variaant = data.Rewards[i] as WeightReward;
                IRewardView reward = variaant.Reward as IRewardView;
                string type = reward.GetFullType();
                string kind = reward.GetKind();
                int value = reward.GetValue();
                Sprite icon = reward.GetIcon();
                string description = reward.GetDescription();

                // A repeated type only widens the value range; repeated ship entries add nothing.
                if (_resorceViewData.ContainsKey(type))
                {
                    if (variaant.Reward.Type != "ship")
                    {
                        _resorceViewData[type].AddValue(value);
                    }
                }
                else
                {
                    // A ship the player already owns, keyed by the reward value, is left out of
                    // the view entirely.
                    if (variaant.Reward.Type == "ship")
                    {
                        if (App.Backend.PlayerData.Player.Ships.ContainsKey(value))
                        {
                            continue;
                        }
                    }

                    ResourceViewData rData = new ResourceViewData()
                    {
                        icon = icon,
                        type = variaant.Reward.Type,
                        kind = kind,
                        description = description,
                        previewSize = 200,
                        rewardSize = 300,
                        value = value
                    };

                    _resorceViewData.Add(type, rData);
                    // Ships keep the 200/300 sizes from the initializer; other types are drawn at
                    // 100/150 and record their first value.
                    if (variaant.Reward.Type == "ship")
                    {
                        rData.previewSize = 200;
                        rData.rewardSize = 300;
                    }
                    else
                    {
                        rData.previewSize = 100;
                        rData.rewardSize = 150;
                        rData.AddValue(value);
                    }
                }
            }

            foreach (var item in _resorceViewData)
            {
                SpawnRewardItem(item.Value.icon, item.Key, item.Value.rewardSize);
                if (item.Value.type == "ship")
                {
                    // The ship's landing copy becomes _additionalItem, the item Spin may slide
                    // next to the won item.
                    _additionalItem = _rewardItemList[item.Key].GetComponent<RectTransform>();
                }

                if (!preview) continue;

                SpawnPreviewItem(item.Value.icon, item.Value.GetDescription(), item.Value.previewSize);
            }
        }

        private void TakeRewardForCommercial()
        {
            Common.Models.Results.ITransactionResult result = App.Backend.RewardForCommercial();
        }

        private UIChestContentPrfb SpawnAdditionalItem(Sprite icon, float width)
        {
            var spawn = Boot.Spawn<UIChestContentPrfb>(_rewardLine);
            spawn.Init(icon, width);
            return spawn;
        }

        /// <summary>
        /// Spawns five copies of a reward icon and records the fourth (i == 3) as the landing item.
        /// Index i * viewCnt interleaves types: with the first type placed at 0..4, the second type
        /// (viewCnt 2) goes to 0, 2, 4, 6, 8 and alternates with it.
        /// </summary>
        private void SpawnRewardItem(Sprite icon, string key, float width)
        {
            viewCnt++;
            for (int i = 0; i <= 4; i++)
            {
                var spawn = Boot.Spawn<UIChestContentPrfb>(_rewardLine);
                spawn.Init(icon, width);
                spawn.transform.SetSiblingIndex(i * viewCnt);
                if (i == 3)
                {
                    // Add throws on a duplicate key; ViewReward's one-entry-per-type dictionary
                    // keeps keys unique.
                    _rewardItemList.Add(key, spawn.gameObject);
                }
            }
        }

        private void SpawnPreviewItem(Sprite icon, string description, float width)
        {
            var spawn = Boot.Spawn<UIChestContentPreviewPrfb>(_previewContent);
            spawn.Init(icon, description, width);
        }

        /// <summary>
        /// If the player can afford the price, disables the buy button, buys the "chest_" order and
        /// plays the open animation; otherwise offers the bank for that currency, despawns the
        /// items and closes the popup.
        /// </summary>
        private void BuyChest(MoneyPrice price)
        {
            if (price.Check(App.Backend.PlayerData))
            {
                _buyButton.interactable = false;
                var result = App.Backend.Actions.Market.BuyItem(App.Backend.PlayerData, "orders", "chest_" + kind).Result;
                OpenChest();
            }
            else
            {
                App.UI.DialogWindow.ShowMessageLink(
                    _localization.Get("popup_nomoney_description"),
                     _localization.Get("popup_nomoney_ref"),
                    () => { App.UI.ShowBank(price.Kind); }
                    );
                DespawnItems();
                Hide();
            }
        }

        /// <summary>
        /// Opens the chest on the backend, where info["reward"] indexes the variants list, then
        /// sets the result icon and text, logs analytics, picks the landing x on the strip and
        /// starts Spiner.
        /// </summary>
        private void Spin()
        {
            // Read before the open: a ship just won drops out of the variants once owned.
            var variants = rouletteData.GetVariants(App.Backend.PlayerData);
            var result = App.Backend.Actions.Chests.OpenChest(App.Backend.PlayerData, kind);
            var dict = result.Result;
            var info = result.Info;

            // A null info stops here, before any view change or scroll.
            if (info == null)
            {
                Debug.LogError("Lags. Try open chest again!");
                return;
            }
            if (!info.ContainsKey("reward"))
            {
                Debug.LogError("DOESNT CONTAINS REWARD, SORRY(");
            }

            int confirmedValue = (int)info["reward"];

            Vector2 localPosition = Vector2.zero;
            // Every result key other than chest entries must be a type in _resorceViewData, since
            // it is looked up directly; the same confirmed variant is used for each key.
            foreach (var item in dict)
            {
                if (item.Key.Contains("chest")) { continue; }

                _rewardImage.sprite = _resorceViewData[item.Key].icon;
                IRewardView reward = variants[confirmedValue].Reward as IRewardView;
                AnalyticsData.ChestOpen(kind, string.Format("{0}/{1}", reward.GetFullType(), reward.GetValue()));
                if (reward.GetType() == "money")
                {
                    Common.Models.Reward.MoneyReward moneyReward = (Common.Models.Reward.MoneyReward)reward;
                    // Money rewards go to ChangeMoney as a price with the value negated, so a 500
                    // reward is logged as -500.
                    MoneyPrice moneyPrice = new MoneyPrice()
                    {
                        Kind = moneyReward.Kind,
                        Value = -moneyReward.Value,
                        Type = moneyReward.Type
                    };
                    string targetType = string.Format("open_chest/{0}", kind);
                    string spawnPoint = "open_chest";
                    AnalyticsData.ChangeMoney(targetType, spawnPoint, moneyPrice, name);
                }

                if (_resorceViewData[item.Key].kind == "ship")
                {
                    _resultSpecial.SetActive(true);
                    _resultSpecialValueTxt.text = _resorceViewData[item.Key].description;
                }
                else if (_resorceViewData[item.Key].kind == "premium")
                {
                    int time = reward.GetValue();
                    string view = UIAssistent.ConvertSecondsToTimeReduction(time);
                    _resultSpecial.SetActive(true);
                    _resultSpecialValueTxt.text = view;
                    // The premium value is in seconds; 5400 s is logged as 90 minutes, and integer
                    // division drops any leftover seconds.
                    int min = time / 60;
                    AnalyticsData.PremiumAdd(min);
                }
                else
                {
                    string multiPrefix = string.Empty;
                    if (reward.GetMultiContains())
                    {
                        multiPrefix = UIAssistent.GetMultiPrefix(reward.GetValue());
                    }
                    _resultSpecial.SetActive(true);
                    _resultSpecialValueTxt.text = reward.GetValue().ToString() + " "
                                                        + _localization.Get("popup_open_chest_reward_" + reward.GetDescription() + multiPrefix);
                }

                RectTransform rtRewardItem = _rewardItemList[item.Key].GetComponent<RectTransform>();
                // maxX keeps the random stop 10 units inside the item's half-width: a 300-wide
                // item gives a jitter of up to ±140.
                float maxX = rtRewardItem.sizeDelta.x / 2f - 10f;

                localPosition = rtRewardItem.anchoredPosition;
                _showCnt++;
                Transform next = rtRewardItem.transform.parent.GetChild(rtRewardItem.GetSiblingIndex() - 1);

                // Every _showAdditionalCnt-th spin, if a ship item exists and the win is not a
                // ship, the ship copy moves beside the landing item and a new count is drawn.
                // Placed before (random 0), it pushes the landing item right by the ship's width
                // plus 20 spacing, so the target x shifts to match; placed after, the target is
                // unchanged.
                if (_showCnt == _showAdditionalCnt && _additionalItem != null)
                {
                    _showCnt = 0;
                    if (_resorceViewData[item.Key].kind != "ship")
                    {
                        _showAdditionalCnt = (int)UnityEngine.Random.Range(_showAdditionalMinMax.x, _showAdditionalMinMax.y + 1);
                        int random = UnityEngine.Random.Range(0, 2);
                        if (random == 0)
                        {
                            _additionalItem.SetSiblingIndex(rtRewardItem.GetSiblingIndex());
                            localPosition.x += _additionalItem.sizeDelta.x + 20f;
                        }
                        else
                        {
                            _additionalItem.SetSiblingIndex(rtRewardItem.GetSiblingIndex() + 1);
                        }
                    }
                }

                localPosition.x += UnityEngine.Random.Range(-maxX, maxX);
            }

            // Spiner gets the negated x, moving the strip left by the landing item's offset.
            _coroutine = StartCoroutine(Spiner(-localPosition.x));
        }

        /// <summary>
        /// Returns strip and preview items to the spawner. GetComponentsInChildren skips inactive
        /// objects by default, so only active items are found.
        /// </summary>
        public void DespawnItems()
        {
            var items = _rewardLine.GetComponentsInChildren<UIChestContentPrfb>();
            foreach (var item in items)
            {
                item.Despawn();
            }

            var previews = _previewContent.GetComponentsInChildren<UIChestContentPreviewPrfb>();
            foreach (var item in previews)
            {
                item.Despawn();
            }
        }

        /// <summary>
        /// Bronze opens claim the ad reward first; disabling Open stops a second press from
        /// claiming again during the animation.
        /// </summary>
        public void OpenChestAction()
        {
            if (_type == ChestsType.bronze)
            {
                App.Backend.RewardForCommercial();
            }
            _openButton.interactable = false;
            OpenChest();
        }

        /// <summary>
        /// Eases the strip toward xPos, keeping its y, covering 1.5 × deltaTime of the remaining
        /// gap each frame (about 2.5% at 60 fps). It slows near the target, stops within 1 unit,
        /// then plays the reward animation.
        /// </summary>
        private IEnumerator Spiner(float xPos)
        {
            WaitForEndOfFrame frame = new WaitForEndOfFrame();
            var bais = new Vector2(xPos, _rtRewardLine.anchoredPosition.y);

            while (Vector2.Distance(_rtRewardLine.anchoredPosition, bais) > 1f)
            {
                _rtRewardLine.anchoredPosition = Vector2.Lerp(_rtRewardLine.anchoredPosition, bais, 1.5f * Time.deltaTime);
                yield return frame;
            }
            _animator.SetTrigger("Reward");
            _animator.SetBool("AnimBG", true);
            yield return frame;
        }
    }
}
