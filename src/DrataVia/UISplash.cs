/*
 * Splash screen showing the app version and a background image, with a button to continue. Awake
 * hides and binds the button. SetWaitUser shows it with a continuation, OnButton runs that
 * continuation once, and SetLoadingComplete reveals the optional full progress bar along with the
 * button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UISplash : BaseUIBehaviour
    {
        [SerializeField] List<Sprite> images;
        [SerializeField] Image image;
        [SerializeField] Text version;
        [SerializeField] Text loading;
        [SerializeField] Button button;
        [SerializeField] Image fullProgressbarImage;

        Action callback;

        void Awake()
        {
            version.text = Application.version;
            SetInitLoading();
            // The parameterless handler selects the overload that only logs on a duplicate key, so
            // a second instance's button stays unbound.
            App.UIManager.Bind(button, UIEnums.UISplash_button, OnButton, null);
        }

        public void SetInitLoading()
        {
            callback = null;
            button.gameObject.SetActive(false);
            if (null != fullProgressbarImage)
                fullProgressbarImage.gameObject.SetActive(false);
        }

        public void SetLoading()
        {
            // Clears any pending continuation, so presses do nothing until SetWaitUser supplies
            // another.
            callback = null;
            button.gameObject.SetActive(false);
            if (null != fullProgressbarImage)
                fullProgressbarImage.gameObject.SetActive(false);
        }

        public void SetWaitUser(Action _callback)
        {
            callback = _callback;
            button.gameObject.SetActive(true);
        }

        void OnButton()
        {
            if (null == callback)
                return;
            // The callback is cleared before it runs. Repeated presses therefore fire it once, and
            // a callback that calls SetWaitUser keeps its new continuation.
            var a = callback;
            callback = null;
            a();
        }

        public void SetShow(bool show)
        {
            SetEnabled(show);
            if (show)
            {
                // A new sprite is chosen from the images list on every show.
                image.sprite = images.RandomElement();
            }
        }

        public void SetLoadingComplete()
        {
            if (null != fullProgressbarImage)
                fullProgressbarImage.gameObject.SetActive(true);
            button.gameObject.SetActive(true);
        }
    }
}
