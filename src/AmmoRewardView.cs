/*
 * Adapts the ammo reward model to IRewardView. The description and kind both return Kind, the full
 * type joins Type and Kind with a slash, the icon is looked up by Kind, and GetMultiContains is
 * true.
 */
using Common.Models.Reward;
using UnityEngine;

public class AmmoRewardView : Warship.Models.Rewards.AmmoReward, IRewardView
{
    public string GetDescription()
    {
        return Kind;
    }

    #region Implementation of IRewardView

    string IRewardView.GetType()
    {
        return Type;
    }

    public string GetKind()
    {
        return Kind;
    }

    public string GetFullType()
    {
        return Type + "/" + Kind;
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
