/*
 * Collects a login and password and raises OnLogin when both are filled, either from the button or
 * at once in Init if the fields already hold text; otherwise an error text is shown. Subscribers
 * read the values through Login and Password.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UILogin : BaseUIBehaviour
    {
        [SerializeField] InputField inputLogin;
        [SerializeField] InputField inputPassword;
        [SerializeField] Tapper tapLogin;
        [SerializeField] Text textError;

        /// <summary>
        /// Starts with an empty handler, so raising it without subscribers does not throw.
        /// </summary>
        public event Action OnLogin = () => { };

        public string Login => inputLogin.text;
        public string Password => inputPassword.text;

        public void SetError(string err) => textError.text = err;

        public void Init()
        {
            SetError(string.Empty);

            App.UIManager.Bind(tapLogin, UIEnums.UILogin_OnClick, OnClick);

            Enable();

            if (!string.IsNullOrEmpty(inputLogin.text) && !string.IsNullOrEmpty(inputPassword.text))
            {
                OnLogin();
            }
        }

        void OnClick()
        {
            if (string.IsNullOrEmpty(inputLogin.text) || string.IsNullOrEmpty(inputPassword.text))
            {
                SetError("Login or Password is empty");
                return;
            }

            OnLogin();
        }
    }
}
