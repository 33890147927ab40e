/*
 * Drives the ship customization screen, where the player browses sail skins and flags for the
 * current ship, previews them on the map ship, and buys or installs them. Init builds a fixed pool
 * of item views and binds the buy/use button. OnShow rebuilds both data lists from backend skin
 * data each time the screen opens and starts on the sails tab. Item clicks come back through
 * OnSailsClicked or OnFlagClicked, which record the chosen entry and set the button state, and
 * SetBuyButtonOnClick then buys or installs it. A preview that was not installed is reverted to
 * CurrentShip's sail or flag when the tab changes or the screen hides.
 */
using System.Collections.Generic;
using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Results;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Warship.Models;
using Warship.Models.Data;
using Warship.Models.Data.Effects;
using Warship.Models.Data.Skins;
using Warship.Models.Dummy;
using Warship.Models.Prices;
using Warship.Models.Rewards;

public class UICustomization : BaseUI
{
    [SerializeField]
    private GameObject _uiItemPrefab;

    [SerializeField]
    private Transform _uiItemsAnchor;

    /// <summary>
    /// Number of item views Init instantiates; they are the only views given to the list container,
    /// which receives the full data lists later through Reset.
    /// </summary>
    [SerializeField]
    private int _itemsMaxOnscreenCount = 15;

    [SerializeField]
    private RectTransform _selectorFrame;

    [SerializeField]
    private GameObject _buttonAnchor;

    [SerializeField]
    private GameObject _noButtonAnchor;

    [SerializeField]
    private Toggle _showSailsButton;

    [SerializeField]
    private Toggle _showFlagsButton;

    [SerializeField]
    private FixedSizeListHorizontal _listContainer;

    [SerializeField]
    private Tapper _setBuyCustomizationButton;

    [SerializeField]
    private Text _notBuyButtonText;

    [SerializeField]
    private Text _buyButtonText;

    [SerializeField]
    private Text _priceText;

    [SerializeField]
    private Image _currencyImg;

    [SerializeField]
    private Text _sailsButtonText;

    [SerializeField]
    private Text _flagsButtonText;

    public ShipDummy CurrentShip { get; private set; }

    public CustomizationType CustomizationType { get; private set; }

    /// <summary>
    /// Per-tab entries, rebuilt and sorted on every OnShow. Each entry's BdIndex keeps its position
    /// in the backend arrays, not its sorted position.
    /// </summary>
    private List<IUICustomizationElementContent> _sailsItemsData;
    private List<IUICustomizationElementContent> _flagItemsData;

    /// <summary>
    /// Entries last clicked in each tab. They stay null until a click, and the fallback checks rely
    /// on that to skip reverting the preview.
    /// </summary>
    private SailsItemData _sailsChosenData;
    private FlagItemData _flagChosenData;

    /// <summary>
    /// View last clicked; SetBuyButtonOnClick re-applies data to it so its lock and installed
    /// markers follow a purchase or install.
    /// </summary>
    private UICustomizationItem _chosenUIItem;

    /// <summary>
    /// Entries currently installed on the ship, found in OnShow through IsSet and moved to the
    /// chosen entry when an install succeeds.
    /// </summary>
    private SailsItemData _sailsSetData;
    private FlagItemData _flagSetData;

    private string _sailsButtonLocalized;
    private string _flagsButtonLocalized;

    private string _buyButtonLocalized;
    private string _useButtonLocalized;

    /// <summary>
    /// Must run before OnShow, which clears the lists created here. Each view receives its loop
    /// index as the id used for its click binding.
    /// </summary>
    public void Init()
    {
        _sailsItemsData = new List<IUICustomizationElementContent>();
        _flagItemsData = new List<IUICustomizationElementContent>();

        var uiItems = new List<IScrollableListElement>();

        for (int i = 0; i < _itemsMaxOnscreenCount; i++)
        {
            var go = Instantiate(_uiItemPrefab, _uiItemsAnchor);

            var uiItem = go.GetComponent<UICustomizationItem>();
            uiItem.Init(_selectorFrame, this, i);

            uiItems.Add(uiItem);
            go.SetActive(true);
        }

        _listContainer.Init(uiItems);
        App.UIManager.Bind(_setBuyCustomizationButton, UIEnums.UICustomization_SetBuyCustomization, SetBuyButtonOnClick);
        // OnShow also calls UpdateLocalization directly, so the strings are filled even if no
        // change event has fired yet.
        Boot.Localization.OnChanged += UpdateLocalization;
    }

    private void UpdateLocalization()
    {
        // All four labels are stored upper-cased; OnShow and OnClickedCommon copy them into the
        // texts.
        _buyButtonLocalized = Boot.Localization.Get("popup_open_chest_buy").ToUpper();
        _useButtonLocalized = Boot.Localization.Get("work_shop_use").ToUpper();
        _sailsButtonLocalized = Boot.Localization.Get("ui_customization_sail").ToUpper();
        _flagsButtonLocalized = Boot.Localization.Get("ui_customization_flag").ToUpper();
    }

    protected override void OnShow()
    {
        UpdateLocalization();

        _sailsButtonText.text = _sailsButtonLocalized;
        _flagsButtonText.text = _flagsButtonLocalized;

        _flagItemsData.Clear();
        _sailsItemsData.Clear();

        // CurrentShip is rebuilt before the entries because both builders read its owned and
        // installed sails and flags.
        CurrentShip = App.Backend.BuildCurrentShip();
        var allSkins = App.Backend.SkinsData[App.Backend.CurrentShipIndex];

        // A null Skins or Flags array leaves that tab empty. The index passed by For becomes
        // BdIndex, which later addresses the same backend array when buying.
        if(allSkins.Skins != null)
            allSkins.Skins.For((s, i) =>
            {
                var ed = GetSailsUIItemData(s, i);

                if (ed.IsSet)
                    _sailsSetData = ed;

                _sailsItemsData.Add(ed);
            });

        if (allSkins.Flags != null)
            allSkins.Flags.For((f, i) =>
            {
                var ed = GetFlagsUIITemData(f, i);

                if (ed.IsSet)
                    _flagSetData = ed;

                _flagItemsData.Add(ed);
            });

        // Sorting happens after the IsSet scan; the set fields still point to the same objects,
        // which is why IndexOf can locate them later.
        _sailsItemsData.Sort(SkinsUIMapper.SkinDataComparer);
        _flagItemsData.Sort(SkinsUIMapper.SkinDataComparer);

        // Listeners are added only after the toggles are set, so setting isOn here cannot invoke
        // SetSails or SetFlags a second time. OnHide removes them, keeping one pair per show.
        SetSails(true);
        _showFlagsButton.isOn = false;
        _showSailsButton.isOn = true;

        _showSailsButton.onValueChanged.AddListener(SetSails);
        _showFlagsButton.onValueChanged.AddListener(SetFlags);

        // Selector and buy/use button stay hidden until an item is clicked.
        _selectorFrame.gameObject.SetActive(false);
        _buttonAnchor.gameObject.SetActive(false);
        _noButtonAnchor.gameObject.SetActive(true);
    }

    protected override void OnHide()
    {
        _showSailsButton.onValueChanged.RemoveListener(SetSails);
        _showFlagsButton.onValueChanged.RemoveListener(SetFlags);

        // Only the visible tab's preview is checked; the other tab's preview was already checked
        // when the tab was switched.
        if(CustomizationType == CustomizationType.Flag)
            CheckFallbackFlag();
        else if(CustomizationType == CustomizationType.Sails)
            CheckFallbackSails();
    }

    /// <summary>
    /// A toggle turning off is ignored; the toggle turning on performs the switch and reverts the
    /// sail preview left behind.
    /// </summary>
    private void SetFlags(bool isOn)
    {
        if(!isOn)
            return;

        CustomizationType = CustomizationType.Flag;
        _listContainer.Reset(_flagItemsData);
        CheckFallbackSails();

        _buttonAnchor.gameObject.SetActive(false);
    }

    private void SetSails(bool isOn)
    {
        if (!isOn)
            return;

        CustomizationType = CustomizationType.Sails;

        _listContainer.Reset(_sailsItemsData);

        CheckFallbackFlag();

        _buttonAnchor.gameObject.SetActive(false);
    }

    /// <summary>
    /// The previous entry loses IsChosen so only one entry per tab draws the selector when views
    /// are re-applied. The map ship previews the sails immediately, before any purchase.
    /// </summary>
    public void OnSailsClicked(SailsItemData data, UICustomizationItem button)
    {
        OnClickedCommon(data);

        if (_sailsChosenData != null)
            _sailsChosenData.IsChosen = false;

        _sailsChosenData = data;
        _sailsChosenData.IsChosen = true;

        App.MapMenu.SetShipSails(data.Name);
        _chosenUIItem = button;
    }

    public void OnFlagClicked(FlagItemData data, UICustomizationItem button)
    {
        OnClickedCommon(data);

        if (_flagChosenData != null)
            _flagChosenData.IsChosen = false;

        _flagChosenData = data;
        _flagChosenData.IsChosen = true;
        // The flag preview is addressed by BdIndex, while installing uses EffectIndex.
        App.MapMenu.SetShipFlag((FlagType)data.BdIndex);
        _chosenUIItem = button;
    }

    /// <summary>
    /// Picks one of three button states. Installed: no button. Owned but not installed: a USE
    /// label. Not owned: BUY with the price and currency icon. IsSet is tested first because an
    /// installed entry is also owned.
    /// </summary>
    private void OnClickedCommon(IUICustomizationElementContent data)
    {
        if (data.IsSet)
        {
            _notBuyButtonText.gameObject.SetActive(true);
            _buyButtonText.gameObject.SetActive(false);
            _priceText.gameObject.SetActive(false);
            _currencyImg.gameObject.SetActive(false);

            _buttonAnchor.gameObject.SetActive(false);
            _noButtonAnchor.gameObject.SetActive(true);
        }
        else if(data.IsBought)
        {
            _notBuyButtonText.gameObject.SetActive(true);
            _buyButtonText.gameObject.SetActive(false);
            _priceText.gameObject.SetActive(false);
            _currencyImg.gameObject.SetActive(false);
            _notBuyButtonText.text = _useButtonLocalized;

            _buttonAnchor.gameObject.SetActive(true);
            _noButtonAnchor.gameObject.SetActive(false);
        }
        else
        {
            _notBuyButtonText.gameObject.SetActive(false);
            _buyButtonText.gameObject.SetActive(true);
            _priceText.gameObject.SetActive(true);
            _currencyImg.gameObject.SetActive(true);

            _buyButtonText.text = _buyButtonLocalized;
            _priceText.text = data.Price.ToString();
            
            _buttonAnchor.gameObject.SetActive(true);
            _noButtonAnchor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Compares the chosen sail's Name, as an int, with the installed skin. If the chosen name is 3
    /// and CurrentShip.Skin is 1, the map ship goes back to sails 1; if both are 1, nothing
    /// changes.
    /// </summary>
    private void CheckFallbackSails()
    {
        if (_sailsChosenData == null)
            return;

        if ((int)_sailsChosenData.Name != CurrentShip.Skin)
            App.MapMenu.SetShipSails((SailsSkinType)CurrentShip.Skin);
    }

    private void CheckFallbackFlag()
    {
        if (_flagChosenData == null)
            return;

        if (_flagChosenData.BdIndex != CurrentShip.Flag)
            App.MapMenu.SetShipFlag((FlagType)CurrentShip.Flag);
    }

    /// <summary>
    /// Acts on the chosen entry of the active tab. An owned, not installed entry is installed by
    /// EffectIndex; otherwise it is bought by BdIndex. A successful purchase only marks the entry
    /// bought and switches the label to USE, so a second press installs it. A failed purchase opens
    /// the workshop's no-money prompt and returns before the view is refreshed.
    /// </summary>
    private void SetBuyButtonOnClick()
    {
        if (CustomizationType == CustomizationType.Sails)
        {
            if (_sailsChosenData.IsBought && !_sailsChosenData.IsSet)
            {
                App.Backend.Actions.Skins.InstallSkin(App.Backend.PlayerData, App.Backend.CurrentShipIndex, "skins", _sailsChosenData.EffectIndex);
                
                _sailsSetData.IsSet = false;
                // Clears the previous installed entry and redraws its view so its installed marker
                // disappears; IndexOf finds that entry's sorted position by reference.
                _listContainer.ApplyOnIndex(_sailsItemsData.IndexOf(_sailsSetData), _sailsSetData);

                _sailsSetData = _sailsChosenData;
                _sailsChosenData.IsSet = true;
                
                // Rebuilt so later fallback checks compare against the newly installed sails.
                CurrentShip = App.Backend.BuildCurrentShip();

                _buttonAnchor.gameObject.SetActive(false);
                _noButtonAnchor.gameObject.SetActive(true);

            } else
            {
                // Analytics path takes the form buy/<ship name>/sails/<sail name>; the price is
                // read from the backend entry at BdIndex before buying.
                string log = string.Format("buy/{0}/sails/{1}", App.Backend.Ships[App.Backend.CurrentShipIndex].Name, _sailsChosenData.Name);

                MoneyPrice money = (MoneyPrice) App.Backend.SkinsData[App.Backend.CurrentShipIndex]
                    .Skins[_sailsChosenData.BdIndex]
                    .Price;
                var result = App.Backend.Actions.Skins.BuySkin(
                    App.Backend.PlayerData,
                    App.Backend.CurrentShipIndex,
                    "skins",
                    _sailsChosenData.BdIndex);

                if (result.Success)
                {
                    // name here is the GameObject name of this screen.
                    AnalyticsData.ChangeMoney(log, "buy", money, name);

                    _notBuyButtonText.gameObject.SetActive(true);
                    _buyButtonText.gameObject.SetActive(false);
                    _priceText.gameObject.SetActive(false);
                    _currencyImg.gameObject.SetActive(false);

                    _notBuyButtonText.text = _useButtonLocalized;
                    _sailsChosenData.IsBought = true;
                }
                else
                {
                    App.UI.Workshop.NoMoney("gold");
                    return;
                }

            }

            // Runs after both an install and a successful purchase, redrawing the clicked view
            // with its updated flags.
            _chosenUIItem.Apply(_sailsChosenData);
        }
        else
        {
            if (_flagChosenData.IsBought && !_flagChosenData.IsSet)
            {
                App.Backend.Actions.Skins.InstallSkin(App.Backend.PlayerData, App.Backend.CurrentShipIndex, "flags", _flagChosenData.EffectIndex);
                
                _flagSetData.IsSet = false;

                // Flags locate the previously installed entry's sorted position by matching
                // BdIndex rather than by reference.
                int setIndex = -1;

                for(int i=0; i<_flagItemsData.Count; i++)
                {
                    if(_flagItemsData[i].BdIndex == _flagSetData.BdIndex)
                    {
                        setIndex = i;
                        break;
                    }
                }

                _listContainer.ApplyOnIndex(setIndex, _flagSetData);

                _flagSetData = _flagChosenData;
                _flagChosenData.IsSet = true;

                CurrentShip = App.Backend.BuildCurrentShip();

                _buttonAnchor.gameObject.SetActive(false);
                _noButtonAnchor.gameObject.SetActive(true);
            }
            else
            {
                string log = string.Format("buy/{0}/flag/{1}", App.Backend.Ships[App.Backend.CurrentShipIndex].Name, _flagChosenData.Name);
                MoneyPrice money = (MoneyPrice) App.Backend.SkinsData[App.Backend.CurrentShipIndex]
                    .Flags[_flagChosenData.BdIndex]
                    .Price;

                var result = App.Backend.Actions.Skins.BuySkin(
                    App.Backend.PlayerData,
                    App.Backend.CurrentShipIndex,
                    "flags",
                    _flagChosenData.BdIndex);

                if (result.Success)
                {
                    AnalyticsData.ChangeMoney(log, "buy", money, name);

                    _notBuyButtonText.gameObject.SetActive(true);
                    _buyButtonText.gameObject.SetActive(false);
                    _priceText.gameObject.SetActive(false);
                    _currencyImg.gameObject.SetActive(false);

                    _notBuyButtonText.text = _useButtonLocalized;
                    _flagChosenData.IsBought = true;
                }
                else
                {
                    App.UI.Workshop.NoMoney("gold");
                    return;
                }
                    
            }

            _chosenUIItem.Apply(_flagChosenData);
        }
    }

    /// <summary>
    /// Turns one backend skin entry into sail view data. A MoneyPrice supplies Price; a RealPrice
    /// only marks the entry as a real-money item and leaves Price unassigned; any other price type
    /// throws. The reward's effect index selects the skin effect, and when it is an AndEffect, each
    /// ship effect with a non-zero value is copied with its kind mapped for display.
    /// </summary>
    private SailsItemData GetSailsUIItemData(SkinItemData backendItemData, int index)
    {
        var data = new SailsItemData();
        data.SortKey = backendItemData.Sort;
        data.BdIndex = index;

        var moneyPrice = backendItemData.Price as MoneyPrice;

        if(moneyPrice != null)
        {
            data.Price = moneyPrice.Value;
            data.IsRealMoneyItem = false;
        }
        else if(backendItemData.Price is RealPrice)
        {
            data.IsRealMoneyItem = true;
        }
        else
        {
            throw new System.Exception("Not Implemented price type: " + backendItemData.Price.Type);
        }

        var skinReward = backendItemData.Reward as SkinReward;
        data.EffectIndex = skinReward.Effect;
        var effect = App.Backend.EffectsData.Skins[skinReward.Effect].Effect as AndEffect;

        if (effect == null)
        {
            data.Effects = null;
        }
        else
        {
            data.Effects = new List<SailsEffectSimpleData>();
            effect.Effects.ForEach(e =>
            {
                var shipEffect = e as ShipEffect;
                // Zero-value effects are dropped, so an AndEffect of values 0.1, 0 and 0.05
                // produces two entries.
                if (shipEffect.Value != 0)
                {
                    data.Effects.Add(new SailsEffectSimpleData()
                    {
                        Kind = SkinsUIMapper.GetSailsEffectKindId(shipEffect.Kind),
                        Value = (float)shipEffect.Value
                    });
                }
            });
        }

        data.Name = SkinsUIMapper.GetSailsEffectNameId(App.Backend.EffectsData.Skins[skinReward.Effect].Template);

        // && binds tighter than ||, so a price of 0 counts as bought even when the ship has no
        // owned skins list.
        data.IsBought = CurrentShip.Skins != null && CurrentShip.Skins.Contains(data.EffectIndex) || data.Price == 0;
        // Installed state compares against EffectIndex, the same index used when installing.
        data.IsSet = CurrentShip.Skin == data.EffectIndex;
        data.IsChosen = false;

        return data;
    }

    /// <summary>
    /// Flag version of the mapping above. Only the first sub-effect of the flag's AndEffect is
    /// read, as a BattleRewardEffect; a zero value leaves Effect unassigned. The name is taken from
    /// the effect template directly, without mapping.
    /// </summary>
    private FlagItemData GetFlagsUIITemData(SkinItemData backendItemData, int index)
    {
        var data = new FlagItemData();
        data.SortKey = backendItemData.Sort;
        data.BdIndex = index;

        var moneyPrice = backendItemData.Price as MoneyPrice;

        if (moneyPrice != null)
        {
            data.Price = moneyPrice.Value;
            data.IsRealMoneyItem = false;
        }
        else if (backendItemData.Price is RealPrice)
        {
            data.IsRealMoneyItem = true;
        }
        else
        {
            throw new System.Exception("Not Implemented price type: " + backendItemData.Price.Type);
        }
        
        var skinReward = backendItemData.Reward as SkinReward;
        data.EffectIndex = skinReward.Effect;
        var effect = App.Backend.EffectsData.Flags[skinReward.Effect].Effect;
        var battleRewardEffect = effect == null ? null : ((AndEffect) App.Backend.EffectsData.Flags[skinReward.Effect].Effect).Effects[0] as BattleRewardEffect;
        
        if (battleRewardEffect == null)
        {
            data.Effect = null;
        } else if (battleRewardEffect.Value != 0)
        {
            data.Effect = new FlagsEffectSimpleData()
            {
                Kind = SkinsUIMapper.GetFlagEffectKindId(battleRewardEffect.Kind),
                Value = (float) battleRewardEffect.Value
            };
        }

        data.Name = App.Backend.EffectsData.Flags[skinReward.Effect].Template;

        data.IsBought = CurrentShip.Flags != null && CurrentShip.Flags.Contains(data.EffectIndex) || data.Price == 0;
        data.IsSet = CurrentShip.Flag == data.EffectIndex;
        data.IsChosen = false;

        return data;
    }
}
