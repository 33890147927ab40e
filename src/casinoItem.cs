/*
 * Scrolls a UI element to the left every frame at a rate set by its own speed times a multiplier
 * shared across all instances.
 */
using UnityEngine;
using UnityEngine.UI;

public class casinoItem : MonoBehaviour
{
    public Image rewardItem;
    public string WhatItThis;
    public float speed;
    public float startSpeed;
    /// <summary>
    /// Static, so changing it changes every item's scroll rate at once.
    /// </summary>
    public static float speedUP = 10;

    private RectTransform casinoItemTranform;

    void Start()
    {
        casinoItemTranform = transform as RectTransform;
    }

    void Update()
    {
        Vector2 StartPos = casinoItemTranform.anchoredPosition;
        Vector2 EndPos = new Vector2(casinoItemTranform.anchoredPosition.x - 100, casinoItemTranform.anchoredPosition.y);
        // The element moves 100·t per frame, where t is speed·speedUP·deltaTime. For example,
        // speed 1, speedUP 10 and 60 fps give t ≈ 0.167, about 1000 units a second. LerpUnclamped
        // lets a t above 1 move it further than 100.
        Vector2 casinoPos = Vector2.LerpUnclamped(StartPos, EndPos, speed * speedUP * Time.deltaTime);
        casinoItemTranform.anchoredPosition = casinoPos;
    }
}
