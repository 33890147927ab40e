/*
 * Defines Condition subclasses that answer Check(player) by reading player state, and sometimes
 * handbook data. They test the level derived from experience, whether a stored number divides
 * evenly, ship ownership, ship part levels, and day periods since account initialization.
 * PartCondition holds the Model and Level shared by the hull, sail and handweel checks. Each of
 * those reads "ships/{Model}/<part>" and fails when that part state is missing.
 */
using System;
using System.Collections.Generic;
using Common.Models.Condition;
using Common.Models.Data;
using Warship.Models.Data.Levels;
using Warship.Models.State.ShipState;

namespace Warship.Models.Conditions
{
    /// <summary>
    /// Условие соответствия уровня игрока
    /// </summary>
    public class LevelCondition : Condition
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public LevelCondition()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="data"></param>
        public LevelCondition(IDictionary<string, object> data) : base(data)
        {
            // Throws when the dictionary has no "level" key; Convert.ToInt32 also accepts other
            // convertible values, such as a long or a numeric string.
            Level = Convert.ToInt32(data["level"]);
        }

        /// <summary>
        /// Уровень
        /// </summary>
        public int Level { get; set; }

        /// <inheritdoc />
        public override bool Check(IPlayerData player)
        {
            var levels = player.Handbook.Read<LevelsData>("levels");
            var experience = player.Read<int?>("experience");
            // experience.Value throws if the "experience" entry is absent; the level computed from
            // the handbook table must reach at least Level.
            var level = LevelsData.GetLevel(experience.Value, levels);
            return level >= Level;
        }
    }

    public class Modulo : Condition
    {
        public int Value { get; set; }
        public string Path { get; set; }

        public override bool Check(IPlayerData player)
        {
            var val = player.Read<int?>(Path);
            var modulo = (val % Value);
            // The lifted modulo is null when Path holds no value, which makes the check false. For
            // example, 10 with Value 5 gives 0 and returns true. A Value of 0 throws whenever a
            // value is stored.
            return modulo == 0 && modulo != null;
        }
    }

    /// <summary>
    /// Условие отсутствия корабля
    /// </summary>
    public class NotShipCondition : Condition
    {
        /// <summary>
        /// Идентификатор модели
        /// </summary>
        public int Model { get; set; }

        /// <inheritdoc />
        public override bool Check(IPlayerData player)
        {
            var ship = player.Read<StateShip>("ships/" + Model);
            if (ship == null) return true;
            // True when the ship has no state or its Battles is anything but -1; only a stored
            // Battles of -1 makes this false.
            return ship.Battles != -1;
        }
    }

    /// <summary>
    /// Условие уровня кормового руля
    /// </summary>
    public class HandweelCondition : PartCondition
    {
        public override bool Check(IPlayerData player)
        {
            var state = player.Read<PartLevelState>($"ships/{Model}/handweel");
            if (state == null) return false;
            // A missing part state fails the check; otherwise the part level from GetLevel must be
            // at least Level.
            return state.GetLevel(player) >= Level;
        }
    }

    /// <summary>
    /// Условие уровня паруса
    /// </summary>
    public class SailCondition : PartCondition
    {
        public override bool Check(IPlayerData player)
        {
            var state = player.Read<PartLevelState>($"ships/{Model}/sail");
            if (state == null) return false;
            return state.GetLevel(player) >= Level;
        }
    }

    /// <summary>
    /// Условие уровня корпуса
    /// </summary>
    public class HullCondition : PartCondition
    {
        public override bool Check(IPlayerData player)
        {
            var state = player.Read<PartLevelState>($"ships/{Model}/hull");
            if (state == null) return false;
            return state.GetLevel(player) >= Level;
        }
    }

    /// <summary>
    /// Условие уровня части корабля
    /// </summary>
    public class PartCondition : Condition
    {
        /// <summary>
        /// Идентификатор модели
        /// </summary>
        public int Model { get; set; }

        /// <summary>
        /// Уровень
        /// </summary>
        public int Level { get; set; }
    }

    public class PeriodCondition : Condition
    {
        public long Period { get; set; }

        public bool ZeroDay { get; set; }

        public override bool Check(IPlayerData player)
        {
            var init = TimeUtils.ToDay(player.Read<DateTime>("statistics/initializeTime"));
            var now = TimeUtils.ToDay(player.Now);
            var totalPeriod = now - init;
            // On the initialization day itself the result is just ZeroDay. After that it is true
            // every Period days, e.g. Period 7 passes on days 7, 14, 21 after initialization.
            if (totalPeriod == 0) return ZeroDay;
            return totalPeriod % Period == 0;
        }
    }
}
