/*
 * A main-menu button advertising one randomly chosen consumable. OnMenuShow picks one of four
 * items, shows its icon and its localized name and description, and binds the click to open the
 * bank's items page. It also refreshes the text on language changes; OnMenuHide removes that
 * subscription and the click binding. For the three items backed by shop orders, the description
 * is filled with an amount and duration found through the shop reward's kind.
 */
using Warship.Models.Data.Market;
using Warship.Models.Rewards;
using Warship.Runtime.Data;
using UnityEngine;
using UnityEngine.UI;
using DrataVia;

public class UIMenuMaterialsButton : MonoBehaviour
{
    [SerializeField] private Image _repHullImage;
    [SerializeField] private Image _repSailsImage;
    [SerializeField] private Image _bombsImage;
    [SerializeField] private Image _speedImage;
    [SerializeField] private Text _materialNameText;
    [SerializeField] private Text _materialDescText;

    private MaterialItem _state;
    private float _consumable_amount;
    private float _consumable_duration;
    /// <summary>
    /// MaxVal marks the item count and serves as the exclusive upper bound for the random pick.
    /// </summary>
    private enum MaterialItem
    {
        RepHull, RepSails, Speed, Bombs, MaxVal
    }

    public void OnMenuShow()
    {
        // Subscribed on every show, so calls should alternate with OnMenuHide; two shows in a row
        // would run UpdateText twice per language change.
        Boot.Localization.OnChanged += UpdateText;

        // Random.Range with ints excludes its upper bound, so MaxVal itself is never picked.
        _state = (MaterialItem)Random.Range(0, (int)MaterialItem.MaxVal);
        UpdateImage();
        UpdateText();

        // Expects a Tapper (a Button) on this object; without one, null is bound.
        App.UIManager.Bind(GetComponent<Tapper>(), UIEnums.UIMenuMaterialsButton_Btn, OnClick);
    }

    public void OnMenuHide()
    {
        Boot.Localization.OnChanged -= UpdateText;

        App.UIManager.UnBind(UIEnums.UIMenuMaterialsButton_Btn);
    }

    /// <summary>
    /// Each consumable case fetches fresh amount and duration before formatting, and these fill the
    /// first and second placeholders of the localized pattern. The bombs text is used without
    /// formatting.
    /// </summary>
    private void UpdateText()
    {
        switch (_state)
        {
            case MaterialItem.RepHull:
                GetConsumableParams("repair_hull");
                _materialNameText.text = Boot.Localization.Get("menu_material_button_rep_hull_name");
                _materialDescText.text = string.Format(Boot.Localization.Get("menu_material_button_rep_hull_desc"), _consumable_amount, _consumable_duration);
                break;
            case MaterialItem.RepSails:
                GetConsumableParams("repair_sail");
                _materialNameText.text = Boot.Localization.Get("menu_material_button_rep_sails_name");
                _materialDescText.text = string.Format(Boot.Localization.Get("menu_material_button_rep_sails_desc"), _consumable_amount, _consumable_duration);
                break;
            case MaterialItem.Speed:
                GetConsumableParams("buff_speed");
                _materialNameText.text = Boot.Localization.Get("menu_material_button_speed_name");
                _materialDescText.text = string.Format(Boot.Localization.Get("menu_material_button_speed_desc"), _consumable_amount, _consumable_duration);
                break;
            case MaterialItem.Bombs:
                _materialNameText.text = Boot.Localization.Get("menu_material_button_bombs_name");
                _materialDescText.text = Boot.Localization.Get("menu_material_button_bombs_desc");
                break;
        }
    }

    private void UpdateImage()
    {
        switch (_state)
        {
            case MaterialItem.RepHull:
                _repHullImage.gameObject.SetActive(true);
                _repSailsImage.gameObject.SetActive(false);
                _bombsImage.gameObject.SetActive(false);
                _speedImage.gameObject.SetActive(false);
                break;
            case MaterialItem.RepSails:
                _repHullImage.gameObject.SetActive(false);
                _repSailsImage.gameObject.SetActive(true);
                _bombsImage.gameObject.SetActive(false);
                _speedImage.gameObject.SetActive(false);
                break;
            case MaterialItem.Speed:
                _repHullImage.gameObject.SetActive(false);
                _repSailsImage.gameObject.SetActive(false);
                _bombsImage.gameObject.SetActive(false);
                _speedImage.gameObject.SetActive(true);
                break;
            case MaterialItem.Bombs:
                _repHullImage.gameObject.SetActive(false);
                _repSailsImage.gameObject.SetActive(false);
                _bombsImage.gameObject.SetActive(true);
                _speedImage.gameObject.SetActive(false);
                break;
        }
    }

    private void GetConsumableParams(string codeName)
    {
        // Looks up the shop order by code name and casts its reward to ConsumableReward. It then
        // takes the first consumable whose name contains the reward's kind, so a kind that appears
        // in several names matches whichever comes first in the list.
        ShopItem temp = App.Backend.Orders[codeName];
        ConsumableReward consReward = temp.Reward as ConsumableReward;
        ConsumableResource consumable = App.Backend.Resources.Consumables.Find(x => x.Name.Contains(consReward.Kind));
        _consumable_amount = consumable.Amount;
        _consumable_duration = consumable.Duration;
    }

    private void OnClick()
    {
        // Opens the bank at its items section whichever consumable is shown.
        App.UI.ShowBank("items");
    }
}
