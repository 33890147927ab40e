/*
 * Controls the main broadside guns. Init splits the ship's heavy guns into four WeaponSector
 * objects, one per side. UpdateWeapon runs with an aim point, a cannonball type and a fire flag:
 * it picks the sector facing the aim point, waits out that sector's prepare time after a side
 * change, then sets Loading or Ready or fires every ready squad. Deinit despawns the sectors and
 * clears the list before any new Init.
 */
using System.Collections.Generic;
using UnityEngine;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
    public class ShipWeaponMain : BaseBehaviour
    {
        private WeaponState _state;
        public Ship Ship { get; private set; }

        public int MinDistance { get { return Constants.MinShootDistance; } }
        /// <summary>
        /// Returns 0 when the ship, its dummy or its main-gun data is missing.
        /// </summary>
        public int MaxDistance { get { return Ship != null && Ship.Dummy != null && Ship.Dummy.Main != null ? Ship.Dummy.Main.MaxRange : 0; } }

        public WeaponState State
        {
            get { return _state; }
            private set
            {
                _state = value;
            }
        }

        /// <summary>
        /// prepareTime is the time a newly chosen sector finishes preparing; shootTime is set to
        /// the moment of the last volley.
        /// </summary>
        private float prepareTime;
        private float shootTime;
        public Broadside Sector { get; private set; }
        public WeaponSector CurrentSector { get; private set; }
        /// <summary>
        /// Kept in Broadside order, so sectors[(byte)side] is that side's sector; Init adds them in
        /// that order.
        /// </summary>
        private readonly List<WeaponSector> sectors = new List<WeaponSector>();
        public List<WeaponSector> Sectors { get { return sectors; } }
        public CannonballType BallType { get; private set; }

        private bool inited;

        public void Init(Ship ship, Transform gunsAnchors)
        {
            Ship = ship;

            for (int i = 0; i < 4; i++)
            {
                // Sector i gets Broadside value i for i from 0 to 3, which is what makes indexing
                // by (byte)Broadside valid.
                sectors.Add(Boot.Spawn<WeaponSector>(transform).Init(Ship, (Broadside)(byte)i));
            }

            var guns = new List<GunView>();
            for (int i = 0; i < gunsAnchors.childCount; i++)
            {
                var gun = gunsAnchors.GetChild(i);

                // Gun type and placement are parsed from each anchor's name; anything other than a
                // heavy gun is skipped.
                var gInfo = GunInfoTools.ParseGunInfo(gun.name);
                if (gInfo.type != GunType.Heavy)
                    continue;

                var view = GunInfoTools.SpawnShipGun(gInfo, gun);

                guns.Add(view);
            }

            // Sorting by Index first means each sector receives its guns in ascending index order.
            guns.Sort((x, y) => x.Index.CompareTo(y.Index));
            for (int i = 0; i < guns.Count; i++)
            {
                sectors[(byte)guns[i].Sector].AddGun(guns[i]);
            }

            prepareTime = 0.0f;
            shootTime = 0.0f;
            BallType = CannonballType.Normal;

            inited = true;
        }

        public void Deinit()
        {
            inited = false;
            Ship = null;

            // Clearing lets a later Init build exactly four fresh sectors instead of appending to
            // the old ones.
            foreach (var s in sectors)
                s.Despawn();
            sectors.Clear();
        }

        public void UpdateWeapon(Vector3 targetPoint, CannonballType type, bool tryFire)
        {
            // Every sector is updated each call, not just the one being aimed with.
            for (int i = 0; i < sectors.Count; i++)
            {
                sectors[i].UpdateSector();
            }

            // Changing the cannonball type reloads every squad. For the player's own ship it also
            // posts one UI cooldown per sector, lasting that sector's maximum reload time.
            if (BallType != type)
            {
                BallType = type;
                for (int i = 0; i < sectors.Count; i++)
                {
                    sectors[i].ReloadAllSquads();
                }

                if (Ship.Player.IsSelf)
                {
                    foreach (var s in sectors)
                    {
                        App.UI.Battle.AddCooldown(s.Type, Time.time, Time.time + s.GetMaximumReloadTime());
                    }
                }
            }

            var newSector = CalcSector(targetPoint);
            // MaxSide means no sector contains the aim angle, so the current side is kept.
            if (newSector == Broadside.MaxSide)
            {
                newSector = Sector;
            }
            // Switching side starts the new sector's prepare period, and no shot happens on the
            // switch frame.
            if (newSector != Sector)
            {
                Sector = newSector;
                CurrentSector = sectors.Find(s => s.Type == Sector);
                // Time.time is already past the old prepareTime here, so this also restarts the
                // Prepare state for the new side.
                prepareTime = Time.time + CurrentSector.Prepare;
            }
            else if (prepareTime > Time.time)
            {
                State = WeaponState.Prepare;
            }
            else if (shootTime > Time.time)
            {
                State = WeaponState.Shooting;
            }
            else
            {
                var sector = sectors[(byte)Sector];
                var squads = sector.FindReadySquads();

                // Starts as "no ready squads". When a current sector exists, the result is
                // replaced by whether that sector is not totally ready, and true means Loading.
                var readyInAllSquads = squads.Count == 0;
                if (CurrentSector != null)
                {
                    readyInAllSquads = !CurrentSector.IsTotallyReady();
                }

                if (readyInAllSquads)
                {
                    State = WeaponState.Loading;
                }
                else if (tryFire == false)
                {
                    State = WeaponState.Ready;
                }
                else
                {
                    State = WeaponState.Shooting;
                    // shootTime is the current time, so the Shooting branch above holds only while
                    // Time.time has not moved past it.
                    shootTime = Time.time;

                    if (Ship.Player.IsSelf)
                    {
                        if (CurrentSector == null)
                            CurrentSector = sectors.Find(s => s.Type == Sector);
                        // The own ship's UI cooldown here includes discharge time, unlike the
                        // cooldown posted after a cannonball change.
                        App.UI.Battle.AddCooldown(CurrentSector.Type, Time.time, Time.time + CurrentSector.GetMaximumReloadTime(withDischargeTime: true));
                    }

                    for (int i = 0; i < squads.Count; i++)
                    {
                        squads[i].Fire(targetPoint, BallType);
                    }

                    // The Fire event is raised once per volley, however many squads fired.
                    App.EventsManager.Raise(EventLogic.Fire, new EventArgsGeneric<object[]>(null));
                }
            }


        }

        public WeaponSector WeaponSector
        {
            get
            {
                // Null for MaxSide and for any state other than Ready, Shooting or Loading, such
                // as Prepare.
                if (Sector == Broadside.MaxSide || (State != WeaponState.Ready && State != WeaponState.Shooting && State != WeaponState.Loading))
                    return null;
                else
                    return sectors[(byte)Sector];
            }
        }

        public Broadside CalcSector(Vector3 point)
        {
            // Only the horizontal XZ plane is used, so the height of the aim point does not affect
            // the side.
            var dir = (new UnityEngine.Vector2(point.x, point.z) - new UnityEngine.Vector2(transform.position.x, transform.position.z)).normalized;
            var angle = Utils.Angle360(new UnityEngine.Vector2(transform.forward.x, transform.forward.z), dir, new UnityEngine.Vector2(transform.right.x, transform.right.z));

            return GetSector(angle);
        }

        private Broadside GetSector(float angle)
        {
            // The first sector whose arc contains the angle wins.
            for (int i = 0; i < sectors.Count; i++)
            {
                if (sectors[i].ContainsAngle(angle))
                    return sectors[i].Type;
            }

            return Broadside.MaxSide;
        }
    }
}
