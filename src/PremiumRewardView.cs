/*
 * Premium reward view that uses Type for the kind, the full type and the icon lookup instead of a
 * separate kind. GetMultiContains is false and the value is Value.
 */
using Common.Models.Reward;
using UnityEngine;
using Warship.Models.Rewards;

public class PremiumRewardView : PremiumReward, IRewardView
{
    public string GetDescription()
    {
        // The description is Value converted by UIAssistent.ConvertSecondsToTimeReduction, not a
        // kind string.
        return UIAssistent.ConvertSecondsToTimeReduction(Value);
    }

    #region Implementation of IRewardView

    string IRewardView.GetType()
    {
        return Type;
    }

    public string GetKind()
    {
        return Type;
    }

    public string GetFullType()
    {
        return Type;
    }

    public Sprite GetIcon()
    {
        return DrataVia.App.ViewData.GetNamedIcon(this.Type);
    }

    public bool GetMultiContains()
    {
        return false;
    }

    public int GetValue()
    {
        return Value;
    }


    #endregion

}
