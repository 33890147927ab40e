/*
 * During the first tutorial battle, locks the camera and hides most battle UI once the battle
 * starts, and stops every bot ship once ships start. Each handler unsubscribes itself, so each
 * runs only once.
 */
namespace DrataVia
{
    public class TutorialStep1 : TutorialStep
    {
        public override void Initialize(TutorialStepData data)
        {
            App.Match.BattleStarted += OnMatchStarted;
            base.Initialize(data);
            App.PlayersHolder.ShipsStarted += OnShipsStarted;
        }


        private void OnMatchStarted(object sender, System.EventArgs e)
        {
            App.Match.BattleStarted -= OnMatchStarted;
            App.ShipCamera.Lock();
            App.UI.MiniMap.Hide();
            App.UI.Match.Hide();
            App.UI.SettingsBattle.Hide();
            App.UI.HullSails.Hide();
            App.UI.Battle.ShowBuffs(false);
            App.UI.Battle.ShowZoomButton(false);
            App.UI.Battle.ShowFireButton(false);
        }
        private void OnShipsStarted(object sender, System.EventArgs e)
        {
            App.PlayersHolder.ShipsStarted -= OnShipsStarted;
            foreach (var o in App.PlayersHolder.AllShips)
            {
                // Every ship except the player's own is put into the Stopped bot state.
                if (o != App.PlayersHolder.SelfShip)
                {
                    o.Player.SetState(BotState.Stopped);
                }
            }
        }

    }
}
