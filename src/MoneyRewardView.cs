/*
 * Money reward view whose description, kind and icon key all come from Kind. Its full type is Type
 * + "/" + Kind and its value is Value.
 */
using Common.Models.Reward;
using UnityEngine;


public class MoneyRewardView : MoneyReward, IRewardView
{
    #region Implementation of IRewardView
    public string GetDescription()
    {
        return Kind;
    }

    public Sprite GetIcon()
    {
        return DrataVia.App.ViewData.GetNamedIcon(this.Kind);
    }

    public int GetValue()
    {
        return Value;
    }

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

    public bool GetMultiContains()
    {
        // Only the exact Kind "point" reports true; every other kind reports false.
        return Kind == "point" ?  true : false;
    }


    #endregion
}
