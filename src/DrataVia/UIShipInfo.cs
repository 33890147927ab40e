/*
 * Collects the display data for one warship into public fields. It draws on the ship catalog in
 * App.Backend.Ships, the Shipyard shop and the player's data. SetShipForUI is the entry point: it
 * fills the price and unlock fields, stops early for fake ships, and otherwise fills upgrade
 * levels, speed, turn time, cannon stats, gun count and a damage summary. The methods share state
 * through the fields: SetNextAndCurrentLvlsOfUpgrades writes the current and next level fields,
 * and SetDmgReloadSpeedHandWheel, CurrentDmg and the price methods then read them as indexes. So
 * for a given ship, the level method must run before the others.
 */
namespace DrataVia {
    using Warship.Models.Prices;
    using Warship;
    using System.Collections.Generic;
    using UnityEngine;
    using Warship.Models.Data.Ship;
    using Common.Models.Price;
    using Warship.Models.Conditions;
    using Warship.Models.Rewards;
    using Common.Client.Data;
    using System;
    using Warship.Models.Data.Market;

    /// <summary>
    /// A plain holder class with no constructor logic. Every value stays at its default until
    /// SetShipForUI or one of the setter methods runs. Each later call overwrites only the fields
    /// its branch reaches, so fields a branch skips keep the previous ship's values.
    /// </summary>
    public class UIShipInfo {

        /// <summary>
        /// Used both as an index into the App.Backend.Ships list and as a key into the player's
        /// Ships collection.
        /// </summary>
        [SerializeField]
        public int shipID;
        [SerializeField]
        public int rank;
        [SerializeField]
        public int category;
        /// <summary>
        /// Copied from the catalog Name through SetName.
        /// </summary>
        public string nameOfShip;
        /// <summary>
        /// The left firing sector's cannon count doubled, plus the front and back counts; the right
        /// sector is not read.
        /// </summary>
        public int countOfCannons;
        /// <summary>
        /// Taken from the Count of the catalog Support entry for the ship.
        /// </summary>
        public int numberOfSupportGuns;

        /// <summary>
        /// The Health of the hull level the player has reached, or of level 0 when the player does
        /// not own the ship.
        /// </summary>
        public int hullStrenght;
        /// <summary>
        /// Rounded to two decimals for owned ships; taken unrounded from sail level 0 otherwise.
        /// </summary>
        public float maxSpeed;
        /// <summary>
        /// The handwheel TurnTime divided by 1000 and rounded to one decimal, so a TurnTime of 2340
        /// gives 2.3.
        /// </summary>
        public float handWheel;

        [Header("Conditions, Price, Rewards")]
        public int shipPrice;
        /// <summary>
        /// The localized price text of the purchase product, filled only for "real" prices when a
        /// product is found.
        /// </summary>
        public string shipPremiumPrice;
        /// <summary>
        /// Holds the Kind of a chest or money price, or the literal "real".
        /// </summary>
        public string shipPriceType;
        /// <summary>
        /// True when the shop item has no condition, otherwise the result of checking the condition
        /// against the player data.
        /// </summary>
        public bool unLockedShip;
        /// <summary>
        /// Reset to -1 on each price check and replaced only when the condition is a PartCondition.
        /// </summary>
        public int conditionShipID;
        /// <summary>
        /// The condition's Type string, or "noCondition" when the shop item carries no condition.
        /// </summary>
        public string conditionType;
        /// <summary>
        /// Written only for a PartCondition; any other condition keeps the previous value.
        /// </summary>
        public int conditionLevel;

        /// <summary>
        /// The Model of the ShipBuyReward attached to the ship's shop item.
        /// </summary>
        public int rewardID;

        [Space(2)]
        [Header("Cannons Current Lvl and Dmg")]
        public int currentft42Lvl;
        public int currentft42lvlRange;
        public int currentft42LvlReload;

        public int currentft36Lvl;
        public int currentft36lvlRange;
        public int currentft36LvlReload;

        /// <summary>
        /// Each stat is read from the catalog at the level stored in the matching level field.
        /// Damage and reload are rounded to two decimals, so 12.3456 becomes 12.35; range is the
        /// Maximum value.
        /// </summary>
        public float currentft36Dmg;
        public int currentft36Range;
        public float currentft36Reload;

        public float currentft42Dmg;
        public int currentft42Range;
        public float currentft42Reload;

        public float currentft14Dmg;
        public int currentft14Range;
        public float currentft14Reload;
        

        /// <summary>
        /// These lvl fields copy the player's own upgrade levels. SetNextAndCurrentLvlsOfUpgrades
        /// fills them; CurrentDmg and SetDmgReloadSpeedHandWheel use them as indexes.
        /// </summary>
        public int lvlDmgft36;
        public int lvlRangeft36;
        public int lvlReloadft36;

        public int lvlDmgft42;
        public int lvlRangeft42;
        public int lvlReloadft42;

        public int lvlDmgFalconft8;
        public int lvlRangeFalconft8;
        public int lvlReloadFalconft8;

        public int lvlDmgPremiumFalconft14;
        public int lvlRangePremiumFalconft14;
        public int lvlReloadPremiumFalconft14;

        [Header("Cannon upgrades")]
        public int nextLvldmgft36;
        public int nextLvlrangeft36;
        public int nextLvlreloadft36;

        public int nextLvldmgft42;
        public int nextLvlrangeft42;
        public int nextLvlreloadft42;

        public int nextLvldmgft8;
        public int nextLvlrangeft8;
        public int nextLvlreloadft8;
        
        public int nextLvldmgft14;
        public int nextLvlrangeft14;
        public int nextLvlreloadft14;

        [Header("Staff upgrades")]
        public int nextLvlHull;
        public int nextLvlSail;
        public int nextLvlHandWheel;
        /// <summary>
        /// Read from the Level property of the player's upgrade. SetDmgReloadSpeedHandWheel uses
        /// the sail and handwheel values as indexes.
        /// </summary>
        public int currentLvlHull;
        public int currentLvlSail;
        public int currentLvlHandWheel;

        /// <summary>
        /// These are counts of catalog levels, not last indexes. A hull with five levels stores 5,
        /// and its highest index is 4.
        /// </summary>
        public int maxLvlHull;
        public int maxLvlSail;
        public int maxLvlHandWheel;
        
        public int nextLvlSailCost;
        public int nextHandWheelCost;

        /// <summary>
        /// The rounded damage estimate computed at the end of SetShipForUI from main cannon damage,
        /// left sector cannons and reload.
        /// </summary>
        public float dmgSummary;
        /// <summary>
        /// Written by SetDmgReloadSpeedHandWheel from whichever main cannon the player has
        /// installed, or from ft36 level 0 for ships the player does not own.
        /// </summary>
        public float dmgOfCurrentCannons;
        public float distanceOfCurrentCannons;
        public float reloadOfCurrentCannons;

        /// <summary>
        /// Filled only for owned ships whose installed support cannon is ft8 or ft14. The range
        /// here is the Effective value, not Maximum.
        /// </summary>
        public float distanceOfCurrentSupportCannons;
        public float reloadOfCurrentSupportCannons;

        public bool premium;
        /// <summary>
        /// Recomputed on each SetShipForUI call for a non-fake ship.
        /// </summary>
        public bool playerOwnThisShip;

        /// <summary>
        /// A direct cast of the catalog NationId to the enum, so the numeric values must line up.
        /// </summary>
        public ShipNationsData.OriginCountry OriginCountry;

        /// <summary>
        /// Set from the catalog Fake flag. When true, SetShipForUI stops right after the price and
        /// condition data.
        /// </summary>
        public bool IsFake { get; private set; }

        private static Dictionary<string, int> typeNameOfUpgradesForArrayOnShips;
        private static Dictionary<string, int> typeNameOfMoneyInArrayOnUpgrades;

        /// <summary>
        /// Looks up the ship's buy item in the Shipyard shop and fills the price, unlock condition
        /// and reward fields. If the key is missing, nothing is written and all these fields keep
        /// their previous values.
        /// </summary>
        public void CheckShipPriceAndCondition(int id) {
            Shop shop = App.Backend.Shipyard;

            // For id 7 the key is "ship_7_buy".
            string key = string.Format("ship_{0}_buy", id);
            if (shop.ContainsKey(key)) {
                ShopItem shopItem = shop[key];
                if (shopItem.Price != null) {
                    // The cast in each case depends on the Type string matching the concrete price
                    // class. A price type not listed here changes no price field.
                    switch (shopItem.Price.Type) {
                        case "chest":
                            // A chest price has no numeric cost, so -1 stands in for the amount.
                            shipPrice = -1;
                            shipPriceType = (shopItem.Price as ChestPrice).Kind;
                            break;
                        case "money":
                            shipPrice = (shopItem.Price as MoneyPrice).Value;
                            shipPriceType = (shopItem.Price as MoneyPrice).Kind;
                            break;
                        case "real":
                            shipPriceType = "real";
                            // For "real" prices only the type and the display string are set. When
                            // no product matches, only a warning is logged and shipPremiumPrice
                            // keeps its old text.
                            ProductData data = App.Purchaser.GetProductByShip(id);
                            if (data == null) {
                                Debug.LogWarningFormat("Ship Product \"{0}\" Not Found", id);
                            } else {
                                shipPremiumPrice = data.localizedPriceString;
                            }
                            break;
                    }
                }

                // Reset before the condition check so that ships without a PartCondition do not
                // show the previous ship's required model.
                conditionShipID = -1;
                var condition = shopItem.Condition;
                if (condition is PartCondition) {
                    conditionShipID = (condition as PartCondition).Model;
                    conditionLevel = (condition as PartCondition).Level;
                }

                // A direct cast, so the shop item's reward must be a ShipBuyReward or the call
                // throws an InvalidCastException.
                rewardID = ((ShipBuyReward)shopItem.Reward).Model;

                // The condition is checked live against the player data, so unLockedShip reflects
                // the player's state at the moment of the call.
                if (condition != null) {
                    unLockedShip = condition.Check(App.Backend.PlayerData);
                    conditionType = condition.Type;
                } else {
                    //варшип не имеет никаких требований и его можно купить всегда
                    unLockedShip = true;
                    conditionType = "noCondition";
                }
            }
        }
        /// <summary>
        /// Picks the health value shown for the hull.
        /// </summary>
        private void СurrentHullStrenght(int id) {
            if (PlayerHaveThisShip(id)) {
                // GetLevel takes the player data and can differ from the Level property used
                // elsewhere. This method uses GetLevel to index the catalog levels.
                int currentLevelH = App.Backend.PlayerData.Player.Ships[id].Hull.GetLevel(App.Backend.PlayerData);
                int HULL = App.Backend.Ships[id].Hull.Levels[currentLevelH].Health;
                hullStrenght = HULL;
            } else {
                // Ships the player does not own show the base hull health from level 0.
                hullStrenght = App.Backend.Ships[id].Hull.Levels[0].Health;
            }
        }

        /// <summary>
        /// Fills the player's current upgrade levels and the clamped next levels for the hull,
        /// sail, handwheel and all four cannon types. The cannon blocks read the player's Ships
        /// entry without an ownership check, so this method expects an owned ship; SetShipForUI
        /// only calls it when playerOwnThisShip is true.
        /// </summary>
        public void SetNextAndCurrentLvlsOfUpgrades(int id) {
            PlayerData playerData = App.Backend.PlayerData;
            List<WarshipData> listOfShipsForPlayer = App.Backend.Ships;

#region .player's LvL of upgrade.

            // Only the hull, sail and handwheel section sits inside this check.
            if (PlayerHaveThisShip(id)) {

                // These current levels come from the Level property, while the next levels below
                // are derived from GetLevel(playerData).
                currentLvlHull = playerData.Player.Ships[id].Hull.Level;
                currentLvlSail = playerData.Player.Ships[id].Sail.Level;
                currentLvlHandWheel = playerData.Player.Ships[id].Handweel.Level;

                // Clamp rule: with 4 hull levels (indexes 0 to 3), a GetLevel of 2 gives next 3. A
                // GetLevel of 3 gives 3 + 1 >= 4, so next stays 3 and the index never runs past
                // the list.
                if (playerData.Player.Ships[id].Hull.GetLevel(playerData) + 1 >= listOfShipsForPlayer[id].Hull.Levels.Count) {
                    nextLvlHull = playerData.Player.Ships[id].Hull.GetLevel(playerData);
                } else {
                    nextLvlHull = playerData.Player.Ships[id].Hull.GetLevel(playerData) + 1;
                }
                if (playerData.Player.Ships[id].Sail.GetLevel(playerData) + 1 >= listOfShipsForPlayer[id].Sail.Levels.Count) {
                    nextLvlSail = playerData.Player.Ships[id].Sail.GetLevel(playerData);
                } else {
                    nextLvlSail = playerData.Player.Ships[id].Sail.GetLevel(playerData) + 1;
                }
                if (playerData.Player.Ships[id].Handweel.GetLevel(playerData) + 1 >= listOfShipsForPlayer[id].Handweel.Levels.Count) {
                    nextLvlHandWheel = playerData.Player.Ships[id].Handweel.GetLevel(playerData);
                } else {
                    nextLvlHandWheel = playerData.Player.Ships[id].Handweel.GetLevel(playerData) + 1;
                }

            }
#endregion

#region .ft36 blok.
            // The same clamp is repeated for damage, range and reload of ft36, ft42, ft8 and ft14,
            // each checked against the Count of its own catalog list.
            lvlDmgft36 = playerData.Player.Ships[id].Main.Ft36.Damage.Level;
            lvlRangeft36 = playerData.Player.Ships[id].Main.Ft36.Range.Level;
            lvlReloadft36 = playerData.Player.Ships[id].Main.Ft36.Reload.Level;

            if (lvlDmgft36 + 1 >= listOfShipsForPlayer[id].Main.Ft36.Damage.Count) {
                nextLvldmgft36 = lvlDmgft36;
            } else {
                nextLvldmgft36 = (lvlDmgft36 + 1);
            }

            if (lvlRangeft36 + 1 >= listOfShipsForPlayer[id].Main.Ft36.Range.Count) {
                nextLvlrangeft36 = lvlRangeft36;
            } else {
                nextLvlrangeft36 = (lvlRangeft36 + 1);
            }

            if (lvlReloadft36 + 1 >= listOfShipsForPlayer[id].Main.Ft36.Reload.Count) {
                nextLvlreloadft36 = lvlReloadft36;
            } else {
                nextLvlreloadft36 = (lvlReloadft36 + 1);
            }
#endregion

#region .ft42.
            lvlDmgft42 = playerData.Player.Ships[id].Main.Ft42.Damage.Level;
            lvlRangeft42 = playerData.Player.Ships[id].Main.Ft42.Range.Level;
            lvlReloadft42 = playerData.Player.Ships[id].Main.Ft42.Reload.Level;
           

            if (lvlDmgft42 + 1 >= listOfShipsForPlayer[id].Main.Ft42.Damage.Count) {
                nextLvldmgft42 = lvlDmgft42;
            } else {
                nextLvldmgft42 = (lvlDmgft42 + 1);
            }

            if (lvlRangeft42 + 1 >= listOfShipsForPlayer[id].Main.Ft42.Range.Count) {
                nextLvlrangeft42 = lvlRangeft42;
            } else {
                nextLvlrangeft42 = (lvlRangeft42 + 1);
            }

            if (lvlReloadft42 + 1 >= listOfShipsForPlayer[id].Main.Ft42.Reload.Count) {
                nextLvlreloadft42 = lvlReloadft42;
            } else {
                nextLvlreloadft42 = (lvlReloadft42 + 1);
            }

#endregion

#region .ft8.

            lvlDmgFalconft8 = playerData.Player.Ships[id].Support.Ft8.Damage.Level;
            lvlRangeFalconft8 = playerData.Player.Ships[id].Support.Ft8.Range.Level;
            lvlReloadFalconft8 = playerData.Player.Ships[id].Support.Ft8.Reload.Level;


            if (lvlDmgFalconft8 + 1 >= listOfShipsForPlayer[id].Support.Ft8.Damage.Count) {
                nextLvldmgft8 = lvlDmgFalconft8;
            } else {
                nextLvldmgft8 = (lvlDmgFalconft8 + 1);
            }

            if (lvlRangeFalconft8 + 1 >= listOfShipsForPlayer[id].Support.Ft8.Range.Count) {
                nextLvlrangeft8 = lvlRangeFalconft8;
            } else {
                nextLvlrangeft8 = (lvlRangeFalconft8 + 1);
            }

            if (lvlReloadFalconft8 + 1 >= listOfShipsForPlayer[id].Support.Ft8.Reload.Count) {
                nextLvlreloadft8 = lvlReloadFalconft8;
            } else {
                nextLvlreloadft8 = (lvlReloadFalconft8 + 1);
            }
#endregion

#region .ft14.

            lvlDmgPremiumFalconft14 = playerData.Player.Ships[id].Support.Ft14.Damage.Level;
            lvlRangePremiumFalconft14 = playerData.Player.Ships[id].Support.Ft14.Range.Level;
            lvlReloadPremiumFalconft14 = playerData.Player.Ships[id].Support.Ft14.Reload.Level;

            if (lvlDmgPremiumFalconft14 + 1 >= listOfShipsForPlayer[id].Support.Ft14.Damage.Count) {
                nextLvldmgft14 = lvlDmgPremiumFalconft14;
            } else {
                nextLvldmgft14 = (lvlDmgPremiumFalconft14 + 1);
            }

            if (lvlRangePremiumFalconft14 + 1 >= listOfShipsForPlayer[id].Support.Ft14.Range.Count) {
                nextLvlrangeft14 = lvlRangePremiumFalconft14;
            } else {
                nextLvlrangeft14 = (lvlRangePremiumFalconft14 + 1);
            }

            if (lvlReloadPremiumFalconft14 + 1 >= listOfShipsForPlayer[id].Support.Ft14.Reload.Count) {
                nextLvlreloadft14 = lvlReloadPremiumFalconft14;
            } else {
                nextLvlreloadft14 = (lvlReloadPremiumFalconft14 + 1);
            }
#endregion

        }

        /// <summary>
        /// Compares the cost from UpCost with the player's balance in the named currency. For
        /// cannon parameter types UpCost reads the next-level fields, so
        /// SetNextAndCurrentLvlsOfUpgrades must already have run for this ship.
        /// </summary>
        public bool CheckEnoughMoneyForUpgrade(string typeOfUpgrade, string typeOfMoney, int id) {

            switch (typeOfMoney) {
                // Uses <=, so a balance exactly equal to the cost counts as enough.
                case "silver": return UpCost(typeOfUpgrade, id) <= App.Backend.PlayerData.Player.Money.Silver;
                case "gold": return UpCost(typeOfUpgrade, id) <= App.Backend.PlayerData.Player.Money.Gold;
                case "point": return UpCost(typeOfUpgrade, id) <= App.Backend.PlayerData.Player.Money.Point;
            }

            // Any currency other than silver, gold or point is treated as not enough.
            return false;
        }

        /// <summary>
        /// Returns the Instant price value of the next hull, sail or handwheel level. It indexes
        /// with the stored next-level fields, not a fresh read of the player's levels.
        /// </summary>
        [Obsolete]
        public int SkipMoney(int id, string typeOfUpgrade) {

            switch (typeOfUpgrade) {
                case "Hull": return (App.Backend.Ships[id].Hull.Levels[nextLvlHull].Instant as MoneyPrice).Value;
                case "Sail": return (App.Backend.Ships[id].Sail.Levels[nextLvlSail].Instant as MoneyPrice).Value;
                case "HandWheel": return (App.Backend.Ships[id].Handweel.Levels[nextLvlHandWheel].Instant as MoneyPrice).Value;
                default:
                    Debug.LogError(string.Format("Тип апгрейда \"{0}\" не поддерживается!", typeOfUpgrade));
                    // Returning int.MaxValue makes any balance comparison fail for an unsupported
                    // type.
                    return int.MaxValue;
            }
        }

        /// <summary>
        /// Fills every display field for one ship. The call order matters: the levels must be set
        /// before the speed and cannon stats, and those before the damage summary.
        /// </summary>
        public void SetShipForUI(int id) {
            shipID = id;

            var ship = App.Backend.Ships[shipID];
            rank = ship.Rank;
            category = (int)ship.Category;

            OriginCountry = (ShipNationsData.OriginCountry)ship.NationId;

            premium = ship.Premium;

            // The price and condition are filled even for fake ships, because the early return
            // comes after this call.
            CheckShipPriceAndCondition(id);

            IsFake = ship.Fake;
            // A fake ship keeps all the fields below from whichever ship was shown before.
            if (IsFake) {
                return;
            }

            playerOwnThisShip = PlayerHaveThisShip(id);

            numberOfSupportGuns = App.Backend.Ships[id].Support.Count;

            // These store level counts, so the UI can compare them with the current levels.
            maxLvlHull = App.Backend.Ships[id].Hull.Levels.Count;
            maxLvlSail = App.Backend.Ships[id].Sail.Levels.Count;
            maxLvlHandWheel = App.Backend.Ships[id].Handweel.Levels.Count;

            СurrentHullStrenght(id);

            // Fills currentLvlSail, currentLvlHandWheel and the lvl fields that
            // SetDmgReloadSpeedHandWheel and CurrentDmg use as indexes next.
            if (playerOwnThisShip) {
                SetNextAndCurrentLvlsOfUpgrades(id);
            }

            // Sets dmgOfCurrentCannons and reloadOfCurrentCannons, which the damage summary below
            // depends on.
            SetDmgReloadSpeedHandWheel(id);

            // Only the left sector is counted on its own; it is doubled below for the two
            // broadsides.
            int leftSideCannons = App.Backend.Ships[shipID].FiringSectors.Left.CannonCount;
            int frontBackSideCannons = App.Backend.Ships[shipID].FiringSectors.Front.CannonCount + App.Backend.Ships[shipID].FiringSectors.Back.CannonCount;
            

            nameOfShip = SetName(id);
            // With 10 left, 2 front and 2 back cannons this gives 10 * 2 + 2 + 2 = 24.
            countOfCannons = (leftSideCannons * 2) + frontBackSideCannons;

            // Refreshes the current ft36, ft42 and ft14 stat fields but does not touch
            // dmgOfCurrentCannons or reloadOfCurrentCannons.
            CurrentDmg(id);
            // With damage 12.5, 10 left cannons and reload 8, the summary is round(12.5 * 10 * 10
            // / (8 + 2)) = 125. The + 2 keeps the divisor positive when reload is 0.
            dmgSummary = Mathf.Round((dmgOfCurrentCannons * leftSideCannons) * 10 / (reloadOfCurrentCannons + 2));
        }
        /// <summary>
        /// Reads the ship name straight from the catalog entry at the given index.
        /// </summary>
        public string SetName(int id) {
            return App.Backend.Ships[id].Name;
        }

        /// <summary>
        /// The player owns a ship exactly when its id is a key in the player's Ships collection.
        /// </summary>
        public bool PlayerHaveThisShip(int id) {
            return App.Backend.PlayerData.Player.Ships.ContainsKey(id);
        }
        /// <summary>
        /// Sets speed, turn time and the installed cannons' damage, range and reload.
        /// </summary>
        public void SetDmgReloadSpeedHandWheel(int id) {

            if (PlayerHaveThisShip(id)) {

                // The installed main cannon is stored as a string and matched exactly against
                // "ft36" and "ft42". Any other value leaves the main cannon fields unchanged.
                string currentMainCannons = App.Backend.PlayerData.Player.Ships[id].Main.Installed;

                // Indexes the catalog with currentLvlSail, so the level fields must already hold
                // this ship's values.
                maxSpeed = (float)Math.Round(App.Backend.Ships[id].Sail[currentLvlSail].MaxSpeed, 2);
                // The same turn time conversion as the handWheel field: 2340 becomes 2.3.
                handWheel = (float)Math.Round(App.Backend.Ships[id].Handweel[currentLvlHandWheel].TurnTime/1000f, 1);
                // CurrentDmg runs first so that currentft36Dmg and currentft36Reload hold this
                // ship's values before they are copied.
                if (currentMainCannons == "ft36") {
                    CurrentDmg(id);
                    dmgOfCurrentCannons = currentft36Dmg;
                    distanceOfCurrentCannons = App.Backend.Ships[id].Main.Ft36.Range[lvlRangeft36].Maximum;
                    reloadOfCurrentCannons = currentft36Reload;
                }
                if (currentMainCannons == "ft42") {
                    CurrentDmg(id);
                    dmgOfCurrentCannons = currentft42Dmg;
                    distanceOfCurrentCannons = App.Backend.Ships[id].Main.Ft42.Range[lvlRangeft42].Maximum;
                    reloadOfCurrentCannons = currentft42Reload;
                }


                string currentSupportCannons = App.Backend.PlayerData.Player.Ships[id].Support.Installed;

                // Support cannons use the Effective range and the raw reload at the player's level
                // fields, not the rounded values from CurrentDmg.
                if (currentSupportCannons == "ft8") {
                    CurrentDmg(id);
                    distanceOfCurrentSupportCannons = App.Backend.Ships[id].Support.Ft8.Range[lvlRangeFalconft8].Effective;
                    reloadOfCurrentSupportCannons = (float)App.Backend.Ships[id].Support.Ft8.Reload[lvlReloadFalconft8].Value;
                }
                if (currentSupportCannons == "ft14") {
                    CurrentDmg(id);
                    distanceOfCurrentSupportCannons = App.Backend.Ships[id].Support.Ft14.Range[lvlRangePremiumFalconft14].Effective;
                    reloadOfCurrentSupportCannons = (float)App.Backend.Ships[id].Support.Ft14.Reload[lvlReloadPremiumFalconft14].Value;
                }
            }
            /// for not purchased.
            else {
                 // Unowned ships show ft36 at level 0, the base sail speed without rounding and
                 // the base turn time. Support cannon fields are not updated in this branch.
                 dmgOfCurrentCannons = (float)App.Backend.Ships[id].Main.Ft36.Damage[0].Value;
                 reloadOfCurrentCannons = (float)App.Backend.Ships[id].Main.Ft36.Reload[0].Value;
                 distanceOfCurrentCannons = App.Backend.Ships[id].Main.Ft36.Range[0].Maximum;
                 maxSpeed = (float)App.Backend.Ships[id].Sail.Levels[0].MaxSpeed;
                 handWheel = (float)Math.Round(App.Backend.Ships[id].Handweel.Levels[0].TurnTime / 1000f, 1);
            }
        }

        /// <summary>
        /// Reads the player's currently selected ship id from backend data and ignores this
        /// object's fields.
        /// </summary>
        public int CurrentID() {
            return App.Backend.PlayerData.Player.CurrentShip;
        }

        
        /// <summary>
        /// Returns the next-level cost of an upgrade. Hull and sail clamp a fresh GetLevel the same
        /// way as SetNextAndCurrentLvlsOfUpgrades. The handwheel and the parameter types read the
        /// stored next-level fields. "ft42" and "ft14" return the cannon's own purchase price.
        /// </summary>
        [Obsolete("Use GetUpgradePrice instead")]
        public int UpCost(string upgradeType, int shipId) {
            int res = 0;
            switch (upgradeType) {
                case "Hull": {
                    // With 4 hull levels and a current level of 3, the price comes from level 3
                    // again, because the next index would be out of range.
                    int currentLvl = App.Backend.PlayerData.Player.Ships[shipId].Hull.GetLevel(App.Backend.PlayerData);
                        if (currentLvl + 1 >= App.Backend.Ships[shipId].Hull.Levels.Count) {
                            res = (App.Backend.Ships[shipId].Hull.Levels[currentLvl].Price as MoneyPrice).Value;
                        } else {
                            res = (App.Backend.Ships[shipId].Hull.Levels[currentLvl + 1].Price as MoneyPrice).Value;
                        }
                        break;
                    }
                case "Sail": {
                        int currentLvl = App.Backend.PlayerData.Player.Ships[shipId].Sail.GetLevel(App.Backend.PlayerData);
                        if (currentLvl + 1 >= App.Backend.Ships[shipId].Sail.Levels.Count) {
                            res = (App.Backend.Ships[shipId].Sail.Levels[currentLvl].Price as MoneyPrice).Value;
                        } else {
                            res = (App.Backend.Ships[shipId].Sail.Levels[currentLvl + 1].Price as MoneyPrice).Value;
                        }
                        break;
                }
            case "HandWheel": {
                    // Unlike hull and sail, this uses the stored nextLvlHandWheel field, so the
                    // result is only current after SetNextAndCurrentLvlsOfUpgrades.
                    res = (App.Backend.Ships[shipId].Handweel.Levels[nextLvlHandWheel].Price as MoneyPrice).Value;
                    break;

                }
            // This is the price of the whole cannon type, not a level upgrade.
            case "ft42": {
                    res = (App.Backend.Ships[shipId].Main.Ft42.Price as MoneyPrice).Value;
                    break;
                }
            case "ft14": {
                    res = (App.Backend.Ships[shipId].Support.Ft14.Price as MoneyPrice).Value;
                    break;
                }

            /// typeParametrUpgrade
            case "ft36.Dmg": {
                    // Every parameter case indexes the catalog list with the matching next-level
                    // field, so these fields must belong to shipId.
                    res = (App.Backend.Ships[shipId].Main.Ft36.Damage[nextLvldmgft36].Price as MoneyPrice).Value;
                    break;
                }
            case "ft36.Range": {
                    res = (App.Backend.Ships[shipId].Main.Ft36.Range[nextLvlrangeft36].Price as MoneyPrice).Value;
                    break;
                }
            case "ft36.Reload": {
                    res = (App.Backend.Ships[shipId].Main.Ft36.Reload[nextLvlreloadft36].Price as MoneyPrice).Value;
                    break;
                }
            case "ft42.Dmg": {
                    res = (App.Backend.Ships[shipId].Main.Ft42.Damage[nextLvldmgft42].Price as MoneyPrice).Value;
                    break;
                }
            case "ft42.Range": {
                    res = (App.Backend.Ships[shipId].Main.Ft42.Range[nextLvlrangeft42].Price as MoneyPrice).Value;
                    break;
                }
            case "ft42.Reload": {
                    res = (App.Backend.Ships[shipId].Main.Ft42.Reload[nextLvlreloadft42].Price as MoneyPrice).Value;
                    break;
                }

            /// support ft8.
            case "ft8.Dmg": {
                    res = (App.Backend.Ships[shipId].Support.Ft8.Damage[nextLvldmgft8].Price as MoneyPrice).Value;
                    break;
                }
            case "ft8.Range": {
                    res = (App.Backend.Ships[shipId].Support.Ft8.Range[nextLvlrangeft8].Price as MoneyPrice).Value;
                    break;
                }
            case "ft8.Reload": {
                    res = (App.Backend.Ships[shipId].Support.Ft8.Reload[nextLvlreloadft8].Price as MoneyPrice).Value;
                    break;
                }

            /// support ft14.
            case "ft14.Dmg": {
                    res = (App.Backend.Ships[shipId].Support.Ft14.Damage[nextLvldmgft14].Price as MoneyPrice).Value;
                    break;
                }
            case "ft14.Range": {
                    res = (App.Backend.Ships[shipId].Support.Ft14.Range[nextLvlrangeft14].Price as MoneyPrice).Value;
                    break;
                }
            case "ft14.Reload": {
                    res = (App.Backend.Ships[shipId].Support.Ft14.Reload[nextLvlreloadft14].Price as MoneyPrice).Value;
                    break;
                }

            // An unknown type logs an error and returns 0.
            default:
                Debug.LogError(string.Format("Upgrade \"{0}\" is not a valid type!", upgradeType));
                break;
            }
            return res;
        }
        
        /// <summary>
        /// Reports whether a hull, sail or handwheel upgrade is in progress, as judged by the
        /// player's upgrade state against the player data.
        /// </summary>
        public bool isOnUpgrade(int id, string typeOfUpgrade) {

            switch (typeOfUpgrade) {
                case "Hull": return App.Backend.PlayerData.Player.Ships[id].Hull.IsUpgrading(App.Backend.PlayerData);
                case "Sail": return App.Backend.PlayerData.Player.Ships[id].Sail.IsUpgrading(App.Backend.PlayerData);
                case "HandWheel": return App.Backend.PlayerData.Player.Ships[id].Handweel.IsUpgrading(App.Backend.PlayerData);

                // Cannon types are not supported here; they log an error and return false.
                default:
                    Debug.LogError(string.Format("Upgrade \"{0}\" is not a valid type!", typeOfUpgrade));
                    return false;
            }
        }

        [Obsolete("Use GetUpgradePrice instead")]
        public string UpMoneyType(string upgradeType, int shipId) {
            // "silver" is the result for the "Ship" type, for unknown types and for any cannon
            // type, since those fall through to the default case.
            string res = "silver";

            switch (upgradeType) {
                case "Hull": {
                        int currentLvl = App.Backend.PlayerData.Player.Ships[shipId].Hull.GetLevel(App.Backend.PlayerData);
                        if (currentLvl + 1 >= App.Backend.Ships[shipId].Hull.Levels.Count) {
                            res = (App.Backend.Ships[shipId].Hull.Levels[currentLvl].Price as MoneyPrice).Kind;
                        } else {
                            res = (App.Backend.Ships[shipId].Hull.Levels[currentLvl + 1].Price as MoneyPrice).Kind;
                        }
                        break;
                    }
                case "Sail": {
                        int currentLvl = App.Backend.PlayerData.Player.Ships[shipId].Sail.GetLevel(App.Backend.PlayerData);
                        if (currentLvl + 1 >= App.Backend.Ships[shipId].Sail.Levels.Count) {
                            res = (App.Backend.Ships[shipId].Sail.Levels[currentLvl].Price as MoneyPrice).Kind;
                        } else {
                            res = (App.Backend.Ships[shipId].Sail.Levels[currentLvl + 1].Price as MoneyPrice).Kind;
                        }
                        break;
                    }
                case "HandWheel":
                    {
                        res = (App.Backend.Ships[shipId].Handweel.Levels[nextLvlHandWheel].Price as MoneyPrice).Kind;
                        break;
                    }
                case "Ship": {
                        break;
                }
                default:
                    Debug.LogError(string.Format("Upgrade \"{0}\" is not a valid type!", upgradeType));
                    break;
            }

            return res;
        }

        // return 1 = ft42 without 14.
        // return 2 = ft14 without 42.
        // return 3 = ft14 + ft42.

        public int CheckPremiumCannonsAviability(int id) {
            // This and the two variables below act as 0 or 1 flags for each premium cannon found.
            // Not owning the ship returns 0 at once.
            int num = 0;
            int findFt42 = 0;
            int findFt14 = 0;
            if (PlayerHaveThisShip(id)) {

                string[] mainCannonsAviability = App.Backend.PlayerData.Player.Ships[id].Main.Available;
                string[] supportCannonsAviability = App.Backend.PlayerData.Player.Ships[id].Support.Available;

                // A plain scan for an exact string match; duplicates in the arrays do not change
                // the result.
                for (int i = 0; i < mainCannonsAviability.Length; i++) {
                    if (mainCannonsAviability[i] == "ft42") {
                        findFt42 = 1;
                    }
                }
                for (int i = 0; i < supportCannonsAviability.Length; i++) {
                    if (supportCannonsAviability[i] == "ft14") {
                        findFt14 = 1;
                    }
                }

                // A result of 0 means neither ft42 nor ft14 is in the player's available lists.
                if (findFt14 == 0 && findFt42 == 0) {
                    num = 0;
                } else if (findFt14 == 1 && findFt42 == 1) {
                    num = 3;
                } else if (findFt14 == 0 && findFt42 == 1) {
                    num = 1;
                } else {
                    num = 2;
                }

            } else {
                return 0;
            }

            return num;
        }
        
        /// <summary>
        /// Fills the current ft42, ft36 and ft14 damage, range and reload fields. Owned ships use
        /// the player's levels; otherwise, or for a negative id, it uses catalog level 0.
        /// </summary>
        public void CurrentDmg(int shipId) {
            if (shipId >= 0 && PlayerHaveThisShip(shipId)) {

                // The availability check runs twice here, so each time both Available arrays are
                // scanned.
                if (CheckPremiumCannonsAviability(shipId) == 1 || CheckPremiumCannonsAviability(shipId) ==3) {
                    
                        currentft42Lvl = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft42.Damage.Level;
                        currentft42lvlRange = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft42.Range.Level;
                        currentft42LvlReload = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft42.Reload.Level;

                    currentft36Lvl = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft36.Damage.Level;
                    currentft36lvlRange = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft36.Range.Level;
                    currentft36LvlReload = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft36.Reload.Level;

                }else {
                        // Without ft42, its level indexes are set to 0 so the catalog reads below
                        // still point at a real entry.
                        currentft42Lvl = 0;
                        currentft42lvlRange = 0;
                        currentft42LvlReload = 0;

                    currentft36Lvl = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft36.Damage.Level;
                    currentft36lvlRange = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft36.Range.Level;
                    currentft36LvlReload = App.Backend.PlayerData.Player.Ships[shipId].Main.Ft36.Reload.Level;
                }

                    // ft42 stats are always computed, even when the player cannot use ft42, so the
                    // UI has values to show.
                    currentft42Dmg = (float)Math.Round(App.Backend.Ships[shipId].Main.Ft42.Damage[currentft42Lvl].Value,2);
                    currentft42Range = App.Backend.Ships[shipId].Main.Ft42.Range[currentft42lvlRange].Maximum;
                    currentft42Reload = (float)Math.Round(App.Backend.Ships[shipId].Main.Ft42.Reload[currentft42LvlReload].Value,2);

                    currentft36Dmg = (float)Math.Round(App.Backend.Ships[shipId].Main.Ft36.Damage[currentft36Lvl].Value, 2);
                    currentft36Range = App.Backend.Ships[shipId].Main.Ft36.Range[currentft36lvlRange].Maximum;
                    currentft36Reload = (float)Math.Round(App.Backend.Ships[shipId].Main.Ft36.Reload[currentft36LvlReload].Value, 2);

                    // ft14 reads the lvl fields from SetNextAndCurrentLvlsOfUpgrades rather than
                    // the player data, and uses Maximum range, whereas SetDmgReloadSpeedHandWheel
                    // uses Effective.
                    currentft14Dmg = (float)Math.Round(App.Backend.Ships[shipId].Support.Ft14.Damage[lvlDmgPremiumFalconft14].Value, 2);
                    currentft14Range = App.Backend.Ships[shipId].Support.Ft14.Range[lvlRangePremiumFalconft14].Maximum;
                    currentft14Reload = (float)Math.Round(App.Backend.Ships[shipId].Support.Ft14.Reload[lvlReloadPremiumFalconft14].Value, 2);


            }
            else {

                // Unowned ships show every cannon type at its level 0 catalog values.
                currentft42Dmg = (float)Math.Round(App.Backend.Ships[shipId].Main.Ft42.Damage[0].Value,2);
                currentft42Range = App.Backend.Ships[shipId].Main.Ft42.Range[0].Maximum;
                currentft42Reload = (float)Math.Round(App.Backend.Ships[shipId].Main.Ft42.Reload[0].Value,2);

                currentft36Dmg = (float)Math.Round(App.Backend.Ships[shipId].Main.Ft36.Damage[0].Value, 2);
                currentft36Range = App.Backend.Ships[shipId].Main.Ft36.Range[0].Maximum;
                currentft36Reload = (float)Math.Round(App.Backend.Ships[shipId].Main.Ft36.Reload[0].Value, 2);

                currentft14Dmg = (float)Math.Round(App.Backend.Ships[shipId].Support.Ft14.Damage[0].Value, 2);
                currentft14Range = App.Backend.Ships[shipId].Support.Ft14.Range[0].Maximum;
                currentft14Reload = (float)Math.Round(App.Backend.Ships[shipId].Support.Ft14.Reload[0].Value, 2);

            }

        }

        /// <summary>
        /// Returns the currency Kind of the Instant price of the next hull, sail or handwheel
        /// level, clamped at the last level.
        /// </summary>
        [Obsolete]
        public string SkipMoneyType(string type, int ID) {

            // "gold" is the result for any type other than the three upgrades.
            string money = "gold";

            switch (type) {
                case "Hull": {

                        int currentLvl = App.Backend.PlayerData.Player.Ships[ID].Hull.GetLevel(App.Backend.PlayerData);
                        if (currentLvl + 1 >= App.Backend.Ships[ID].Hull.Levels.Count) {
                            // The ?. yields null when the Instant price is not a MoneyPrice, so
                            // callers can get null instead of a currency name.
                            money = (App.Backend.Ships[ID].Hull.Levels[currentLvl].Instant as MoneyPrice)?.Kind;
                        } else {
                            money =
                                (App.Backend.Ships[ID].Hull.Levels[currentLvl + 1].Instant as MoneyPrice)?.Kind;
                        }

                        break;
                    }
                case "Sail": {

                        int currentLvl = App.Backend.PlayerData.Player.Ships[ID].Sail.GetLevel(App.Backend.PlayerData);
                        if (currentLvl + 1 >= App.Backend.Ships[ID].Sail.Levels.Count) {
                            money = (App.Backend.Ships[ID].Sail.Levels[currentLvl].Instant as MoneyPrice)?.Kind;
                        } else {
                            money =
                                (App.Backend.Ships[ID].Sail.Levels[currentLvl + 1].Instant as MoneyPrice)?.Kind;
                        }

                        break;
                    }
                case "HandWheel": {

                        int currentLvl = App.Backend.PlayerData.Player.Ships[ID].Handweel.GetLevel(App.Backend.PlayerData);
                        if (currentLvl + 1 >= App.Backend.Ships[ID].Handweel.Levels.Count) {
                            money = (App.Backend.Ships[ID].Handweel.Levels[currentLvl].Instant as MoneyPrice)?.Kind;
                        } else {
                            money = (App.Backend.Ships[ID].Handweel.Levels[currentLvl + 1].Instant as MoneyPrice)?.Kind;
                        }

                        break;
                    }
            }

            return money;
        }

        /// <param name="upgradeType">
        /// Hull - Корпус 
        /// Sail - Парус
        /// HandWheel - Штурвал
        /// ft42
        /// ft14
        /// ft36.Dmg, ft36.Range, ft36.Reload
        /// ft42.Dmg, ft42.Range, ft42.Reload
        /// ft8.Dmg, ft8.Range, ft8.Reload
        /// ft14.Dmg, ft14.Range, ft14.Reload
        /// </param>
        public MoneyPrice GetUpgradePrice(string upgradeType, int shipId, bool instant = false) {
            MoneyPrice price = null;

            PlayerData data = App.Backend.PlayerData;

            switch (upgradeType) {
                // Хулл
                case "Hull": {
                         int currentLvl = data.Player.Ships[shipId].Hull.GetLevel(data);
                        // With 5 levels and a current level of 4, nextLvl stays 4 because 4 < 4 is
                        // false.
                        int nextLvl = currentLvl < App.Backend.Ships[shipId].Hull.Levels.Count - 1
                            ? currentLvl + 1
                            : currentLvl;
                         
                        // The direct casts here throw if the price is not a MoneyPrice, while the
                        // ft8 and ft14 cases below use as and yield null instead.
                        if(instant){
                            price = (MoneyPrice)App.Backend.Ships[shipId].Hull.Levels[nextLvl].Instant;
                        
                        }else {
                            price = (MoneyPrice)App.Backend.Ships[shipId].Hull.Levels[nextLvl].Price;
                        }


                        // While an upgrade runs, the price scales with the share of upgrade time
                        // still left. This applies to both the instant and the regular price.
                        if (data.Player.Ships[shipId].Hull.IsUpgrading(data)) {
                            

                            var upgradeTimeToSecond = App.Backend.Ships[shipId].Hull.Levels[nextLvl].Upgradetime;

                            var time = data.Player.Ships[shipId].Hull.Time.Value;
                            var dateDiff = time - data.Now;
                            // The ratio of seconds left until the stored finish time to the
                            // level's Upgradetime. With 150 seconds left of 600 it is 0.25.
                            var restTime = dateDiff.TotalSeconds / upgradeTimeToSecond;

                            // Continuing the example, a price of 300 gives ceil(300 * 0.25) = 75.
                            // Rounding up means any time left costs at least 1 when the price is
                            // positive.
                            int currentCost = (int)Math.Ceiling(price.Value * restTime);
                            // A finish time already in the past gives a negative ratio, and the
                            // result is clamped to 0.
                            currentCost = Math.Max(0, currentCost);

                            // A new object carries the prorated value, so the catalog's own price
                            // object keeps its full amount.
                            price = new MoneyPrice { Type = price.Type, Kind = price.Kind, Value = currentCost };
                        }

                        break;
                    }
                    
                // Парус
                case "Sail": {

                        int currentLvl = data.Player.Ships[shipId].Sail.GetLevel(data);
                        int nextLvl = currentLvl < App.Backend.Ships[shipId].Sail.Levels.Count - 1
                            ? currentLvl + 1
                            : currentLvl;

                        if (instant) {
                            price = (MoneyPrice)App.Backend.Ships[shipId].Sail.Levels[nextLvl].Instant;

                        } else {
                            price = (MoneyPrice)App.Backend.Ships[shipId].Sail.Levels[nextLvl].Price;
                        }


                        if (data.Player.Ships[shipId].Sail.IsUpgrading(data)) {


                            var upgradeTimeToSecond = App.Backend.Ships[shipId].Sail.Levels[nextLvl].Upgradetime;

                            var time = data.Player.Ships[shipId].Sail.Time.Value;
                            var dateDiff = time - data.Now;
                            var restTime = dateDiff.TotalSeconds / upgradeTimeToSecond;

                            int currentCost = (int)Math.Ceiling(price.Value * restTime);
                            currentCost = Math.Max(0, currentCost);

                            price = new MoneyPrice { Type = price.Type, Kind = price.Kind, Value = currentCost };
                        }

                    break;
                }
                    case "HandWheel":
                    {
                        int currentLvl = data.Player.Ships[shipId].Handweel.GetLevel(data);
                        int nextLvl = currentLvl < App.Backend.Ships[shipId].Handweel.Levels.Count - 1
                            ? currentLvl + 1
                            : currentLvl;

                        if (instant) {
                            price = (MoneyPrice)App.Backend.Ships[shipId].Handweel.Levels[nextLvl].Instant;

                        } else {
                            price = (MoneyPrice)App.Backend.Ships[shipId].Handweel.Levels[nextLvl].Price;
                        }


                        if (data.Player.Ships[shipId].Handweel.IsUpgrading(data)) {


                            var upgradeTimeToSecond = App.Backend.Ships[shipId].Handweel.Levels[nextLvl].Upgradetime;

                            var time = data.Player.Ships[shipId].Handweel.Time.Value;
                            var dateDiff = time - data.Now;
                            var restTime = dateDiff.TotalSeconds / upgradeTimeToSecond;

                            int currentCost = (int)Math.Ceiling(price.Value * restTime);
                            currentCost = Math.Max(0, currentCost);

                            price = new MoneyPrice { Type = price.Type, Kind = price.Kind, Value = currentCost };
                        }

                        break;
                    }
                    // "ft42" and "ft14" return the cannon's own price, never prorated, regardless
                    // of the instant flag.
                    case "ft42": {

                         price = (MoneyPrice)App.Backend.Ships[shipId].Main.Ft42.Price;
                        break;
                    }
                    case "ft14": {

                        price = (MoneyPrice)App.Backend.Ships[shipId].Support.Ft14.Price;
                        break;
                }

                /// typeParametrUpgrade
                case "ft36.Dmg": {
                        // Parameter upgrades ignore the instant flag and index with the stored
                        // next-level fields, so SetNextAndCurrentLvlsOfUpgrades must have run for
                        // shipId.
                        price = (MoneyPrice)App.Backend.Ships[shipId].Main.Ft36.Damage[nextLvldmgft36].Price;
                        break;
                    }
                case "ft36.Range": {
                         price = (MoneyPrice)App.Backend.Ships[shipId].Main.Ft36.Range[nextLvlrangeft36].Price;
                        break;
                    }
                case "ft36.Reload": {
                        price = (MoneyPrice)App.Backend.Ships[shipId].Main.Ft36.Reload[nextLvlreloadft36].Price;
                        break;
                    }
                case "ft42.Dmg": {
                         price = (MoneyPrice)App.Backend.Ships[shipId].Main.Ft42.Damage[nextLvldmgft42].Price;
                        break;
                    }
                case "ft42.Range": {
                        price = (MoneyPrice)App.Backend.Ships[shipId].Main.Ft42.Range[nextLvlrangeft42].Price;
                        break;
                    }
                case "ft42.Reload": {
                         price = (MoneyPrice)App.Backend.Ships[shipId].Main.Ft42.Reload[nextLvlreloadft42].Price;
                        break;
                    }

                /// support ft8.
                case "ft8.Dmg": {
                         // The as casts mean a price that is not a MoneyPrice comes back as null
                         // rather than throwing.
                         price = (App.Backend.Ships[shipId].Support.Ft8.Damage[nextLvldmgft8].Price as MoneyPrice);
                        break;
                    }
                case "ft8.Range": {
                        price = (App.Backend.Ships[shipId].Support.Ft8.Range[nextLvlrangeft8].Price as MoneyPrice);
                        break;
                    }
                case "ft8.Reload": {
                         price = (App.Backend.Ships[shipId].Support.Ft8.Reload[nextLvlreloadft8].Price as MoneyPrice);
                        break;
                    }

                /// support ft14.
                case "ft14.Dmg": {
                         price = (App.Backend.Ships[shipId].Support.Ft14.Damage[nextLvldmgft14].Price as MoneyPrice);
                        break;
                    }
                case "ft14.Range": {
                        price = (App.Backend.Ships[shipId].Support.Ft14.Range[nextLvlrangeft14].Price as MoneyPrice);
                         break;
                    }
                case "ft14.Reload": {
                         price = (App.Backend.Ships[shipId].Support.Ft14.Reload[nextLvlreloadft14].Price as MoneyPrice);
                        break;
                    }

                // An unknown type is logged and the method returns null.
                default:
                    Debug.LogError(string.Format("Upgrade \"{0}\" is not a valid type!", upgradeType));
                    break;
            }

            return price;
        }

    }

}
