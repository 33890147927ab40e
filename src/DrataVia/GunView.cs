/*
 * Wraps a spawned gun object around the GunInfo it was made from. Init stores the info, turns the
 * gun to face its broadside sector, calls Disable and returns itself so spawn code can chain.
 * Deinit drops the info and despawns the object.
 */
using System;
using UnityEngine;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
    public class GunView : BaseBehaviour
    {
        private GunInfo info;

        public int Index
        {
            get { return info.index; }
        }

        public int Caliber
        {
            get { return info.caliber; }
        }

        public Broadside Sector
        {
            get { return info.sector; }
        }

        public GunType Type
        {
            get { return info.type; }
        }

        public GunSubType SubType
        {
            get { return info.subtype; }
        }

        public GunView Init(GunInfo _info)
        {
            info = _info;
            // Yaw in local space is Front 0°, Right 90°, Back 180° and Left 270°. Any other sector
            // throws after info has already been stored.
            switch (Sector)
            {
                case Broadside.Front:
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                    break;
                case Broadside.Right:
                    transform.localEulerAngles = new Vector3(0, 90, 0);
                    break;
                case Broadside.Back:
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    break;
                case Broadside.Left:
                    transform.localEulerAngles = new Vector3(0, 270, 0);
                    break;
                default:
                    throw new Exception(string.Format("Unsupported Sector Type \"{0}\"", Sector));
            }
            Disable();
            return this;
        }

        public void Deinit()
        {
            // After this every property above throws, since they all read through info.
            info = null;
            Boot.Despawn(gameObject);
        }
    }
}
