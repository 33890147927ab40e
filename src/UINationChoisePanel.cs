/*
 * Slide-out panel of nation flags. Init fills flag buttons for the nations the player qualifies
 * for and binds them, the panel button toggles the show and hide tweens, and clicking a flag moves
 * the selection frame onto it and raises OnNationChosen.
 */
using System;
using System.Collections.Generic;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

public class UINationChoisePanel : MonoBehaviour
{
    /// <summary>
    /// Callback, executed when nation chosen.
    /// </summary>
    public Action<ShipNationsData.OriginCountry> OnNationChosen = country => { };
    [SerializeField] private int _panelOpenPos;
    [SerializeField] private int _panelClosedPos = -136;
    [SerializeField] private float _panelMoveSpeed = 10f;
    [SerializeField] private Button _nationPanelButton;
    [SerializeField]
    private List<Button> _flagButtons;
    [SerializeField] private RectTransform _chosenFrame;

    private bool _isShown;
    private float _panelSpeed;
    private float _panelMoveTime;

    private TweenTool _tweener;
    private RectTransform _rectTransform;

    public void Init(TweenTool tweener)
    {
        _tweener = tweener;
        if (App.Backend.NationsData.Count < 2)
        {
            // With fewer than two nations the panel is hidden, but setup still continues below.
            gameObject.SetActive(false);
            
        }
        _rectTransform = GetComponent<RectTransform>();
        App.UIManager.Bind(_nationPanelButton, UIEnums.UIShipYard_nationPanelButton, OnNationPanelButtonClick);

        _panelMoveTime = (_panelOpenPos - _panelClosedPos) / _panelMoveSpeed;
        _flagButtons.ForEach(b => b.gameObject.SetActive(false));
        int i = 0;

        // Sorts the shared backend list in place, ascending by Sort.
        App.Backend.NationsData.Sort(delegate(Warship.Models.Data.NationData a, Warship.Models.Data.NationData b)
        {
            if (a.Sort > b.Sort) return 1;
            if (b.Sort > a.Sort) return -1;
            return 0;
        });
        App.Backend.NationsData.ForEach(delegate(Warship.Models.Data.NationData nd)
        {
            // Nations that fail their condition are skipped without using up a button, so the
            // visible flags stay consecutive from the first.
            if (!nd.Condition.Check(App.Backend.PlayerData)) return;
            Button flag = _flagButtons[i];
            flag.gameObject.SetActive(true);
            i++;

            ShipNationsData.OriginCountry nation = (ShipNationsData.OriginCountry)nd.Id;

            // A custom shipyard texture is used with its full UV rectangle; otherwise the flag is
            // filled from the shared flag table.
            if (App.ViewData.NationFlagsShipyardPanelCustom[nd.Id] == null)
            {
                App.ViewData.FillRawImageFlag(flag.GetComponent<RawImage>(), ShipNationsData.FlagsAccordance[nd.Id]);
            }
            else
            {
                flag.GetComponent<RawImage>().texture = App.ViewData.NationFlagsShipyardPanelCustom[nd.Id];
                flag.GetComponent<RawImage>().uvRect = new Rect(0, 0, 1, 1);
            }

            App.UIManager.Bind(flag.GetComponent<Button>(), ShipNationsData.CountryToButton[nation],
                () => OnNationClick(flag, nation));
        });

        // The selection frame starts on the first button and is centered there.
        _chosenFrame.transform.SetParent(_flagButtons[0].transform);
        _chosenFrame.anchoredPosition = Vector2.zero;
    }

    private void OnNationPanelButtonClick()
    {
        // Both tweens are stopped first so a quick second click reverses the panel mid-motion.
        _tweener.Stop("ShowNationsPanel");
        _tweener.Stop("HideNationsPanel");
        _tweener.DoAction(_isShown ? "HideNationsPanel" : "ShowNationsPanel", null);
        _isShown = !_isShown;
    }

    private void OnNationClick(Button button, ShipNationsData.OriginCountry nation)
    {
        // worldPositionStays false keeps the frame's local offset relative to the new flag.
        _chosenFrame.transform.SetParent(button.transform, false);
        OnNationChosen(nation);
    }
}
