/*
 * Presents a combined reward through IRewardView using fixed values. Type, kind and full type are
 * all the literal "and", and it returns an empty description, a null icon, zero value and false.
 */
using Common.Models.Reward;
using UnityEngine;

/// <summary>
/// TopAwardMessageView shows the child rewards of an "and" reward rather than this view.
/// </summary>
public class AndRewardView : AndReward, IRewardView
{
    public string GetDescription()
    {
        return string.Empty;
    }

    public string GetKind()
    {
        return "and";
    }

    #region Implementation of IRewardView

    string IRewardView.GetType()
    {
        return "and";
    }

    public string GetFullType()
    {
        return "and";
    }

    public Sprite GetIcon()
    {
        return null;
    }

    public bool GetMultiContains()
    {
        return false;
    }

    public int GetValue()
    {
        return 0;
    }

    #endregion
}
