/*
 * Applies a finished battle to player data. ApplyResult writes back the ammo bomb count,
 * consumables (recording how many of each were used), buffs, and win, loss, damage and kill
 * statistics. Apply spends one of the ship's stored battles and grants the mode's base award. That
 * award is scaled by ship effects, premium-ship effects and morale, and then morale is lowered.
 * Each step runs as its own player transaction, and their TransactionResults are added into the
 * single result returned.
 */
using System;
using System.Linq;
using Common.Models.CommonResources;
using Common.Models.Data;
using Common.Models.Results;
using Common.Models.Reward;
using Warship.Models.Builders;
using Warship.Models.Rewards;
using Warship.Models.State;
using Warship.Models.State.ShipState;
using Warship.Runtime.IO;
using Warship.Runtime.State.Resources;

namespace Warship.Models.Data.Awards
{
    public static class BattleAwards
    {
        /// <summary>
        /// The amount is damage × baseMult × moraleMult rounded up, e.g. 101 × 1.5 × 1.0 = 151.5
        /// gives 152 silver.
        /// </summary>
        static TransactionResult ApplySilver(IPlayerData player, double baseMult, double moraleMult, int damage)
        {
            var silver = new MoneyReward
            {
                Kind = "silver",
                Value = (int) Math.Ceiling(damage * baseMult * moraleMult)
            };
            return (TransactionResult) silver.Award(player);
        }

        // Применение опыта
        static TransactionResult ApplyExperience(IPlayerData player, double baseMult, double moraleMult, int damage)
        {
            // Uses the same rounded-up product as silver, granted through ExperienceReward.
            var experience = new ExperienceReward
            {
                Value = (int) Math.Ceiling(damage * baseMult * moraleMult)
            };
            return (TransactionResult) experience.Award(player);
        }

        // Получение множителя за мораль
        public static double GetMoraleMult(IPlayerData player, WarshipBattleModeData battleMode)
        {
            var morale = player.Read<RecoveryResourceValue>("morale");
            var moraleParameter = morale.GetValue(player);
            // Sums the Award of every morale step whose threshold the current morale reaches. For
            // example, steps (0, 0.5) and (50, 0.5) give 1.0 at morale 60 and 0.5 at morale 20. If
            // no step is reached the sum is 0, which zeroes Apply's award.
            return battleMode.Awards.Morale
                .Where(step => moraleParameter >= step.Value)
                .Sum(step => step.Award);
        }

        public static ITransactionResult ApplyResult(IPlayerData player, BattleResult battle)
        {
            TransactionResult res = new TransactionResult(true, "Consumabels applied");
            if (battle.Ammo != null)
                res += (TransactionResult) player.Transaction<Ammo>("ammo", a =>
                {
                    // Only the Bomb count is replaced; other ammo fields keep their stored values.
                    a.Bomb = battle.Ammo.Bomb;
                    return a;
                });

            if (battle.Consumables != null)
            {
                // Read before the consumables are overwritten below, so stored minus reported
                // gives the amount used. Any gain counts as zero, e.g. 5 planks stored and 3 left
                // adds 2.
                var consumables = player.Read<Consumables>("consumables");
                res += (TransactionResult) player.Transaction<ConsumablesStatistics>("statistics/consumables", c =>
                {
                    var stats = c ?? new ConsumablesStatistics();
                    stats.Plank += Math.Max(0, consumables.Plank - battle.Consumables.Plank);
                    stats.Sailcloth += Math.Max(0, consumables.Sailcloth - battle.Consumables.Sailcloth);
                    stats.SpeedBuff += Math.Max(0, consumables.SpeedBuff - battle.Consumables.SpeedBuff);
                    return stats;
                });
                // Must run after the statistics transaction, because it replaces the stored
                // consumables with the battle's values.
                res += (TransactionResult) player.Transaction<Consumables>("consumables", _ => battle.Consumables);
                
            }
            
            if (battle.Buffs != null) res += (TransactionResult) player.Transaction<Buffs>("buffs", b => battle.Buffs);

            // A battle with no damage and no win leaves every statistic, including the overall
            // Battles count, unchanged.
            if (battle.Statistics.Damage > 0 || battle.Statistics.Win)
                res += (TransactionResult) player.Transaction<Warship.Models.State.Statistics>
                    ("statistics", statistics =>
                    {
                        statistics.Battles++;
                        if (battle.Statistics.Win)
                        {
                            statistics.Wins++;
                            // Серии побед
                            if (statistics.WinningStreak < 0) statistics.WinningStreak = 0;
                            // A positive streak counts consecutive wins and a negative one counts
                            // losses, so a win after a streak of -4 resets it to 0 and then makes
                            // it 1.
                            statistics.WinningStreak++;
           
                            // Per-ship and per-mode entries are created the first time they are
                            // needed.
                            if (!statistics.Ships.ContainsKey(battle.Ship))
                                statistics.Ships[battle.Ship] = new ShipStatistic();
                            statistics.Ships[battle.Ship].Wins++;
                            if (statistics.Ships[battle.Ship].WinningStreak < 0) statistics.Ships[battle.Ship]
                                .WinningStreak = 0;
                            statistics.Ships[battle.Ship].WinningStreak++;
                            
                            if (!statistics.Modes.ContainsKey(battle.Mode))
                                statistics.Modes[battle.Mode] = new ModeStatistic();
                            statistics.Modes[battle.Mode].Wins++;
                            
                        }
                        else
                        {
                            // Серии побед
                            if (statistics.WinningStreak > 0) statistics.WinningStreak = 0;
                            // A loss after a streak of 3 resets it to 0 and leaves -1.
                            statistics.WinningStreak--;
                            
                            if (!statistics.Ships.ContainsKey(battle.Ship)) statistics.Ships[battle.Ship] = new ShipStatistic();
                            if (statistics.Ships[battle.Ship].WinningStreak > 0) statistics.Ships[battle.Ship].WinningStreak = 0;
                            statistics.Ships[battle.Ship].WinningStreak--;
                        }

                        if (battle.Statistics.Damage > 0)
                        {
                            statistics.Damage += battle.Statistics.Damage;
                            if (!statistics.Ships.ContainsKey(battle.Ship))
                                statistics.Ships[battle.Ship] = new ShipStatistic();
                            // The per-ship Battles counter grows only when damage was dealt,
                            // unlike the overall counter, which also counts damageless wins.
                            statistics.Ships[battle.Ship].Battles++;
                            statistics.Ships[battle.Ship].Damage += battle.Statistics.Damage;
                        }

                        if (battle.Statistics.Kills > 0)
                        {
                            statistics.Kills += battle.Statistics.Kills;
                            if (!statistics.Ships.ContainsKey(battle.Ship))
                                statistics.Ships[battle.Ship] = new ShipStatistic();
                            statistics.Ships[battle.Ship].Kills += battle.Statistics.Kills;
                            if (!statistics.Modes.ContainsKey(battle.Mode))
                                statistics.Modes[battle.Mode] = new ModeStatistic();
                            statistics.Modes[battle.Mode].Kills += battle.Statistics.Kills;
                            
                        }

                        return statistics;
                    });
            return res;
        }

        public static ITransactionResult Apply(IPlayerData player, BattleStoreResult battle)
        {
            // Morale is read by GetMoraleMult before the decrease at the end, so this battle's
            // award uses the morale from before the battle's own cost.
            var battleMode = player.Handbook.Read<WarshipBattleModeData>($"battle_modes/{battle.Mode}");
            var damage = battle.Stats.Damage;
            var kills = battle.Stats.Kills;
            var moraleMult = GetMoraleMult(player, battleMode);
            var premium = player.Read<Warship.Models.State.Resources.Premium>("premium").IsActive(player);
            // An active premium account picks the premium award table over the casual one.
            var baseAward = premium ? battleMode.Awards.Main.Premium : battleMode.Awards.Main.Casual;
            TransactionResult result = (TransactionResult) player.Transaction<int?>($"ships/{battle.Ship}/battles",
                battles =>
                {
                    // Для сервера сначало это делается независимо о нахождения результатов боя
                    if (battles != null && battles > 0) return battles - 1;
                    // Null or non-positive counts, such as -1, are stored back unchanged; only a
                    // positive count is decremented.
                    return battles;
                });

            // With no damage there is no award, but morale is still lowered below.
            if (damage > 0)
            {
                var multiplier = new MultiplierAward
                {
                    Experience = 1.0f,
                    Silver = 1.0f
                };
                var ship = player.Read<StateShip>($"ships/{battle.Ship}");
                if (ship != null)
                    BattleEntityBuilder.ApplyEffects(player, ship, multiplier);
                var premiumBattle = player.Handbook.Read<bool>($"ships/{battle.Ship}/premium");
                if (premiumBattle)
                {
                    var premiumMultiplier = new MultiplierAward
                    {
                        Experience = 1.0f,
                        Silver = 1.0f
                    };
                    battleMode.Awards.PremiumEffects.Apply(premiumMultiplier);
                    // Only the premium effects' excess over 1.0 is kept. For example, effects that
                    // raise silver to 1.5 add 0.5, turning a ship multiplier of 1.2 into 1.7.
                    premiumMultiplier.Silver -= 1.0f;
                    premiumMultiplier.Experience -= 1.0f;
                    multiplier.Silver += premiumMultiplier.Silver;
                    multiplier.Experience += premiumMultiplier.Experience;
                }

                // Morale scales the combined multiplier last, so a morale multiplier of 0 cancels
                // the whole award.
                multiplier.Experience *= moraleMult;
                multiplier.Silver *= moraleMult;
                result += baseAward.Award(player, battle.Stats, multiplier);
            }

            // Уменьшаем мораль
            result += (TransactionResult) player.Transaction<RecoveryResourceValue>("morale", m =>
            {
                // Every call lowers morale by the mode's MoraleDec, whatever the battle result.
                m.Change(player, -battleMode.MoraleDec);
                return m;
            });
            return result;
        }
    }
}
