/*
 * Steers a bot ship by chasing a NavMesh agent that runs ahead of it along waypoints. The
 * constructor spawns the agent 20 units ahead of the ship and picks a current and a next waypoint.
 * Each Update advances to the next waypoint once the agent is halfway there, measures the angle
 * and distance from ship to agent, and pauses the agent if it leads too far. It then turns those
 * measurements into a speed index and a steer value of -1, 0 or 1 for the ship. New waypoints are
 * chosen near an enemy picked from the closest front and rear enemies.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using static Bootstrapper;

namespace DrataVia
{
    public class BotMove
    {
        /// <summary>
        /// Scratch list shared by both waypoint choosers, which clear it before filling it.
        /// </summary>
        List<Transform> _fitPointsTemp = new List<Transform>();

        private NavMeshAgent _agent;
        private Vector3 _prevTarget;
        private Vector3 _target;
        private Vector3 _nextTarget;
        /// <summary>
        /// Planar length of the current leg. The target switches once the agent is within half of
        /// it.
        /// </summary>
        private float _targetDist;

        private BotMoveConfig _config;
        private Bot _bot;
        
        private List<Transform> _waypoints;

        /// <summary>
        /// Negated signed angle in degrees between the ship's forward and the direction to the
        /// agent.
        /// </summary>
        private float _courseAngle;
        private float _distToAgent;
        /// <summary>
        /// Components of the ship-to-agent distance along the ship's forward (Z) and sideways (X).
        /// </summary>
        private float _distToAgentProjZ;
        private float _distToAgentProjX;
        private bool _isOnCourse;
        
        /// <summary>
        /// Index into the active sector array, sent to Ship.SetSpeed.
        /// </summary>
        private int _speedIdx;
        private int _steering;

        public BotMove(Bot bot)
        {
            _config = BotConfig.MoveConfig;
            _bot = bot;
            
            _agent = Object.Instantiate(ResourcesManager.Load<GameObject>("BotNavAgent"))
                .GetComponent<NavMeshAgent>();
            _agent.transform.parent = _bot.Ship.transform.parent;
            // The agent starts 20 units along the ship's forward and is flattened to height 0.
            _agent.transform.position = _bot.Ship.transform.position + _bot.Ship.transform.rotation * Vector3.forward * 20f;
            _agent.transform.position =
                new Vector3(_agent.transform.position.x, 0, _agent.transform.position.z);
            _agent.enabled = true;
            // Kept stopped until InitTargets has given it a destination.
            _agent.isStopped = true;

            _waypoints = App.MapBattle.BotWaypoints;
            InitTargets();
        }

        public NavMeshAgent NavAgent => _agent;
        public Vector3 Target => _target;

        private void InitTargets()
        {
            _prevTarget = _agent.transform.position;
            _target = ChooseFirstWaypoint().position;
            _nextTarget = ChooseNewWaypoint();

            _agent.SetDestination(_target);
            _agent.isStopped = false;

            // The first leg is measured from the agent's spawn point rather than from a previous
            // target.
            _targetDist = Vector2.Distance(_agent.transform.position.GetXZ(), _target.GetXZ());
        }

        private void SetNewTarget()
        {
            // The leg length must be taken before _target is overwritten, because it spans the old
            // target to the next one.
            _targetDist = Vector2.Distance(_target.GetXZ(), _nextTarget.GetXZ());
            _prevTarget = _target;

            _target = _nextTarget;
            _agent.SetDestination(_target);
            _nextTarget = ChooseNewWaypoint();
        }

        public void Update()
        {
            // CalculateCourseAngle must run before CalculateDistToAgent, whose projections use
            // _courseAngle. UpdateAgent still sees last frame's _isOnCourse because
            // UpdateIsOnCourse runs after it.
            UpdateTarget();
            
            CalculateCourseAngle();
            CalculateDistToAgent();
            UpdateAgent();
            UpdateIsOnCourse();
            UpdateSpeedIndex();
            UpdateSteering();
            
            _bot.Ship.SetSpeed(_speedIdx);
            _bot.Ship.SetSteer(_steering);
        }

        private void UpdateAgent()
        {
            // The agent pauses when it is at least AgentMaxDist (50) from the ship and either the
            // ship is on course or the agent is closer to the target than the ship. Otherwise it
            // keeps moving.
            if (_distToAgent >= _config.AgentMaxDist && (_isOnCourse || _agent.transform.position.PlaneDistSquared(_target) < _bot.Ship.transform.position.PlaneDistSquared(_target)))
            {
                _agent.isStopped = true;
            }
            else
            {
                _agent.isStopped = false;
            }

            // A floor of 3 keeps the agent moving when the ship is slow or stopped.
            _agent.speed = Mathf.Max(_bot.Ship.Speed,3f);
        }

        private void UpdateIsOnCourse()
        {
            // On course means the agent is ahead of the ship and within ±CourseRange (12)
            // sideways.
            _isOnCourse = _distToAgentProjZ > 0 && _distToAgentProjX > -_config.CourseRange && _distToAgentProjX < _config.CourseRange;
        }

        /// <summary>
        /// The first sector distance greater than _distToAgent gives the index. With {4,6,9,13},
        /// distance 7 gives 2 and distance 3 gives 0. Distance 20 matches none and keeps the last
        /// index, 3.
        /// </summary>
        private void UpdateSpeedIndex()
        {
            var speedSectorArr = _isOnCourse ? _config.InSectorDist : _config.OutSectorDist;
            _speedIdx = speedSectorArr.Length - 1;
            for (int i = 0; i < speedSectorArr.Length; i++)
            {
                if (_distToAgent < speedSectorArr[i])
                {
                    _speedIdx = i;
                    break;
                }
            }
        }
        
        private void UpdateSteering()
        {
            // The ceiling makes rounding lean positive. On course, 10° gives 0.4 and steer 1, -10°
            // gives -0.4 and steer 0, and -30° gives -1.2 and steer -1. Off course the factor is
            // 0.4, so 1° already gives steer 1.
            var rangeDivider = _isOnCourse ? 0.04f : 0.4f;
            _steering = Mathf.Clamp(Mathf.CeilToInt(_courseAngle * rangeDivider), -1, 1);
        }

        private void UpdateTarget()
        {
            // For a leg of 200 the switch happens once the agent is under 100 from the target.
            if (Vector2.Distance(_agent.transform.position.GetXZ(), _target.GetXZ()) <
                _targetDist * 0.5f)
            {
                SetNewTarget();
            }
        }

        /// <summary>
        /// Play only restarts the agent, and the next Update recomputes speed and steering.
        /// </summary>
        public void Stop()
        {
            _speedIdx = 0;
            _agent.isStopped = true;
            _bot.Ship.SetSpeed(0);
            _bot.Ship.SetSteer(0);
        }
        public void Play()
        {
            _agent.isStopped = false;
        }

        private void CalculateCourseAngle()
        {
            _courseAngle =
                -Vector2.SignedAngle(_bot.Ship.transform.forward.GetXZ(),
                    (_agent.transform.position - _bot.Ship.transform.position).normalized.GetXZ());
        }

        private void CalculateDistToAgent()
        {
            _distToAgent = Vector2.Distance(_bot.PlanarPosition, _agent.transform.position.GetXZ());
            // For example, distance 20 at 30° gives about 17.3 forward and 10 sideways.
            _distToAgentProjZ = _distToAgent * Mathf.Cos(_courseAngle * Mathf.Deg2Rad);
            _distToAgentProjX = _distToAgent * Mathf.Sin(_courseAngle * Mathf.Deg2Rad);
        }

        private Transform ChooseFirstWaypoint()
        {
            _fitPointsTemp.Clear();

            // With no waypoints, the ship's own transform becomes the first target.
            if (_waypoints.Count == 0)
            {
                return  _bot.Ship.transform;
            }
            
            _waypoints.ForEach(p =>
            {
                var wpDist = Vector2.Distance(App.MapBattle.MapCenter.GetXZ(), p.position.GetXZ());
                // Only waypoints within 800 of the map center are preferred. If none qualify, any
                // waypoint is picked.
                if (wpDist > 800f) return;

                _fitPointsTemp.Add(p);
            });

            return _fitPointsTemp.Count > 0 ? _fitPointsTemp.RandomElement() : _waypoints.RandomElement();
        }

        private Vector3 ChooseNewWaypoint()
        {
            if (_waypoints.Count == 0)
            {
                return _bot.Ship.transform.position;
            }

            _fitPointsTemp.Clear();

            // With the default chance of 0.2, one choice in five is a random waypoint.
            if (BotConfig.RandomActionChance > 0 && Random.value < BotConfig.RandomActionChance)
            {
                return _waypoints.RandomElement().position;
            }

            // These are squared distances: waypoints must lie 150 to 600 from the bot, and those
            // within 100 (10000 = 100²) of the enemy count as a full fit.
            var minPointDist = 150 * 150;
            var maxPointDist = 600 * 600;
            var rangeFromTargetEnemy = 10000;

            var enemies = _bot.Enemies;
            
            Ship targetEnemy = null;
            // With an enemy on one side only, that enemy is taken; with none, the map center is
            // returned. With both, the front enemy wins unless it is farther than the rear one and
            // either out of weapon range, or beyond 200 and more than twice the rear distance. For
            // example, front 300, rear 100 and range 400 pick the rear enemy.
            if (enemies.ClosestEnemyBehind == null)
            {
                if (enemies.ClosestEnemyInFront == null)
                {
                    return App.MapBattle.MapCenter;
                }

                targetEnemy = enemies.ClosestEnemyInFront.Ship;
            }
            else if (enemies.ClosestEnemyInFront == null)
            {
                if (enemies.ClosestEnemyBehind == null)
                {
                    return App.MapBattle.MapCenter;
                }

                targetEnemy = enemies.ClosestEnemyBehind.Ship;
            }
            else
            {
                if (enemies.ClosestEnemyInFront.Dist > enemies.ClosestEnemyBehind.Dist)
                {
                    if (enemies.ClosestEnemyInFront.Dist > _bot.Ship.Weapon.MaxDistance)
                    {
                        targetEnemy = enemies.ClosestEnemyBehind.Ship;
                    }
                    else
                    {
                        if (enemies.ClosestEnemyInFront.Dist > 200f)
                        {
                            if (enemies.ClosestEnemyInFront.Dist / 2 > enemies.ClosestEnemyBehind.Dist)
                            {
                                targetEnemy = enemies.ClosestEnemyBehind.Ship;
                            }
                            else
                            {
                                targetEnemy = enemies.ClosestEnemyInFront.Ship;
                            }
                        }
                        else
                        {
                            targetEnemy = enemies.ClosestEnemyInFront.Ship;
                        }
                    }
                }
                else
                {
                    targetEnemy = enemies.ClosestEnemyInFront.Ship;
                }
            }
            
            if (targetEnemy == null)
            {
                return _waypoints.RandomElement().position;
            }

            var targetEnemyPos = targetEnemy.transform.position.GetXZ();

            var minDistFromEnemy = float.MaxValue;
            Transform semiFitPoint = null;
            
            _waypoints.ForEach(p =>
            {
                // The current target is skipped so the next leg is never zero length.
                if (p.position == _target) return;
                
                var pPos = p.position.GetXZ();

                var botPointDist = _bot.PlanarPosition.DistSquared(pPos);
                if (botPointDist < minPointDist || botPointDist > maxPointDist) return;

                var pointDist = targetEnemyPos.DistSquared(pPos);
                // Points near the enemy become candidates. Among the others, the one closest to
                // the enemy is kept as a fallback.
                if (pointDist < rangeFromTargetEnemy)
                {
                    _fitPointsTemp.Add(p);
                }
                else if (pointDist < minDistFromEnemy)
                {
                    minDistFromEnemy = pointDist;
                    semiFitPoint = p;
                }
            });

            // The fallback order is a random candidate, then the nearest point in the distance
            // band, then any waypoint.
            if (_fitPointsTemp.Count > 0)
                return _fitPointsTemp.RandomElement().position;

            if (semiFitPoint != null)
                return semiFitPoint.position;

            return _waypoints.RandomElement().position;
        }

        /// <summary>
        /// Editor gizmos drawn 7 units up: the previous-to-current leg in yellow, the ship-to-agent
        /// line and agent sphere in red, and the current and next targets in green.
        /// </summary>
        public void DrawGizmo()
        {
            if (_bot.Ship.Dead)
                return;

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(_prevTarget.GetX0Z() + Vector3.up * 7, _target.GetX0Z() + Vector3.up * 7);

            Gizmos.color = Color.red;
            Gizmos.DrawLine(_bot.Ship.transform.position.GetX0Z() + Vector3.up * 7, _agent.transform.position.GetX0Z() + Vector3.up * 7);
            Gizmos.DrawSphere(_agent.transform.position.GetX0Z() + Vector3.up * 7, 20f);
            Gizmos.DrawLine(_agent.transform.position.GetX0Z() + Vector3.up * 7, _target.GetX0Z() + Vector3.up * 7);

            Gizmos.color = Color.green;
            Gizmos.DrawCube(_target.GetX0Z() + Vector3.up * 7, Vector3.one * 8f);
            Gizmos.DrawCube(_nextTarget.GetX0Z() + Vector3.up * 7, Vector3.one * 8f);
            Gizmos.DrawLine(_target.GetX0Z() + Vector3.up * 7, _nextTarget.GetX0Z() + Vector3.up * 7);
        }
    }
}
