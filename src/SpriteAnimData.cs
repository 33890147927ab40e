/*
 * ScriptableObject asset holding one colour and one list of named sprites for each of four tiers:
 * bronze, silver, gold and VIP.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpriteAnimData : ScriptableObject
{
    public Color BronzeColor;
    public Color SilverColor;
    public Color GoldColor;
    public Color VipColor;

    public List<AnimContent> Bronze;
    public List<AnimContent> Silver;
    public List<AnimContent> Gold;
    public List<AnimContent> Vip;

    [System.Serializable]
    public class AnimContent
    {
        public string Name;
        public Sprite ImageForAnimation;
    }
}
