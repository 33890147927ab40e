/*
 * Tracks the enemies of one bot. Init fills AllEnemies once from the players holder. Refresh,
 * called repeatedly by Bot, recomputes each living enemy's predicted position, planar distance and
 * signed angle from the bot's bow. It then sorts those enemies into front and behind lists and
 * records the closest enemy in each.
 */
using System;
using System.Collections.Generic;
using DrataVia;
using UnityEngine;

namespace DrataVia
{
    /// <summary>
    /// A per-enemy snapshot, overwritten in place by each Refresh; Angle is in degrees.
    /// </summary>
    [Serializable]
    public class BotEnemyStats
    {
        public Ship Ship;
        public Vector3 PredictedPos;
        public float Dist;
        public float Angle;

    }

    public class BotEnemies
    {
        public BotEnemyStats ClosestEnemyInFront;
        public BotEnemyStats ClosestEnemyBehind;
        private Bot _bot;
        public List<BotEnemyStats> AllEnemies = new List<BotEnemyStats>();
        public List<BotEnemyStats> EnemiesInFront = new List<BotEnemyStats>();
        public List<BotEnemyStats> EnemiesBehind = new List<BotEnemyStats>();

        public void Init(Bot bot)
        {
            _bot = bot;
            AllEnemies.Clear();
            EnemiesInFront.Clear();
            EnemiesBehind.Clear();
            App.PlayersHolder.FillEnemies(AllEnemies, _bot);
        }

        public void Refresh()
        {
            // Starting at MaxValue makes the first enemy on each side become that side's closest.
            float closestEnemyInFrondDist = float.MaxValue, closestEnemyBehindDist = float.MaxValue;
            ClosestEnemyInFront = null;
            ClosestEnemyBehind = null;
            EnemiesInFront.Clear();
            EnemiesBehind.Clear();

            AllEnemies.ForEach((e) =>
            {
                // Dead enemies keep their last stats in AllEnemies but join neither side list.
                if (e.Ship.Dead)
                    return;
                // dist
				e.PredictedPos = GetPredictedPosition(e.Ship);
                // Distance is measured to the predicted position, not the current one.
                e.Dist = Vector2.Distance(_bot.PlanarPosition, e.PredictedPos.GetXZ());

                // angle
                e.Angle = -Vector2.SignedAngle(_bot.Ship.transform.forward.GetXZ(), (e.PredictedPos - _bot.Ship.transform.position).GetXZ());
                // The bounds are strict, so an angle of exactly ±90 counts as behind.
                if (e.Angle < 90 && e.Angle > -90)
                {
                    EnemiesInFront.Add(e);
                    if (e.Dist < closestEnemyInFrondDist)
                    {
                        closestEnemyInFrondDist = e.Dist;
                        ClosestEnemyInFront = e;
                    }
                } else
                {
                    EnemiesBehind.Add(e);
                    if (e.Dist < closestEnemyBehindDist)
                    {
                        closestEnemyBehindDist = e.Dist;
                        ClosestEnemyBehind = e;
                    }
                }
            });
        }

        private Vector3 GetPredictedPosition(Ship target)
        {
            // t is the time a ball of the current type needs to cover the present planar distance.
            // For example, a distance of 100 at ball speed 50 gives t = 2.
            float t = (_bot.PlanarPosition - target.transform.position.GetXZ()).magnitude / BackendEx.GetBallSpeed(_bot.Ship.Weapon.BallType);
            // The target is pushed along its current forward, so turns are ignored. For example,
            // Speed 10 and t = 2 give 10 × 2 × 0.89 = 17.8 units ahead.
            Vector3 testOffset = target.transform.forward * target.Speed * t * 0.89f;
            return target.transform.position + testOffset;

        }

    }

}
