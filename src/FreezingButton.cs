/*
 * Each click on this object's own Tapper disables and dims every listed button for _freezeTime
 * seconds, then re-enables them at the normal alpha. The static _count gives each instance its own
 * binding index; it is incremented in Start and decremented in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using DrataVia;

public class FreezingButton : MonoBehaviour {

    [SerializeField]
    private List<Tapper> _buttonsToFreeze;
    private Tapper _button;

    [SerializeField]
    private float _freezeTime = 0.5f;
    [SerializeField]
    private float _dimmedAlphaValue = 0.4f;
    [SerializeField]
    private float _normalAlphaValue = 0.86f;

    private static int _count = 0;

    void OnDestroy()
    {
        _count--;
    }

    void Start()
    {
        _count++;
        _button = GetComponent<Tapper>();
        App.UIManager.Bind(_button, UIEnums.FreezingButton_OnButtonClick, OnButtonClick, null, _count);
    }

    private void OnButtonClick()
    {
        // Restarting by name means a click during a freeze extends it to the full time from that
        // click. StopCoroutine(string) only stops coroutines that were started by string, so both
        // calls must use the name.
        StopCoroutine("WaitForFreezeTime");
        StartCoroutine("WaitForFreezeTime");
    }

    private IEnumerator WaitForFreezeTime()
    {
        _buttonsToFreeze.ForEach(b =>
        {
            b.interactable = false;
            var color = b.targetGraphic.color;
            b.targetGraphic.color = new Color(color.r, color.g, color.b, _dimmedAlphaValue);
        });
        yield return new WaitForSeconds(_freezeTime);
        _buttonsToFreeze.ForEach(b =>
        {
            b.interactable = true;
            var color = b.targetGraphic.color;
            // Alpha is set to _normalAlphaValue, not to the alpha the button had before the
            // freeze.
            b.targetGraphic.color = new Color(color.r, color.g, color.b, _normalAlphaValue);
        });
    }
}
