/*
 * Binds the skip button through App.UIManager to a lambda that returns at once, so a press runs no
 * handler code of its own; the window adds nothing else to BaseUI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UISkipDeath:BaseUI
    {
        #region Serialized fields
        [SerializeField]
        private Button skip;
        #endregion
        /// <summary>
        /// Привзяка метода к кнопке без закрытия окна
        /// </summary>
        protected override void OnSpawn()
        {
            App.UIManager.Bind(
            skip,
            UIEnums.UISkipDeath_skip,
            () =>
            {
                return;
            }
            
            );
        }
    }
}
