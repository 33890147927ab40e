/*
 * Floating damage number. Init places it over a world position and starts a fade to transparent.
 * Update then keeps it anchored to that point on screen while the text drifts upward, and despawns
 * it once its lifetime ends.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.UI;
using Warship.Runtime.Entity.Plain;

public class UIDamageHitText : BaseUI
{
    [SerializeField]
    private Text dmgText;

    [SerializeField]
    private Color colorHullHit = Color.red;

    [SerializeField]
    private Color colorSailsHit = Color.blue;

    [SerializeField]
    private float speed = 100f;

    private bool isVisible;

    /// <summary>
    /// This is also the fade duration passed to CrossFadeColor, so the text is fully clear when it
    /// despawns.
    /// </summary>
    private float lifetime = 1.5f; //Секунд
    private float timer;

    private Vector3 stablePos;

    public UIDamageHitText Init(string dmg, Vector3 pos, Ship ship, PartType type)
    {
        Enable();

        stablePos = pos;

        var uiPos = Boot.UnityCamera.WorldToScreen(pos);
        transform.position = uiPos;
        dmgText.transform.localPosition = Vector3.zero;

        dmgText.text = dmg;
        // Hull hits use the hull colour; any other part type uses the sails colour.
        dmgText.color = type == PartType.Hull ? colorHullHit : colorSailsHit;
        dmgText.canvasRenderer.SetColor(Color.white);
        dmgText.CrossFadeColor(Color.clear, lifetime, false, true);

        isVisible = true;

        return this;
    }

    /// <summary>
    /// Returns null so a caller can clear its reference in the same statement, as in hit =
    /// hit.Deinit().
    /// </summary>
    public UIDamageHitText Deinit()
    {
        dmgText.text = string.Empty;

        isVisible = false;

        Disable();

        Despawn();

        return null;
    }

    private void Update()
    {
        if (isVisible)
        {
            timer += Time.deltaTime;

            // The position is recalculated every frame, so the number follows its world point as
            // the camera moves.
            transform.position = Boot.UnityCamera.WorldToScreen(stablePos);

            // The text rises by speed units per second: at 100 it climbs about 150 over the
            // 1.5-second lifetime.
            dmgText.transform.localPosition = new Vector3(
                dmgText.transform.localPosition.x, dmgText.transform.localPosition.y + Time.deltaTime * speed,
                dmgText.transform.localPosition.z);

            if (timer > lifetime)
            {
                Disable();
                isVisible = false;
                timer = 0;
                Despawn();
            }
        }
    }
}
