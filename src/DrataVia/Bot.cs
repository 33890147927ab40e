/*
 * Drives one AI ship, acting only on the master client. Init stores the player id and ship, builds
 * BotEnemies with a coroutine that refreshes it every 0.04 s, creates the BotMove and hooks the
 * game loop. Deinit, also run from OnDisable, unhooks the loop and ends the refresh loop. On each
 * Update, State decides whether the bot moves, shoots or does both. Shooting picks a target from
 * the latest enemy stats, using firing-sector readiness and a health and distance score.
 * FixedUpdate forwards the ship's own fixed step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
    public class Bot : BaseObj
    {
        private bool _inited;
        private Ship _ship;
        private BotEnemies _enemies;
        private BotMove _move;
        public bool Inited { get { return _inited; } }
        public BotEnemies Enemies { get { return _enemies; } }
        public Ship Ship { get { return _ship; } }
        public Vector2 PlanarPosition { get { return _ship.transform.position.GetXZ(); } }
        public int PlayerId { get; private set; }
        public Vector3 MoveTarget
        {
            get
            {
                return _move.Target;
            }
        }
        public NavMeshAgent NavAgent
        {
            get
            {
                return _move.NavAgent;
            }
        }
        public BotState State { get; private set; }
        private BotEnemyStats _shootingTarget;
        private Vector3 _lastShotPosition;

        public void Init(int playerId, Ship ship)
        {
            PlayerId = playerId;
            _inited = true;
            _ship = ship;
            _enemies = new BotEnemies();
            _enemies.Init(this);
            // _ship and _enemies must be set before this line. Unity runs the coroutine up to its
            // first yield inside StartCoroutine, so Refresh, which reads the ship's position and
            // weapon, runs here already.
            StartCoroutine(RefreshEnemies());
            _move = new BotMove(this);
            App.GameLoop.FixedUpdateEvent += OnFixedUpdate;
            App.GameLoop.UpdateEvent += OnUpdate;
            State = BotState.GoShooting;
        }

        public override void OnDisable()
        {
            Deinit();
        }

        public void Deinit()
        {
            _inited = false;
            App.GameLoop.FixedUpdateEvent -= OnFixedUpdate;
            App.GameLoop.UpdateEvent -= OnUpdate;
        }

        /// <summary>
        /// Only Stopped and StoppedShooting halt the agent; every other state resumes it.
        /// </summary>
        public void SetState(BotState state)
        {
            State = state;
            if (state == BotState.Stopped || state == BotState.StoppedShooting)
                _move.Stop();
            else
                _move.Play();
        }

        /// <summary>
        /// Moving and shooting are decided separately. GoShooting does both, GoNoShooting only
        /// moves, and StoppedShooting only shoots.
        /// </summary>
        private void OnUpdate(object sender, System.EventArgs e)
        {
            if (!_inited || !PhotonNetwork.isMasterClient || _ship.Dead)
                return;

            if (State == BotState.GoShooting || State == BotState.GoNoShooting)
                UpdateMove();
            if (State == BotState.StoppedShooting || State == BotState.GoShooting)
                UpdateShooting();
        }

        /// <summary>
        /// Unlike OnUpdate, this checks neither _inited nor Dead, so the ship's fixed step keeps
        /// running on the master client even after it dies.
        /// </summary>
        private void OnFixedUpdate(object sender, System.EventArgs e)
        {
            if (!PhotonNetwork.isMasterClient)
                return;
            if (Ship == null)
                return;

            Ship.OnFixedUpdate();
        }

        /// <summary>
        /// When NotSailsDead is false the agent is stopped instead of updated.
        /// </summary>
        private void UpdateMove()
        {
            if (_ship.NotSailsDead)
                _move.Update();
            else
                _move.Stop();
        }

        private void UpdateShooting()
        {
            // Стреляем только если враг технически в зоне поражения и мы перезарядили пушки
            _shootingTarget = RefreshShootingTargets();
            if (_shootingTarget != null)
            {
                // The weapon is aimed at the predicted position every frame. The last argument is
                // true only when the weapon state is Ready.
                if (_ship.Weapon.State == WeaponState.Ready)
                    _ship.Weapon.UpdateWeapon(_shootingTarget.PredictedPos, CannonballType.Normal, true);
                else
                    _ship.Weapon.UpdateWeapon(_shootingTarget.PredictedPos, CannonballType.Normal, false);
                // The support weapon is updated only while a target exists.
                _ship.SupportWeapon.UpdateWeapon();
            }
        }

        /// <summary>
        /// Picks the best enemy to fire at: in range, inside a firing zone whose cannon sector is
        /// fully ready, and with the highest value score; returns null if none qualifies.
        /// </summary>
        private BotEnemyStats RefreshShootingTargets()
        {
            BotEnemyStats _valueClostest = null;
            float _bestValue = float.MinValue;
            for (int i = 0; i < _enemies.AllEnemies.Count; i++)
            {
                BotEnemyStats v = _enemies.AllEnemies[i];
                // Enemies that are missing, dead, hull-dead or farther than MaxDistance are
                // skipped. A missing own ship or weapon also skips every enemy.
                if (v.Ship == null || v.Ship.Dead || v.Ship.HullDead || _ship == null || _ship.Weapon == null || v.Dist > _ship.Weapon.MaxDistance)
                    continue;
                // определяем располагается враг на направлении выстрела
                float x = v.Dist * Mathf.Cos(v.Angle * Mathf.Deg2Rad);
                // For example, with SideFireZone and FrontFireZone both 40, an enemy at Dist 100
                // and Angle 10° gives x = 98.5 and z = 17.4. Since x > 20 and |z| ≤ 20, sector 0
                // is checked. An enemy at Angle 90 has x = 0, so it falls in the side band and
                // sector 3 is checked.
                if (x > BotConfig.SideFireZone / 2 || x < -BotConfig.SideFireZone / 2)
                {
                    float z = v.Dist * Mathf.Sin(v.Angle * Mathf.Deg2Rad);
                    if (z > BotConfig.FrontFireZone / 2 || z < -BotConfig.FrontFireZone / 2)
                        continue;
                    else
                    {
                        // On the bow line, sector 0 serves enemies ahead (x > 0) and sector 1
                        // serves enemies astern.
                        if (x > 0)
                        {
                            if (!_ship.Weapon.Sectors[0].IsTotallyReady())
                                continue;
                        }
                        else
                        {
                            if (!_ship.Weapon.Sectors[1].IsTotallyReady())
                                continue;
                        }
                    }
                } else
                {
                    // In the side band, positive angles use sector 3; zero or negative angles use
                    // sector 2.
                    if (v.Angle > 0)
                    {
                        if (!_ship.Weapon.Sectors[3].IsTotallyReady())
                            continue;
                    }
                    else if (!_ship.Weapon.Sectors[2].IsTotallyReady())
                        continue;
                }
                // Подсчет ценности противника
                float value = 1f / (v.Ship.HullHealth + v.Ship.SailsHealth) * BotConfig.HealthTargetChoiseCoeff +
                    1f / (v.Dist / (_ship.Weapon.MaxDistance) * (v.Ship.SailsHealthMax + v.Ship.HullsHealthMax)) * BotConfig.DistanceTargetChoiseCoeff;
                // The highest value wins. With health 100, distance at half of max range, max
                // health 200 and both coefficients 1, value = 1/100 + 1/(0.5*200) = 0.02.
                if (value > _bestValue)
                {
                    // The comparison is strict, so of tied enemies the earliest in AllEnemies
                    // wins. Lower combined health and shorter distance both raise the value.
                    _bestValue = value;
                    _valueClostest = v;
                }
            }

            return _valueClostest;
        }

        public void DrawGizmo()
        {
            if (_move != null)
                _move.DrawGizmo();
        }

        private IEnumerator RefreshEnemies()
        {
            // 0.04 s gives about 25 refreshes a second. The loop ends after the wait in which
            // _inited becomes false.
            WaitForSeconds step = new WaitForSeconds(0.04f);
            while (_inited)
            {
                _enemies.Refresh();
                yield return step;
            }
        }
    }
}
