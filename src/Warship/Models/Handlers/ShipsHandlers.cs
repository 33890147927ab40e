/*
 * Upgrades ship weapons, parts and sails. Each handler reads the current level state from player
 * data, looks up the target level in the handbook, pays for it and writes the state back.
 * UpgradePart and UpgradeSail share MakePay. If no upgrade is running, MakePay pays the normal
 * price and starts one. If an upgrade is running, it pays a ratio-scaled instant price to speed
 * that upgrade up. Weapon upgrades also roll a chance after paying. Every failure returns before
 * the level state is written.
 */
using System;

using Common.Models.Data;
using Common.Models.Price;
using Common.Models.Results;

using Warship.Models.Data.Ship;
using Warship.Models.State.ShipState;
using Warship.Models.Wrapper;

namespace Warship.Models.Handlers
{
    class ShipsHandlers
    {
        public ITransactionResult UpgradeWeapon(
            IPlayerData player,
            int shipId,
            string weaponType,
            string weaponKalibr,
            string weaponChar)
        {
            // Weapon state sits four segments below the ship; the handbook entry for a level adds
            // that level number, so level 2 state reads the entry ending in /3.
            var path = string.Format("ships/{0}/{1}/{2}/{3}", shipId, weaponType, weaponKalibr, weaponChar);

            LevelState level = player.Read<LevelState>(path);

            if (level == null)
            {
                return new TransactionResult(false, "Cant find state " + path);
            }

            int nextLevel = level.Level + 1;

            WeaponCharData characteristic =
                player.Handbook.Read<WeaponCharData>(string.Format("ships/{0}/{1}/{2}/{3}/{4}", shipId, weaponType,
                    weaponKalibr, weaponChar, nextLevel));

            if (characteristic == null)
            {
                return new TransactionResult(false, "No next level");
            }

            // Payment comes before the chance roll, so a failed roll returns after the price is
            // taken and leaves the level unchanged.
            TransactionResult payResult = (TransactionResult) characteristic.Price.Pay(player);

            if (!payResult.Success)
            {
                return (TransactionResult) false;
            }

            // The chance value is truncated to int and passed to the player's random source with
            // its default key.
            if (!player.Random.Chance(player, (int) characteristic.Chance))
            {
                return new TransactionResult(false, "You looser");
            }

            // Upgrade changes level in memory; only the Update that follows persists it.
            level.Upgrade(player);

            TransactionResult result = (TransactionResult) player.Update(path, level);

            return payResult + result;
        }

        public ITransactionResult UpgradePart(IPlayerData player, int shipId, string partName)
        {
            var path = string.Format("ships/{0}/{1}", shipId, partName);
            PartLevelState level = player.Read<PartLevelState>(path);

            if (level == null)
            {
                return new TransactionResult(false, string.Format("Cant find ship {0} {1}", shipId, partName));
            }

            // While an upgrade is running, the handbook entry at Level itself prices the instant
            // finish; otherwise the entry at Level + 1 is bought. With Level 3 this reads levels/3
            // while upgrading and levels/4 when idle.
            var instant = level.IsUpgrading(player);
            int nextLevel = instant ? level.Level : level.Level + 1;
            PartLevelData levelData =
                player.Handbook.Read<PartLevelData>(string.Format("ships/{0}/{1}/levels/{2}", shipId, partName,
                    nextLevel));

            if (levelData == null)
            {
                return new TransactionResult(false, "No next level");
            }

            // MakePay mutates level in memory, and a failed payment returns here before the Update
            // below can save it.
            TransactionResult setuped = (TransactionResult) MakePay(player, instant, level, levelData);
            if (!setuped.Success)
            {
                return setuped;
            }

            TransactionResult saved = (TransactionResult) player.Update(path, level);

            return setuped + saved;
        }

        public ITransactionResult UpgradeSail(IPlayerData player, int shipId, string sailType)
        {
            string path = string.Format("ships/{0}/sail/{1}", shipId, sailType);
            PartLevelState level = player.Read<PartLevelState>(path);

            if (level == null)
            {
                return new TransactionResult(false, "Cant find state " + path);
            }

            bool instant = level.IsUpgrading(player);
            int nextLevel = instant ? level.Level : level.Level + 1;
            // Sail levels, unlike part levels, come from one SailData entry indexed by level
            // number.
            SailData sailData = player.Handbook.Read<SailData>(string.Format("ships/{0}/sail/{1}", shipId, sailType));
            SailLevelData sailLevel = sailData[nextLevel];

            if (sailLevel == null)
            {
                return new TransactionResult(false, "No next level");
            }

            TransactionResult setuped = (TransactionResult) MakePay(player, instant, level, sailLevel);
            if (!setuped.Success)
            {
                return setuped;
            }

            TransactionResult saved = (TransactionResult) player.Update(path, level);

            return setuped + saved;
        }

        /// <summary>
        /// Pays for the target level and mutates level to match, either by speeding up the running
        /// upgrade or by starting the next one; the caller saves the state.
        /// </summary>
        private static ITransactionResult MakePay(IPlayerData player, bool instant, PartLevelState level,
            PartLevelData nextLevelData)
        {
            ITransactionResult payResult;

            if (instant)
            {
                // The instant price is scaled by the ratio that GetRatio works out from this state
                // and the level data.
                payResult = new RatioPriceWrapper(nextLevelData.Instant).Pay(player, level.GetRatio(player, nextLevelData));

                if (!payResult.Success)
                {
                    // A plain false result is returned, so the payment's own message does not
                    // reach the caller.
                    return (TransactionResult) false;
                }

                level.Speedup(player, nextLevelData);
            }
            else
            {
                payResult = nextLevelData.Price.Pay(player);
                if (!payResult.Success)
                {
                    return (TransactionResult) false;
                }

                level.Upgrade(player, nextLevelData);
            }

            return payResult;
        }
    }
}
