/*
 * Wraps the consumable reward model for IRewardView, with the icon and description keyed by Kind
 * and GetMultiContains true.
 */
using Common.Models.Reward;
using UnityEngine;


public class ConsumableRewardView : Warship.Models.Rewards.ConsumableReward, IRewardView
{
    public string GetDescription()
    {
        return Kind;
    }

    #region Implementation of IRewardView

    /// <summary>
    /// The type is the fixed string "consumables" instead of the model's Type. A Kind of "repair",
    /// for example, gives a full type of "consumables/repair" whatever Type holds.
    /// </summary>
    string IRewardView.GetType()
    {
        return "consumables";
    }

    public string GetKind()
    {
        return Kind;
    }

    public string GetFullType()
    {
        return "consumables/" + Kind;
    }

    public Sprite GetIcon()
    {
        return DrataVia.App.ViewData.GetNamedIcon(this.Kind);
    }

    public bool GetMultiContains()
    {
        return true;
    }

    public int GetValue()
    {
        return Value;
    }


    #endregion

}
