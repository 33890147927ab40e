/*
 * Contract for showing a reward: its value, type strings, icon, description and a multi flag.
 */
using UnityEngine;

public interface IRewardView
{
    int GetValue();
    string GetFullType();
    string GetKind();
    string GetType();
    Sprite GetIcon();
    string GetDescription();
    bool GetMultiContains();
}
