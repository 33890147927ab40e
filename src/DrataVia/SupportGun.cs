/*
 * Runs automatic support fire. Each SupportWeaponSector covers a fixed arc around the ship and
 * collects the enemies found in it. At most once per sector cooldown, it fires a randomly chosen
 * ready SupportGun at the best-scoring target. Each SupportGun keeps its own reload timer and
 * sends shots through Ship.NetShootGunBall. Enemies gather until ClearEnemies is called.
 */
using UnityEngine;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
    public class SupportGun : BaseObj
    {
        private GunView _gun;
        public Ship Ship { get; private set; }
        public Broadside Sector { get; private set; }

        private float _reloadEnd;

        /// <summary>
        /// Strictly after the reload end, so a gun that has never fired is ready because _reloadEnd
        /// starts at 0.
        /// </summary>
        public bool IsReady { get { return Time.time > _reloadEnd; } }

        public void Init(GunView gun, Ship ship, Broadside sector)
        {
            _gun = gun;
            Ship = ship;
            Sector = sector;
        }

        public void Fire(Vector3 targetPoint)
        {
            // Random.Range with int arguments excludes the maximum, so the aim point is raised by
            // 3, 4 or 5 units.
            Vector3 fromPointOff = Vector3.up * UnityEngine.Random.Range(3,6);
            Vector3 fromPoint = transform.position;
            Vector3 targetPointWithDisp = Utils.DispersePoint(transform.position, targetPoint, CannonballType.Support) + fromPointOff;

            // Distance is rounded up to whole units and then capped at the support range below.
            int distance = Mathf.CeilToInt((targetPointWithDisp - fromPoint).magnitude);

            Ship.NetShootGunBall(fromPoint, targetPointWithDisp, Mathf.Min(distance, Ship.Dummy.Support.MaxRange), CannonballType.Support, Sector);
            // The reload is counted from the moment of firing.
            _reloadEnd = Time.time + (float)Ship.Dummy.Support.Reload;
        }
    }

    public class SupportWeaponSector : BaseObj
    {
        /// <summary>
        /// Shared by all guns in the sector, so the sector fires at most one gun per delay,
        /// whatever the guns' own reloads.
        /// </summary>
        private float _cooldownEnd;
        private Ship _target;

        public Ship Ship { get; private set; }
        public Broadside Type { get; private set; }

        private float _startAngle;
        private float _endAngle;

        private readonly System.Collections.Generic.List<SupportGun> _guns = new System.Collections.Generic.List<SupportGun>();
        private readonly System.Collections.Generic.List<Ship> _enemies = new System.Collections.Generic.List<Ship>();
        private readonly System.Collections.Generic.List<SupportGun> _readyGunsTemp = new System.Collections.Generic.List<SupportGun>();

        public SupportWeaponSector Init(Ship ship, Broadside type)
        {
            Ship = ship;
            Type = type;
            _guns.Clear();

            // Arcs in degrees from the ship's forward. The front arc wraps through 360, so its
            // start is greater than its end.
            switch (type)
            {
                case Broadside.Front: //316 - 360 - 45
                    _startAngle = 316;
                    _endAngle = 45;
                    break;
                case Broadside.Right: //46 - 90 - 135
                    _startAngle = 46;
                    _endAngle = 135;
                    break;
                case Broadside.Back: //136 - 180 - 225
                    _startAngle = 136;
                    _endAngle = 225;
                    break;
                case Broadside.Left: //226 - 270 - 315
                    _startAngle = 226;
                    _endAngle = 315;
                    break;
                default: //ошибка!!
                    throw new System.Exception(string.Format("Unknown Sector Type \"{0}\"", type));
            }
            return this;
        }

        public void AddGun(GunView gun)
        {
            _guns.Add(Boot.Spawn<SupportGun>(gun.transform));
            _guns.GetLast().Init(gun, Ship, Type);
        }

        /// <summary>
        /// Handles wrapping arcs. For the front arc 316 to 45, 350 matches through the first test,
        /// 20 through the second, and 100 through neither. Fractional angles between arcs, such as
        /// 45.5, match no sector.
        /// </summary>
        public bool ContainsAngle(float angle)
        {
            if (_startAngle < _endAngle)
                return angle >= _startAngle && angle <= _endAngle;
            else return angle >= _startAngle || angle <= _endAngle;
        }

        public void ClearEnemies()
        {
            _enemies.Clear();
        }

        /// <summary>
        /// Duplicates are not checked, so a ship added twice appears twice in the list.
        /// </summary>
        public bool TryAddEnemy(Ship enemyShip)
        {
            var targetPosition = enemyShip.transform.position.GetXZ();
            var dir = (targetPosition - Ship.transform.position.GetXZ()).normalized;
            var angle = Utils.Angle360(new Vector2(Ship.transform.forward.x, Ship.transform.forward.z), dir, new Vector2(Ship.transform.right.x, Ship.transform.right.z));

            if (ContainsAngle(angle))
            {
                _enemies.Add(enemyShip);
                return true;
            }
            return false;
        }

        public void UpdateSector()
        {
            // Without enemies, or during the sector cooldown, nothing fires.
            if (_enemies.Count < 1)
                return;
            if (_cooldownEnd > Time.time)
                return;

            SupportGun gun = null;
            _readyGunsTemp.Clear();
            for (int i = 0; i < _guns.Count; i++)
            {
                if (_guns[i].IsReady)
                {
                    _readyGunsTemp.Add(_guns[i]);
                }
            }

            if (_readyGunsTemp.Count > 0)
            {
                // The gun is picked before the target. When no target qualifies, the sector
                // returns without setting the cooldown and the gun stays ready.
                gun = _readyGunsTemp.RandomElement();
            }
            else
                return;

            _target = TargetEnemySelector(Ship, _enemies);

            if (_target == null)
                return;

            gun.Fire(_target.transform.position);
            // The delay comes from Constants each time, so it may differ between shots.
            _cooldownEnd = Time.time + Constants.SupportGetGunShootDelay();
        }

        /// <summary>
        /// Highest score wins; dead, null and blocked ships are skipped and null is returned when
        /// none remain.
        /// </summary>
        static Ship TargetEnemySelector(Ship me, System.Collections.Generic.List<Ship> enemies)
        {
            float best = float.MinValue;
            Ship res = null;
            float dist;
            for (int i = 0, count = enemies.Count; i < count; i++)
            {
                var e = enemies[i];

                if (e == null || e.Dead) { continue; }
                if (Utils.AreShotObstacles(me, e)) { continue; }

                dist = Vector2.Distance(me.transform.position.GetXZ(), e.transform.position.GetXZ());
                // Lower remaining health and a shorter relative distance both raise the score. For
                // example, health 100 + 100 gives 0.4 / 200 = 0.002; distance 100 at max range 200
                // with maxima summing to 400 gives 0.6 / (0.5 × 400) = 0.003, a total of 0.005.
                var val = 1.0f / (e.HullHealth + e.SailsHealth) * 0.4f + 1.0f / ((dist / me.Weapon.MaxDistance) * (e.SailsHealthMax + e.HullsHealthMax)) * 0.6f;
                if (val > best)
                {
                    best = val;
                    res = e;
                }
            }
            return res;
        }
    }
}
