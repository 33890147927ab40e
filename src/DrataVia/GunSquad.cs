/*
 * Fires the guns of one broadside sector as a staggered volley and then tracks the reload. Fire
 * resets to the first gun and shoots it. After that the owner must keep calling UpdateSquad, which
 * shoots the next gun each time the per-gun delay stored in gunTime has passed. When the last gun
 * fires, Reload parks gunIndex on the last gun and stamps the reload window, so UpdateSquad idles
 * until the next Fire.
 */
using System.Collections.Generic;
using UnityEngine;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
    public class GunSquad : BaseObj
    {
        public Ship Ship { get; private set; }

        public Broadside Sector { get; private set; }

        public List<GunView> guns = new List<GunView>();
        private int gunIndex;
        private float reloadStart;
        private float reloadTimeEnd;
        private float gunTime;

        private int LastIndex
        {
            get { return GunCount - 1; }
        }

        private Vector3 targetPoint;

        private CannonballType ballType;

        public bool IsFull
        {
            get { return guns.Count == Ship.Dummy.Gunbattery; }
        }

        public int GunCount
        {
            get { return guns.Count; }
        }

        public bool IsReady
        {
            get { return IsLoaded && !IsFiring; }
        }

        public bool IsFiring
        {
            get { return gunTime > Time.time; }
        }

        public bool IsLoaded
        {
            get { return reloadTimeEnd < Time.time; }
        }

        public float ReloadTime
        {
            get
            {
                // Adds the stagger between guns on top of the base reload. With 4 guns, a 0.2 s
                // delay and Reload 5, this gives 5 + 3 × 0.2 = 5.6.
                var delayTime = (guns.Count - 1) * Constants.GetGunShootDelay();
                return (float)Ship.Dummy.Main.Reload + delayTime;
            }
        }

        public bool IsReloading
        {
            get { return !IsLoaded; }
        }

        public float LoadProgress
        {
            // Measured against the base reload only, so it reaches 1 at the moment IsLoaded turns
            // true.
            get { return (Time.time - reloadStart) / (float)Ship.Dummy.Main.Reload; }
        }

        public GunSquad Init(Ship ship, Broadside sector)
        {
            Ship = ship;
            Sector = sector;

            gunIndex = 0;
            gunTime = 0f;

            reloadStart = 0f;
            reloadTimeEnd = 0f;

            return this;
        }

        protected override void OnDespawn()
        {
            Ship = null;
            foreach (var gun in guns)
                gun.Deinit();
            guns.Clear();
        }

        public void AddGun(GunView gun)
        {
            guns.Add(gun);
            // Setting the index past LastIndex keeps UpdateSquad from firing while guns are still
            // being added.
            gunIndex = guns.Count;
        }

        public void Fire(Vector3 _targetPoint, CannonballType type)
        {
            targetPoint = _targetPoint;
            ballType = type;

            gunIndex = 0;
            FireGun();
        }

        public void FireGun()
        {
            // Needs at least one gun; with an empty list this indexing throws.
            var startPos = guns[gunIndex].transform.position;
            var endPos = startPos + guns[gunIndex].transform.forward * Ship.Dummy.Main.MaxRange;
            endPos.y = startPos.y;
            var pointToMagine = endPos;
            // endPos is flattened to the muzzle height, so the distance is at most MaxRange before
            // rounding up. The call passes whichever of the two values is larger.
            int dist = Mathf.CeilToInt((pointToMagine - startPos).magnitude);

            Ship.NetShootGunBall(startPos, endPos, dist > Ship.Dummy.Main.MaxRange ? dist : Ship.Dummy.Main.MaxRange, ballType, Sector);

            if (gunIndex < LastIndex)
            {
                gunTime = Time.time + Constants.GetGunShootDelay();
            }
            else
            {
                Reload();
            }
        }

        public void Reload()
        {
            gunIndex = LastIndex;
            reloadStart = Time.time;
            reloadTimeEnd = reloadStart + (float)Ship.Dummy.Main.Reload;
        }

        public void UpdateSquad()
        {
            if (gunIndex < LastIndex && gunTime < Time.time)
            {
                ++gunIndex;
                FireGun();
            }
        }
    }
}
