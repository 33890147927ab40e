/*
 * Shows the stats of the player's current ship, with bonuses from the equipped skin folded in.
 * UpDateShipYardStatsFunc rebuilds the display from scratch on each call. It loads base values
 * into a fresh UIShipInfo, derives one bonus per stat from the skin's ship effects, then writes
 * the rounded totals to the text fields. It runs again when the panel is shown, on every
 * player-data update, and whenever UIShipYardStats.ShipYardStatsUpdate fires. Those two
 * subscriptions are made in OnSpawn and removed in OnDespawn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models.Data.Effects;

namespace DrataVia
{
    [Serializable]
    public class UIShipStats : BaseUI
    {
        public delegate void upDateShipYardStats(int id);
        /// <summary>
        /// Static broadcast of a ship id. It starts with an empty handler, so its invocation list
        /// is not null before anyone subscribes.
        /// </summary>
        public static event upDateShipYardStats OnShipYardStatsUpdate = (a) => { };

        [Header("Text Fields")]
        public Text nameOfShip;

        public Text numberOfMainGuns;
        [SerializeField] private Text mainCannonReload;
        [SerializeField] private Text mainCannonDistance;
        public Text numberOfSupportGuns;
        [SerializeField] private Text supportCannonReload;
        [SerializeField] private Text supportCannonDistance;

        public Text hullStrength;
        public Text dmg;
        public Text speed;
        public Text handWheel;

        [Header("Buttons")]
        public Tapper upgradeButton;

        private int shipID;
        private UIShipInfo shipinfo;

        /// <summary>
        /// Each bonus is base × effect value, and the total shown is base + bonus. Example: hull
        /// 1000 with a "health" value of 0.1 gives hpEffect 100, so 1100 is shown. Ships the player
        /// does not own, and skins whose effect is not an AndEffect, get no bonuses and show base
        /// values.
        /// </summary>
        public void UpDateShipYardStatsFunc(int id)
        {
            shipID = id;
            shipinfo = new UIShipInfo();
            shipinfo.SetShipForUI(id);
            shipinfo.CurrentDmg(id);

            double hpEffect = 0;
            double dmgEffect = 0;
            double speedEffect = 0;
            double handWheelEffect = 0;
            double distanceEffect = 0;
            double distanceSupportEffect = 0;
            double mainCannonReloadEffect = 0;
            double supportCannonReloadEffect = 0;


            if (App.Backend.PlayerData.Player.Ships.ContainsKey(id))
            {
                var andEffect = App.Backend.EffectsData.Skins[App.Backend.PlayerData.Player.Ships[id].Skin].Effect as AndEffect;

                if (andEffect != null)
                {
                    for (var i = 0; i < andEffect.Effects.Count; i++)
                    {
                        // Only effects typed "ship" carry stat bonuses. Zero-valued ones are
                        // skipped because they would add nothing.
                        if (andEffect.Effects[i].Type != "ship")
                            continue;

                        var skinEffect = andEffect.Effects[i] as ShipEffect;

                        if (skinEffect.Value == 0)
                            continue;

                        // Each case assigns rather than adds, so if a skin lists the same kind
                        // twice, the later value replaces the earlier one. "range" and "reload"
                        // scale the main and support cannons together.
                        switch (skinEffect.Kind)
                        {
                            case "damage":
                                dmgEffect = shipinfo.dmgSummary * skinEffect.Value;
                                break;
                            case "health":
                                hpEffect = shipinfo.hullStrenght * skinEffect.Value;
                                break;
                            case "maxspeed":
                                speedEffect = shipinfo.maxSpeed * skinEffect.Value;
                                break;
                            case "turntime":
                                handWheelEffect = shipinfo.handWheel * skinEffect.Value;
                                break;
                            case "range":
                                distanceEffect = shipinfo.distanceOfCurrentCannons * skinEffect.Value;
                                distanceSupportEffect = shipinfo.distanceOfCurrentSupportCannons * skinEffect.Value;
                                break;
                            case "reload":
                                mainCannonReloadEffect = shipinfo.reloadOfCurrentCannons * skinEffect.Value;
                                supportCannonReloadEffect = shipinfo.reloadOfCurrentSupportCannons * skinEffect.Value;
                                break;
                        }
                    }
                }
            }

            nameOfShip.text = shipinfo.nameOfShip;
            numberOfMainGuns.text = shipinfo.countOfCannons.ToString();
            numberOfSupportGuns.text = shipinfo.numberOfSupportGuns.ToString();
            // Hull and damage are shown as whole numbers, speed and turning to one decimal, and
            // ranges and reloads to two. Math.Round uses banker's rounding by default, so 2.5
            // becomes 2.
            hullStrength.text = Math.Round(shipinfo.hullStrenght + hpEffect).ToString();
            dmg.text = Math.Round(shipinfo.dmgSummary + dmgEffect).ToString();
            speed.text = Math.Round(shipinfo.maxSpeed + speedEffect, 1).ToString();
            handWheel.text = Math.Round(shipinfo.handWheel + handWheelEffect, 1).ToString();

            mainCannonDistance.text = Math.Round(shipinfo.distanceOfCurrentCannons + distanceEffect, 2).ToString();
            mainCannonReload.text = Math.Round(shipinfo.reloadOfCurrentCannons + mainCannonReloadEffect, 2).ToString();
            supportCannonDistance.text = Math.Round(shipinfo.distanceOfCurrentSupportCannons + distanceSupportEffect, 2).ToString();
            supportCannonReload.text = Math.Round(shipinfo.reloadOfCurrentSupportCannons + supportCannonReloadEffect, 2).ToString();

               }



        /// <summary>
        /// The path is ignored: any player-data change refreshes the stats for
        /// App.Backend.CurrentShip.
        /// </summary>
        private void UpdateTest(string path)
        {
            UpDateShipYardStatsFunc(App.Backend.CurrentShip);
        }

        protected override void OnShow()
        {
            UpDateShipYardStatsFunc(App.Backend.CurrentShip);
        }

        private void UpgradeButtonFunc()
        {
            App.UI.ShowWorkshop();
        }

        /// <summary>
        /// Passes the id to every subscriber of this class's own event.
        /// </summary>
        public static void OnShipYardStatsUpdateTrigger(int id)
        {
            if (OnShipYardStatsUpdate != null)
            {
                OnShipYardStatsUpdate(id);
            }
        }

        protected override void OnSpawn()
        {
            App.UIManager.Bind(upgradeButton, UIEnums.UIShipStats_upgradeButton, UpgradeButtonFunc);

            // This handler is removed in OnDespawn, so it does not stay attached to the static event
            // after despawn.
            UIShipYardStats.ShipYardStatsUpdate += UpDateShipYardStatsFunc;


            // Every player-data update, whatever its path, refreshes the panel through
            // OnPlayerDataUpdate and UpdateTest.
            App.Backend.PlayerData.OnUpdate += OnPlayerDataUpdate;
        }

        protected override void OnDespawn()
        {
            UIShipYardStats.ShipYardStatsUpdate -= UpDateShipYardStatsFunc;
            App.Backend.PlayerData.OnUpdate -= OnPlayerDataUpdate;
        }

        void OnPlayerDataUpdate(string path)
        {
            UpdateTest(path);
        }
    }
}
