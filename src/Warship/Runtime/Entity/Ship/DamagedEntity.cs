/*
 * Keeps the damage a ship part has taken, plus one pending heal spread linearly over a time
 * window. TakeDamage adds to the total and Restore schedules the heal. The subclass's GetHealth
 * calls CalcDamage, which first subtracts whatever share of the heal is due by the given time.
 */
namespace Warship.Runtime.Entity.Ship
{
    public abstract class DamagedEntity
    {
        private int _damage;

        private int _startHeal;

        private int _endHeal;

        private int _heal;

        protected DamagedEntity()
        {
            _damage = 0;
        }

        public abstract int GetHealth(int now);

        /// <summary>
        /// Replaces any heal still pending with restore points spread over start to start + time.
        /// </summary>
        public void Restore(int restore, int start, int time)
        {
            _startHeal = start;
            _endHeal = _startHeal + time;

            _heal = restore;

            _damage = System.Math.Max(_damage, 0);
        }

        public bool TakeDamage(Harm harm)
        {
            _damage += harm.Value;
            // Health is read at the harm's own time, so any heal due by then is applied before the
            // result is checked.
            return GetHealth(harm.Now) > 0;
        }

        protected int CalcDamage(int now)
        {
            // Once at or past the end, whatever heal is left is applied in full and cleared.
            if (now >= _endHeal)
            {
                _damage -= _heal;
                _heal = 0;
                _damage = System.Math.Max(0, _damage);

                return _damage;
            }

            // Heals in proportion to elapsed time and then moves the window start to now. Heal 100
            // from 1000 to 2000: at 1500 it restores 50, and 50 is left for 1500–2000.
            var restored = (int) System.Math.Floor(_heal*(double) (now - _startHeal)/(_endHeal - _startHeal));

            _startHeal = now;

            _heal -= restored;
            _damage -= restored;
            _damage = System.Math.Max(0, _damage);

            return _damage;
        }
    }
}
