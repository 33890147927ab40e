/*
 * Ship purchase reward view. The ship Model is the value, the backend ship lookup key, the HD icon
 * key and the suffix of the full type.
 */
using Common.Models.Reward;
using DrataVia;
using UnityEngine;
using Warship.Models.Rewards;

public class ShipBuyRewardView : ShipBuyReward, IRewardView
{

    #region Implementation of IRewardView

    public string GetDescription()
    {
        return App.Backend.Ships[this.Model].Name;
    }

    string IRewardView.GetType()
    {
        return "ship";
    }

    public string GetKind()
    {
        return "ship";
    }

    public string GetFullType()
    {
        // The type and kind are "ship", while the full type uses "ships/", so Model 12 gives
        // "ships/12".
        return "ships/"+this.Model;
    }

    public Sprite GetIcon()
    {
        return App.ViewData.ShipIconHD(this.Model);
    }

    public bool GetMultiContains()
    {
        return false;
    }

    public int GetValue()
    {
        return Model;
    }

    #endregion
}
