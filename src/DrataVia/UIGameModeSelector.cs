/*
 * Game mode menu that binds up to three mode buttons and a back button, which returns to the main
 * menu.
 */
namespace DrataVia
{
    using UnityEngine;
    using UnityEngine.UI;

    public class UIGameModeSelector : BaseUI
    {
        [SerializeField]
        private Button[] _btnModes;

        [SerializeField]
        private Button _btnBack;

        protected override void OnSpawn()
        {
            // Each button's array index is its binding id. The index comes back in key.val and is
            // passed to App.GoToBattle. Buttons beyond the third stay unbound.
            for (int v = 0, l = UnityEngine.Mathf.Min(3, _btnModes.Length); v < l; v++)
            {
                App.UIManager.Bind(_btnModes[v], UIEnums.UIGameModeSelector_Click, this.OnClick, null, v, true);
            }

            App.UIManager.Bind(_btnBack, UIEnums.UIGameModeSelector_Back, this.OnClickBack, null);
        }

        private void OnClickBack()
        {
            App.UI.ShowMainMenu();
        }

        private void OnClick(ComplexKey<UIEnums, int> key)
        {
            App.GoToBattle(key.val);
        }
    }
}
