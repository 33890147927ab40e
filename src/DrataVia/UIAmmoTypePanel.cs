/*
 * Drives the ammo picker: a button showing the current cannonball type opens a pop-up of three
 * slots, and clicking a slot switches the type, raises OnTypeChaned and cross-fades the button's
 * icon. Init must run before use, and Deinit removes its listeners and resets its state. Every
 * show and hide is a coroutine that changes alpha or panel fill a little each frame. While one
 * runs, _lockedByAction is set, and a new click stops them all and reverses direction by flipping
 * _panelShown, which the stopped routine's callback would otherwise have set. SetBombs feeds in
 * the bomb count and falls back to normal ammo when it reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Warship.Runtime.Entity.Plain;


namespace DrataVia
{
    public class UIAmmoTypePanel : MonoBehaviour
    {
        [SerializeField]
        private Image _activeSlotNormal;
        [SerializeField]
        private Image _activeSlotChains;
        [SerializeField]
        private Image _activeSlotBombs;
        [SerializeField]
        private Text _activeSlotText;

        [SerializeField]
        private Button _activeSlotButton;

        [SerializeField]
        private UIAmmoTypeSlot _bombSlot;
        [SerializeField]
        private UIAmmoTypeSlot _chainSlot;
        [SerializeField]
        private UIAmmoTypeSlot _normalSlot;

        /// <summary>
        /// Each speed is multiplied by Time.deltaTime to give the per-frame interpolation step, so
        /// larger values finish sooner. Show routines ease that step with SmoothStep;
        /// HideSlotsRoutine and HidePanelRoutine use a plain Lerp, and HideOldAmmoRoutine uses
        /// SmoothStep.
        /// </summary>
        [SerializeField]
        private float _panelShowSpeed;
        [SerializeField]
        private float _panelHideSpeed;

        /// <summary>
        /// Colour alpha the backdrop is set to when shown and fades down from when hidden; showing
        /// animates fillAmount rather than alpha.
        /// </summary>
        [SerializeField]
        private float _panelAlpha = 0.5f;

        [SerializeField]
        private float _iconsShowSpeed;
        [SerializeField]
        private float _iconsHideSpeed;
        /// <summary>
        /// Shared icon alpha for all three slots, so a hide that interrupts a show fades out from
        /// the value already reached; ShowSlotsRoutine resets it to 0 before fading in.
        /// </summary>
        private float _iconsLerpAlpha = 1.0f;

        [SerializeField]
        private Image _panelImage;

        /// <summary>
        /// True while a show or hide animation runs; only the final callback of the last routine in
        /// a sequence clears it.
        /// </summary>
        private bool _lockedByAction;
        /// <summary>
        /// Set only when a routine finishes, or flipped when a running one is cut short by a click.
        /// </summary>
        private bool _panelShown;

        /// <summary>
        /// Which of the three active-slot images currently stands for _type; FinishAmmoSwap and
        /// SetBombs use it to decide what stays visible.
        /// </summary>
        private Image _activeSlotCurrentImage;

        private CannonballType _type;
        private UIAmmoTypeSlot _chosenSlot;

        /// <summary>
        /// Last value passed to SetBombs; it is 0 until that is called.
        /// </summary>
        private int _bombsCount;

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event Action<CannonballType> OnTypeChaned = a => { };

        /// <summary>
        /// Wires the listeners and puts everything into the closed state with normal ammo chosen:
        /// panel fill 0, only the normal icon active at full alpha, and the count text hidden. The
        /// bomb slot's pre-show count of 10 lasts only until the pop-up is first opened, when
        /// AmmoButtonClicked rebuilds it from _bombsCount.
        /// </summary>
        public void Init()
        {
            _activeSlotButton.onClick.AddListener(AmmoButtonClicked);

            _bombSlot.Init();
            _bombSlot.OnSlotClicked += OnSlotClicked;
            _bombSlot.SetParamsPreShow(false, true, 10);

            _chainSlot.Init();
            _chainSlot.OnSlotClicked += OnSlotClicked;
            _chainSlot.SetParamsPreShow(false, true, -1);

            _normalSlot.Init();
            _normalSlot.OnSlotClicked += OnSlotClicked;
            _normalSlot.SetParamsPreShow(true, true, -1);

            _panelImage.fillAmount = 0.0f;
            _activeSlotChains.gameObject.SetActive(false);
            _activeSlotBombs.gameObject.SetActive(false);

            _type = CannonballType.Normal;
            _activeSlotNormal.gameObject.SetActive(true);
            _activeSlotCurrentImage = _activeSlotNormal;
            _chosenSlot = _normalSlot;
            _activeSlotCurrentImage.color = new Color(_activeSlotCurrentImage.color.r, _activeSlotCurrentImage.color.g, _activeSlotCurrentImage.color.b, 1.0f);

            _activeSlotText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Stops any running fade before the flags are reset, so no pending callback can set them
        /// again; images keep whatever alpha they had reached.
        /// </summary>
        public void Deinit()
        {
            _activeSlotButton.onClick.RemoveListener(AmmoButtonClicked);

            StopAllCoroutines();

            _iconsLerpAlpha = 1.0f;
            _lockedByAction = false;
            _panelShown = false;

            _bombSlot.Deinit();
            _bombSlot.OnSlotClicked -= OnSlotClicked;

            _chainSlot.Deinit();
            _chainSlot.OnSlotClicked -= OnSlotClicked;

            _normalSlot.Deinit();
            _normalSlot.OnSlotClicked -= OnSlotClicked;
        }

        private void AmmoButtonClicked()
        {
            // A click during an animation stops every routine, snaps the active icon to its end
            // state, and flips _panelShown so the branch below does the opposite of the
            // interrupted animation. For example, a click while opening (_panelShown still false)
            // makes it true, and the pop-up closes.
            if (_lockedByAction)
            {
                StopAllCoroutines();
                FinishAmmoSwap();

                _panelShown = !_panelShown;
            }

            _lockedByAction = true;
            // Icons and backdrop fade out together; only the panel routine's callback unlocks and
            // marks the pop-up closed.
            if (_panelShown)
            {
                StartCoroutine(HideSlotsRoutine(delegate()
                {

                }));

                StartCoroutine(HidePanelRoutine(delegate ()
                {
                    _lockedByAction = false;
                    _panelShown = false;

                }));
            }
            else
            {
                // chosen
                _normalSlot.SetParamsPreShow(_normalSlot.Chosen, true, -1);
                _chainSlot.SetParamsPreShow(_chainSlot.Chosen, true, -1);
                // Availability and count are rebuilt before each show. With _bombsCount at 0 the
                // bomb slot is dimmed and cannot be picked, because OnSlotClicked ignores
                // unavailable slots.
                _bombSlot.SetParamsPreShow(_bombSlot.Chosen, _bombsCount > 0, _bombsCount);

                StartCoroutine(ShowAll());
            }
        }

        /// <summary>
        /// Puts the active-slot button into the end state that a cut-short swap fade would have
        /// reached: only _activeSlotCurrentImage is active, at full alpha, and the count text is
        /// visible at full alpha only for bombs.
        /// </summary>
        private void FinishAmmoSwap()
        {
            _activeSlotNormal.gameObject.SetActive(_activeSlotCurrentImage == _activeSlotNormal);
            _activeSlotChains.gameObject.SetActive(_activeSlotCurrentImage == _activeSlotChains);
            _activeSlotBombs.gameObject.SetActive(_activeSlotCurrentImage == _activeSlotBombs);
            _activeSlotCurrentImage.color = new Color(_activeSlotCurrentImage.color.r, _activeSlotCurrentImage.color.g, _activeSlotCurrentImage.color.b, 1.0f);
            bool showText = _type == CannonballType.Bomb;
            _activeSlotText.gameObject.SetActive(showText);
            _activeSlotText.color = new Color(_activeSlotText.color.r, _activeSlotText.color.g, _activeSlotText.color.b, showText ? 1.0f : 0.0f);
        }

        private void OnSlotClicked(UIAmmoTypeSlot slot)
        {
            // As in AmmoButtonClicked, a running animation is stopped and _panelShown flipped, but
            // here the active icon is not snapped to its end state.
            if (_lockedByAction)
            {
                StopAllCoroutines();

                _panelShown = !_panelShown;
            }

            // Returns without setting the lock, so the pop-up stays as it is.
            if (!slot.Available)
            {
                return;
            }

            _lockedByAction = true;

            // Picking the current type again only closes the pop-up. Otherwise the chosen outline
            // moves, listeners are told the new type, and the button's icon cross-fades.
            if (_type != slot.Type)
            {
                // changed
                _chosenSlot.SetChosen(false);
                slot.SetChosen(true);
                _chosenSlot = slot;

                _type = slot.Type;
                OnTypeChaned(slot.Type);

                // Only bombs show the count text, taken from the slot's Count as set when the
                // pop-up opened.
                Image toShow;
                bool showText;
                switch (slot.Type)
                {
                    case CannonballType.Bomb:
                        toShow = _activeSlotBombs;
                        showText = true;
                        _activeSlotText.text = slot.Count.ToString();
                        break;

                    case CannonballType.Chain:
                        toShow = _activeSlotChains;
                        showText = false;
                        break;

                    default:
                        toShow = _activeSlotNormal;
                        showText = false;
                        break;
                }

                StartCoroutine(HideSlotsRoutine(delegate ()
                {

                }));
                // The text fades out with the old icon only when the new icon won't show it, so
                // Bomb to Chain fades the number out, while Chain to Bomb leaves it for
                // ShowNewAmmoRoutine to fade in.
                StartCoroutine(HideOldAmmoRoutine(_activeSlotCurrentImage, !showText));

                // Switched before the fades finish, so a FinishAmmoSwap that interrupts them snaps
                // to the new icon.
                _activeSlotCurrentImage = toShow;
                StartCoroutine(ShowNewAmmoRoutine(toShow, showText));
            }

            else
            {
                // not changed
                StartCoroutine(HideSlotsRoutine(delegate ()
                {
                }));
            }

            // Every accepted click ends by closing the backdrop, whose callback unlocks and marks
            // the pop-up closed.
            StartCoroutine(HidePanelRoutine(delegate ()
            {
                _lockedByAction = false;
                _panelShown = false;
            }));
        }

        /// <summary>
        /// Opens the backdrop, then starts the slot fade-in after 0.2 s. Because this is itself a
        /// coroutine, a StopAllCoroutines during that wait also stops the slots from appearing.
        /// Only the slot routine's callback unlocks and marks the pop-up shown.
        /// </summary>
        private IEnumerator ShowAll()
        {
            StartCoroutine(ShowPanelRoutine(delegate ()
            {

            }));

            yield return new WaitForSeconds(0.2f);
            StartCoroutine(ShowSlotsRoutine(delegate ()
            {
                _lockedByAction = false;
                _panelShown = true;
            }));
        }

        /// <summary>
        /// Disables the slot buttons at once, then lerps the shared icon alpha toward 0 each frame.
        /// A lerp toward a target never reaches it, hence the 0.001 cut-off and the final snap to
        /// 0. For example, with a step of 10 × 0.016 = 0.16, alpha goes 1, 0.84, 0.71, … and passes
        /// the cut-off after about 40 frames.
        /// </summary>
        private IEnumerator HideSlotsRoutine(Action callback = null)
        {
            _bombSlot.SetInteractible(false);
            _chainSlot.SetInteractible(false);
            _normalSlot.SetInteractible(false);

            while (_iconsLerpAlpha > 0.001f)
            {
                _iconsLerpAlpha = Mathf.Lerp(_iconsLerpAlpha, 0.0f, _iconsHideSpeed * Time.deltaTime);
                _bombSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
                _chainSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
                _normalSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
                yield return null;
            }

            _iconsLerpAlpha = 0.0f;
            _bombSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
            _chainSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
            _normalSlot.SetActiveImagesAlpha(_iconsLerpAlpha);

            callback?.Invoke();
        }

        /// <summary>
        /// Fades the backdrop's colour alpha to 0 starting from _panelAlpha, not from its current
        /// value; fillAmount is left as it was and set again by the next show.
        /// </summary>
        private IEnumerator HidePanelRoutine(Action callback = null)
        {
            // hide back panel
            float alpha = _panelAlpha;
            while (alpha > 0.001f)
            {

                alpha = Mathf.Lerp(alpha, 0.0f, _panelHideSpeed * Time.deltaTime);
                _panelImage.color = new Color(_panelImage.color.r, _panelImage.color.g, _panelImage.color.b, alpha);
                yield return null;
            }

            _panelImage.color = new Color(_panelImage.color.r, _panelImage.color.g, _panelImage.color.b, 0.0f);
            callback?.Invoke();
        }

        /// <summary>
        /// Activates the icon, and the count text when asked, then eases alpha from 0 to 1. Because
        /// from is the running alpha, SmoothStep closes an eased share of the remaining gap each
        /// frame. For example, a raw step of 0.16 eases to 0.16² × (3 − 2 × 0.16) ≈ 0.069, so alpha
        /// goes 0, 0.069, 0.133, …
        /// </summary>
        private IEnumerator ShowNewAmmoRoutine(Image toShow, bool showText, Action callback = null)
        {
            float alpha = 0.0f;
            toShow.gameObject.SetActive(true);
            if (showText)
            {
                _activeSlotText.gameObject.SetActive(true);
            }

            while (alpha < 0.999f)
            {
                alpha = Mathf.SmoothStep(alpha, 1.0f, _iconsShowSpeed * Time.deltaTime);
                toShow.color = new Color(toShow.color.r, toShow.color.g, toShow.color.b, alpha);
                if (showText)
                {
                    _activeSlotText.color = new Color(_activeSlotText.color.r, _activeSlotText.color.g, _activeSlotText.color.b, alpha);
                }
                
                yield return null;
            }

            toShow.color = new Color(toShow.color.r, toShow.color.g, toShow.color.b, 1.0f);
            if (showText)
            {
                _activeSlotText.color = new Color(_activeSlotText.color.r, _activeSlotText.color.g, _activeSlotText.color.b, 1.0f);
            }

            callback?.Invoke();
        }

        /// <summary>
        /// Eases the old icon, and the text if hideText is set, from 1 to 0 and then deactivates
        /// them; alpha starts at 1 whatever the image's current value.
        /// </summary>
        private IEnumerator HideOldAmmoRoutine(Image toHide, bool hideText, Action callback = null)
        {
            float alpha = 1.0f;

            while (alpha > 0.001f)
            {
                alpha = Mathf.SmoothStep(alpha, 0.0f, _iconsHideSpeed * Time.deltaTime);
                toHide.color = new Color(toHide.color.r, toHide.color.g, toHide.color.b, alpha);
                if (hideText)
                {
                    _activeSlotText.color = new Color(_activeSlotText.color.r, _activeSlotText.color.g, _activeSlotText.color.b, alpha);
                }
                yield return null;
            }

            toHide.gameObject.SetActive(false);

            if (hideText)
            {
                _activeSlotText.gameObject.SetActive(false);
            }

            callback?.Invoke();
        }

        /// <summary>
        /// Sets the backdrop to its _panelAlpha colour at once and reveals it by easing fillAmount
        /// from 0 toward 1. fillAmount is never snapped to exactly 1, so it stays at the last value
        /// above 0.999.
        /// </summary>
        private IEnumerator ShowPanelRoutine(Action callback = null)
        {
            float alpha = 0.0f;
            _panelImage.color = new Color(_panelImage.color.r, _panelImage.color.g, _panelImage.color.b, _panelAlpha);

            while (alpha < 0.999f)
            {
                alpha = Mathf.SmoothStep(alpha, 1.0f, _panelShowSpeed * Time.deltaTime);
                _panelImage.fillAmount = alpha;
                yield return null;
            }

            callback?.Invoke();
        }

        /// <summary>
        /// Re-enables the slot buttons immediately, so slots can be clicked while still fading in.
        /// It then eases the shared icon alpha from 0 to 1 and snaps it to exactly 1.
        /// </summary>
        private IEnumerator ShowSlotsRoutine(Action callback = null)
        {
            _iconsLerpAlpha = 0.0f;

            _bombSlot.SetInteractible(true);
            _chainSlot.SetInteractible(true);
            _normalSlot.SetInteractible(true);

            while (_iconsLerpAlpha < 0.999f)
            {

                _iconsLerpAlpha = Mathf.SmoothStep(_iconsLerpAlpha, 1.0f, _iconsShowSpeed * Time.deltaTime);
                _bombSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
                _chainSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
                _normalSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
                yield return null;
            }

            _iconsLerpAlpha = 1.0f;
            _bombSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
            _chainSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
            _normalSlot.SetActiveImagesAlpha(_iconsLerpAlpha);
            callback?.Invoke();
        }

        /// <summary>
        /// Records the count for the next time the pop-up opens. A positive count only refreshes
        /// the button's number when bombs are active. Zero or less switches to normal ammo at once,
        /// with no fade, and raises OnTypeChaned even if normal was already active. While the
        /// pop-up is open, the bomb slot's number is updated on the spot.
        /// </summary>
        public void SetBombs(int bombsCount)
        {
            _bombsCount = bombsCount;
            if (_bombsCount > 0)
            {
                if (_type == CannonballType.Bomb)
                {
                    _activeSlotText.text = _bombsCount.ToString();
                }
            }

            else
            {
                _type = CannonballType.Normal;
                OnTypeChaned(_type);
                _activeSlotCurrentImage.gameObject.SetActive(false);
                _activeSlotText.gameObject.SetActive(false);
                _activeSlotCurrentImage = _activeSlotNormal;
                _activeSlotCurrentImage.gameObject.SetActive(true);
                _activeSlotCurrentImage.color = new Color(_activeSlotCurrentImage.color.r, _activeSlotCurrentImage.color.g, _activeSlotCurrentImage.color.b, 1.0f);

                // Moves the outline to the normal slot so the pop-up agrees with _type.
                _chosenSlot.SetChosen(false);
                _normalSlot.SetChosen(true);
                _chosenSlot = _normalSlot;
                // The outline just switched on takes the alpha the pop-up's icons have at rest; a
                // running fade sets it again on its next frame.
                _normalSlot.SetActiveImagesAlpha(_panelShown && !_lockedByAction ? 1.0f : 0.0f);

                // Slot availability is updated only while the pop-up is open; otherwise the next
                // show rebuilds it from _bombsCount.
                if (_panelShown)
                {
                    _bombSlot.SetAvailable(false);
                }
            }

            if (_panelShown)
            {
                _bombSlot.SetCount(bombsCount);
            }
        }
    }
}
