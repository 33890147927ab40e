/*
 * Tutorial steps, each a TutorialStep subclass that TutorialHandler creates, initializes with its
 * TutorialStepData and then starts. Most steps subscribe in Initialize to one game or UI event.
 * When the expected condition is met they unsubscribe and call Done or OnStepDone, which releases
 * the step and raises StepDone so the handler moves on. Some steps also change game state on entry
 * or exit, such as stopping ships, locking the camera or the shipyard scroll, or bringing back
 * battle buttons. A step that calls Done inside Initialize finishes before its Start runs, and
 * TutorialHandler.Start detects that case.
 */
using System;


using UnityEngine;

namespace DrataVia
{
    public class TutorialStep19 : TutorialStep
    {
        /// <summary>
        /// Set by the first FinishStep call, so the two events and the skip path together finish
        /// the step once.
        /// </summary>
        private bool _isDone;

        public TutorialStep19()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            // When the skipTutor preference is 1 the step finishes inside Initialize and never
            // subscribes. TutorialHandler sets that preference after an upgrade, ship purchase,
            // skip or upgrade-end event.
            if (PlayerPrefs.GetInt("skipTutor", 0) == 1)
            {
                FinishStep();
                return;
            }

            App.EventsManager.Subscribe(EventLogic.SkipStaff, OnSkipStaff);
            App.EventsManager.Subscribe(EventLogic.UpgradeTimeEnd, OnTimeEnd);
        }

        private void OnSkipStaff(object sender, EventArgs e)
        {
            FinishStep();
        }

        private void OnTimeEnd(object sender, EventArgs e)
        {
            FinishStep();
        }

        /// <summary>
        /// Shared end for both events; it unsubscribes from both because only one of them fired,
        /// then shows the main menu before raising StepDone.
        /// </summary>
        private void FinishStep()
        {
            if (!_isDone)
            {
                _isDone = true;
                App.EventsManager.UnSubscribe(EventLogic.SkipStaff, OnSkipStaff);
                App.EventsManager.UnSubscribe(EventLogic.UpgradeTimeEnd, OnTimeEnd);

                App.UI.ShowMainMenu();
                this.Done();
            }
        }
    }

    public class TutorialStep2 : TutorialStep
    {
        public TutorialStep2()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            App.EventsManager.Subscribe(EventLogic.Speed, OnSpeedChanged);
        }

        private void OnSpeedChanged(object sender, EventArgsGeneric<object[]> e)
        {
            if ((float)e.Object1[0] > 0) // только если игрок  прокручивает вперед, назад колестом не считается
            {
                // Unsubscribing before raising Speed keeps this handler from receiving its own
                // event with 2f and finishing a second time.
                App.EventsManager.UnSubscribe(EventLogic.Speed, OnSpeedChanged);

                App.EventsManager.Raise(EventLogic.Speed, new EventArgsGeneric<object[]>(new object[] { 2f }));

                this.Done();
            }
        }
    }

    public class TutorialStep20 : TutorialStep
    {
        public TutorialStep20()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            App.EventsManager.Subscribe(EventLogic.StartBattle, OnStartBattle);
        }

        /// <summary>
        /// Finishes on the first StartBattle event.
        /// </summary>
        private void OnStartBattle(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.StartBattle, OnStartBattle);

            this.Done();
        }
    }

    public class TutorialStep21 : TutorialStep
    {
        public TutorialStep21()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            // The step subscribes to its own StepDone, so its handler runs however the step ends,
            // whether by RepairHull or by the handler's next or skip events. Both subscriptions
            // come before base.Initialize, and the player's ship is then stopped for the length of
            // the step.
            App.EventsManager.Subscribe(EventLogic.RepairHull, OnRepairHull);
            StepDone += OnStepDone;

            base.Initialize(data);

            if (App.PlayersHolder != null &&
                App.PlayersHolder.SelfShip)
            {
                App.PlayersHolder.SelfShip.StopShip();
            }
        }

        private void OnRepairHull(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.RepairHull, OnRepairHull);

            // Calls the base OnStepDone overload, which releases the step and raises StepDone,
            // reaching both the handler below and TutorialHandler.
            OnStepDone();
        }

        /// <summary>
        /// Runs on StepDone: the player's ship moves again and every other ship is set to
        /// BotState.Stopped.
        /// </summary>
        private void OnStepDone(object sender, EventArgs e)
        {
            StepDone -= OnStepDone;

            if (App.PlayersHolder != null && App.PlayersHolder.SelfShip)
            {
                App.PlayersHolder.SelfShip.StartShip();
            }

            foreach (var ship in App.PlayersHolder.AllShips)
            {
                if (ship != App.PlayersHolder.SelfShip)
                {
                    ship.Player.SetState(BotState.Stopped);
                }
            }
        }
    }

    public class TutorialStep22 : TutorialStep
    {
        public TutorialStep22()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            App.EventsManager.Subscribe(EventLogic.CollectReward, OnReward);
        }

        /// <summary>
        /// Collecting the reward unlocks the camera and brings back the zoom and fire buttons
        /// before the step finishes.
        /// </summary>
        private void OnReward(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.CollectReward, OnReward);

            App.ShipCamera.Unlock();
            App.UI.Battle.ShowZoomButton(true);
            App.UI.Battle.ShowFireButton(true);

            this.Done();
        }
    }

    public class TutorialStep23 : TutorialStep
    {
        /// <summary>
        /// Shipyard key whose price decides whether the step can finish.
        /// </summary>
        private const string KEY = "ship_10_buy";

        public TutorialStep23()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            // Continues only for a player with exactly one ship. If the shipyard lists KEY and its
            // price can already be paid, the step finishes at once; otherwise it waits for player
            // data updates. Any other ship count, or a missing key, ends the whole tutorial
            // through TutorialHandler.CloseAllTutorial.
            if (App.Backend.PlayerData.Player.Ships.Count == 1)
            {
                if (App.Backend.Shipyard.ContainsKey(KEY))
                {
                    var shipYardData = App.Backend.Shipyard[KEY];

                    if (shipYardData.Price.Check(App.Backend.PlayerData))
                    {
                        Done();
                    }
                    else
                    {
                        App.Backend.PlayerData.OnUpdate += OnPlayerDataUpdate;
                    }
                }
                else
                {
                    CloseAllTutorial();
                }
            }
            else
            {
                CloseAllTutorial();
            }
        }

        private void CloseAllTutorial()
        {
            App.TutorialHandler.CloseAllTutorial();
        }

        /// <summary>
        /// Re-checks the price on each player data update; the subscription stays until the price
        /// can be paid.
        /// </summary>
        private void OnPlayerDataUpdate(string data)
        {
            var shipYardData = App.Backend.Shipyard[KEY];

            if (shipYardData.Price.Check(App.Backend.PlayerData))
            {
                App.Backend.PlayerData.OnUpdate -= OnPlayerDataUpdate;

                Done();
            }
        }
    }

    public class TutorialStep24 : TutorialStep
    {
        public TutorialStep24()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            App.UI.StateChanged += OnStateChanged;
        }

        private void OnStateChanged(object sender, EventArgsGeneric<UIRoot.UIState> e)
        {
            // Every UI state but ShipYard is ignored.
            if (e.Object1 == UIRoot.UIState.ShipYard)
            {
                App.UI.StateChanged -= OnStateChanged;

                this.Done();
            }
        }
    }

    public class TutorialStep25 : TutorialStep
    {
        public TutorialStep25()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            App.EventsManager.Subscribe(EventLogic.ClickShip, OnClickShip);

            // The shipyard scroll stays locked until the expected ship is clicked.
            App.UI.ShipYard.LockScroll();
        }

        private void OnClickShip(object sender, EventArgsGeneric<object[]> e)
        {
            // The first element of the event arguments is the ship id. Only id 10 counts; a click
            // on another ship keeps the step waiting.
            if ((int)e.Object1[0] == 10)
            {
                App.EventsManager.UnSubscribe(EventLogic.ClickShip, OnClickShip);
                App.UI.ShipYard.UnLockScroll();

                this.Done();
            }
        }
    }

    public class TutorialStep26 : TutorialStep
    {
        public TutorialStep26()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            Debug.Log("<b>SHIPS ##########  </b>" + App.Backend.PlayerData.Player.Ships.Count);

            // With exactly one ship the step waits for a purchase; with any other count it
            // finishes at once from Initialize.
            if (App.Backend.PlayerData.Player.Ships.Count == 1)
            {
                App.EventsManager.Subscribe(EventLogic.BuyShip, OnBuyShip);
            }
            else
            {
                Done();
            }
        }

        private void OnBuyShip(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.BuyShip, OnBuyShip);

            Done();
        }
    }

    /// <summary>
    /// With no overrides, the step finishes only when Done or Skip is called from outside, for
    /// example through TutorialHandler's TutorialNext or TutorialSkip events.
    /// </summary>
    public class TutorialStep27 : TutorialStep
    {
        public TutorialStep27()
        {
        }
    }

    /// <summary>
    /// Same base-only behavior as TutorialStep27.
    /// </summary>
    public class TutorialStep28 : TutorialStep
    {
        public TutorialStep28()
        {
        }
    }

    public class TutorialStep3 : TutorialStep
    {
        public TutorialStep3()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            App.EventsManager.Subscribe(EventLogic.TutorArea, OnTutorialArea);
        }

        /// <summary>
        /// Entering the tutorial area halts every ship, the player's included, and zeroes each
        /// player's _speed before the step finishes.
        /// </summary>
        private void OnTutorialArea(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.TutorArea, OnTutorialArea);

            foreach (var ship in App.PlayersHolder.AllShips)
            {
                ship.StopShip();
                ship.Player._speed = 0;
            }

            this.Done();
        }

        /// <summary>
        /// Also unsubscribes here because TutorialHandler.Revert calls Release without the step
        /// finishing.
        /// </summary>
        public override void Release()
        {
            base.Release();

            App.EventsManager.UnSubscribe(EventLogic.TutorArea, OnTutorialArea);
        }
    }

    public class TutorialStep4 : TutorialStep
    {
        private float _startShipAngle;

        public TutorialStep4()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            // The camera is unlocked so the player can rotate it, and each rotation change is
            // checked.
            App.ShipCamera.Unlock();
            App.ShipCamera.RotationChanged += OnRotationChanged;
            _startShipAngle = App.ShipCamera.OrbitX;
        }

        private void OnRotationChanged(object sender, EventArgs e)
        {
            // Finishes only while OrbitX is strictly between 40 and 50: 45 passes, but 40 and 50
            // do not. The camera is locked again before the step finishes.
            if (App.ShipCamera.OrbitX > 40f && App.ShipCamera.OrbitX < 50f)
            {
                App.ShipCamera.RotationChanged -= OnRotationChanged;
                App.ShipCamera.Lock();

                OnStepDone();
            }
        }
    }

    public class TutorialStep5 : TutorialStep
    {
        public TutorialStep5()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            App.UI.Battle.ShowFireButton(true);
            base.Initialize(data);

            App.EventsManager.Subscribe(EventLogic.Fire, OnFireChanged);
        }

        private void OnFireChanged(object sender, EventArgs e)
        {
            App.EventsManager.UnSubscribe(EventLogic.Fire, OnFireChanged);

            App.ShipCamera.Unlock();

            // Walks AllShips in order. The first ship other than the player's is set to GoShooting
            // and the loop stops; the player's ship is started only when it comes before that
            // ship. With [self, botA, botB] the player's ship starts and botA shoots; with [botA,
            // self] only botA changes.
            foreach (var item in App.PlayersHolder.AllShips)
            {
                if (item != App.PlayersHolder.SelfShip)
                {
                    Debug.Log("Activate SHIP ");
                    item.Player.SetState(BotState.GoShooting);

                    break;
                }
                else
                {
                    App.PlayersHolder.SelfShip.StartShip();
                }
            }

            Done();
        }
    }

    public class TutorialStep6 : TutorialStep
    {
        public TutorialStep6()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            // The health handler is attached only when a player ship exists; without one, nothing
            // in this step finishes it.
            if (App.PlayersHolder != null && App.PlayersHolder.SelfShip != null)
            {
                App.PlayersHolder.SelfShip.HealthChanged += OnHealthChanged;
            }
        }

        /// <summary>
        /// The first health change of the player's ship reveals the hull and sails panel and the
        /// buff display.
        /// </summary>
        private void OnHealthChanged(object sender, EventArgs e)
        {
            App.PlayersHolder.SelfShip.HealthChanged -= OnHealthChanged;
            App.UI.HullSails.Show();
            App.UI.Battle.ShowBuffs(true);

            OnStepDone();
        }
    }

    public class TutorialStep7 : TutorialStep
    {
        public TutorialStep7()
        {
        }

        public override void Initialize(TutorialStepData data)
        {
            base.Initialize(data);

            // ShipDeath is a static event, so the death of any ship finishes the step.
            Ship.ShipDeath += OnShipDeath;

            // Applies 500 hull hits of value 10 with bomb cannonballs from the player to the first
            // ship that is not the player's, then stops. Player ids are cast to byte for the hit
            // call.
            foreach (var ship in App.PlayersHolder.AllShips)
            {
                if (ship != App.PlayersHolder.SelfShip)
                {
                    for (int i = 0; i < 500; ++i)
                        App.Match.Battle.Actions.Hit(
                            (byte)App.PlayersHolder.SelfPlayer.Id,
                            (byte)ship.Player.Id,
                            Warship.Runtime.Entity.Plain.PartType.Hull,
                            10,
                            Warship.Runtime.Entity.Plain.CannonballType.Bomb);
                    break;
                }
            }
        }

        private void OnShipDeath(object sender, EventArgsGeneric<Ship> e)
        {
            Ship.ShipDeath -= OnShipDeath;

            OnStepDone();
        }

        /// <summary>
        /// Unsubscribes so that a reverted step stops listening to the static event.
        /// </summary>
        public override void Release()
        {
            Ship.ShipDeath -= OnShipDeath;
        }
    }

    public class TutorialStep8 : TutorialStep
    {
        public TutorialStep8()
        {
        }
    }

    public class TutorialStep9 : TutorialStep
    {
        public TutorialStep9()
        {
        }
    }
}
