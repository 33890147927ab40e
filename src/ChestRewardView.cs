/*
 * Exposes a chest reward through IRewardView. Kind and description return Kind, the full type is
 * Type + "/" + Kind, the value is Value, the icon is fetched by Kind, and GetMultiContains returns
 * false.
 */
using UnityEngine;
using Warship.Models.Rewards;

public class ChestRewardView : ChestReward, IRewardView
{
    public string GetDescription()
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

    public string GetKind()
    {
        return Kind;
    }

    public bool GetMultiContains()
    {
        return false;
    }

    public int GetValue()
    {
        return Value;
    }

    string IRewardView.GetType()
    {
        return Type;
    }
}
