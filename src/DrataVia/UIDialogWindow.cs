/*
 * Reusable modal dialog that can show a plain message, a yes/no question, a message with a link
 * button, or a list of rewards. Each Show method shows the window, picks its buttons through a
 * helper that first hides all of them, fills the text and attaches any callbacks from the caller.
 * OnShow hooks every button and the background to Hide. Hiding clears the text and reward views,
 * removes every listener and hides all buttons, so callbacks from one dialog do not carry over to
 * the next.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIDialogWindow : BaseUI
    {
        [SerializeField] private GameObject _textMessage;
        [SerializeField] private Text _descriptionTextMessage;
        [SerializeField] private GameObject _rewardMessage;
        [SerializeField] private Text _descriptionRewardMessage;
        [SerializeField] private UIResorceView _resources;

        [SerializeField] private Button _yesBtn;

        [SerializeField] private Button _linkBtn;
        [SerializeField] private Text _linkTxt;
        [SerializeField] private Button _closeBtn;
        [SerializeField] private Text _closeTxt;

        [SerializeField] private Button backgroudButton;

        private void OnEnable()
        {
            _rewardMessage.SetActive(false);
        }

        /// <summary>
        /// Each of these buttons, and a tap on the background, closes the dialog. Callbacks from
        /// the caller run on the same buttons alongside Hide.
        /// </summary>
        protected override void OnShow()
        {
            _yesBtn.onClick.AddListener(Hide);
            _closeBtn.onClick.AddListener(Hide);
            _linkBtn.onClick.AddListener(Hide);
            backgroudButton.onClick.AddListener(Hide);
        }

        /// <summary>
        /// Adds one resource view per reward, showing its value and icon. An empty list shows only
        /// the description.
        /// </summary>
        public void ShowRewardMessage(string description, List<IRewardView> rewardView)
        {
            Show();
            ShowMessageBtn();
            _rewardMessage.SetActive(true);
            _descriptionRewardMessage.text = description;

            for (int i = 0; i < rewardView.Count; i++)
            {
                _resources.View(rewardView[i].GetValue().ToString(), rewardView[i].GetIcon());
            }
        }

        public void ShowRewardMessage(string description, List<IRewardView> rewardView, UnityAction closeCallback)
        {
            ShowRewardMessage(description, rewardView);

            // closeCallback is attached only to the close button, so closing with a background tap
            // does not run it.
            _closeBtn.onClick.AddListener(closeCallback);
        }

        public void ShowQuestion(string description, UnityAction yesCallback, UnityAction cancel = null)
        {
            Show();
            ShowQuestionBtn();
            _textMessage.SetActive(true);

            _yesBtn.onClick.AddListener(yesCallback);

            // Without a cancel callback, the close button keeps the localised "no" label from
            // ShowQuestionBtn and only hides the dialog.
            if(cancel != null)
            {
                _closeTxt.text = Boot.Localization.Get("dialog_window_close");
                _closeBtn.onClick.AddListener(cancel);
            }
            _descriptionTextMessage.text = description; 
        }

        public void ShowMessage(string description)
        {
            Show();
            ShowMessageBtn();
            _textMessage.SetActive(true);
            _descriptionTextMessage.text = description;
        }

        /// <summary>
        /// labelLinkBtn becomes the link button's caption, and linkCallback runs on that button
        /// together with Hide.
        /// </summary>
        public void ShowMessageLink(string description, string labelLinkBtn, UnityAction linkCallback)
        {
            Show();
            ShowLinkBtn();

            _linkBtn.onClick.AddListener(linkCallback);

            _linkTxt.text = labelLinkBtn;

            _textMessage.SetActive(true);
            _descriptionTextMessage.text = description;
        }


        /// <summary>
        /// RemoveAllListeners also removes the Hide handlers, which OnShow attaches again.
        /// </summary>
        protected override void OnHide()
        {
            _textMessage.SetActive(false);
            _rewardMessage.SetActive(false);

            _yesBtn.onClick.RemoveAllListeners();
            _linkBtn.onClick.RemoveAllListeners();
            _closeBtn.onClick.RemoveAllListeners();
            backgroudButton.onClick.RemoveAllListeners();
            _resources.DeInit();
            HideAllBtn();
        }

        private void ShowMessageBtn()
        {
            HideAllBtn();
            _closeBtn.gameObject.SetActive(true);
            // "OK" is fixed text, not a localisation key.
            _closeTxt.text = "OK";
        }

        private void ShowLinkBtn()
        {
            HideAllBtn();
            _linkBtn.gameObject.SetActive(true);
            _closeBtn.gameObject.SetActive(true);
            _closeTxt.text = Boot.Localization.Get("dialog_window_close");
        }

        private void ShowQuestionBtn()
        {
            HideAllBtn();
            _yesBtn.gameObject.SetActive(true);
            _closeBtn.gameObject.SetActive(true);
            _closeTxt.text = Boot.Localization.Get("dialog_window_no");
        }

        private void HideAllBtn()
        {
            _yesBtn.gameObject.SetActive(false);
            _linkBtn.gameObject.SetActive(false);
            _closeBtn.gameObject.SetActive(false);

        }
    }
}
