/*
 * Header with a fight button and a cheats button exposed to other code. On spawn the fight tapper
 * is bound to go to battle and then raise StartBattle, and each show makes it interactable again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIMainHeader : BaseUI
    {
        [Header("Buttons")]
        [SerializeField] Tapper tapFight;
        [SerializeField] Button tapCheats;

        public Button TapCheats => tapCheats;

        protected override void OnShow()
        {
            base.OnShow();

            tapFight.interactable = true;
        }

        protected override void OnSpawn()
        {
            App.UIManager.Bind(tapFight, UIEnums.UIMainHeader_StartBattle, () =>
            {
                App.GoToBattle(1);

                App.EventsManager.Raise(EventLogic.StartBattle);
            });
        }
    }
}
