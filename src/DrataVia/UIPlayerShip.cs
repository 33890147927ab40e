/*
 * Drives the player's ship panel: the name, the speed, the hull and sail bars, a ship icon turned
 * to the ship's heading relative to the camera, and gun squad indicators grouped by sector.
 * OnSpawn collects the squad widgets under each sector child once and hides them. Init binds them
 * by index to the weapon's sectors and squads and keeps only the bound ones in a flat list. Update
 * then eases the rotation and refreshes each bound squad every frame while inited is set. Deinit
 * unbinds the squads and resets the values, so Init can run again for another ship.
 */
using System.Collections.Generic;
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIPlayerShip : BaseUI
    {
        [SerializeField] private UIPlayerHealth sails;
        [SerializeField] private UIPlayerHealth hulls;

        [SerializeField] private RectTransform boxShip;
        [SerializeField] private RectTransform boxSectors;

        [SerializeField] private Text textName;
        [SerializeField] private Text textSpeed;

        /// <summary>
        /// Starting at -1 means the first SetSpeed(0) differs from the cached value and so writes
        /// the text.
        /// </summary>
        private int speed = -1;
        private float currentRot = 0.0f;
        private float desiredRot = 0.0f;

        private bool inited;

        /// <summary>
        /// Holds one list per child of boxSectors, in child order, so index s must line up with
        /// weapon.Sectors[s].
        /// </summary>
        private List<List<UIPlayerSquad>> sectors = new List<List<UIPlayerSquad>>();
        private List<UIPlayerSquad> squads = new List<UIPlayerSquad>();

        private ShipWeaponMain weapon;

        protected override void OnSpawn()
        {
            for (int s = 0; s < boxSectors.childCount; s++)
            {
                // This local list, not the field of the same name, receives the sector's widgets.
                List<UIPlayerSquad> squads = new List<UIPlayerSquad>();
                boxSectors.GetChild(s).GetComponentsInChildren(squads);
                foreach (UIPlayerSquad squad in squads)
                {
                    squad.Deinit();
                }

                sectors.Add(squads);
            }

            Disable();
        }

        public void Init(string name, ShipWeaponMain _weapon, int maxHulls, int maxSails)
        {
            weapon = _weapon;

            textName.text = name;
            SetSpeed(0);
            SetRotation(0f);
            // SetRotation only sets the target, so the eased angle is zeroed here to make the icon
            // snap to 0 instead of turning from the previous ship's angle.
            currentRot = 0.0f;
            hulls.SetMax(maxHulls);
            sails.SetMax(maxSails);
            hulls.Set(maxHulls, 0);
            sails.Set(maxSails, 0);
            for (int s = 0; s < sectors.Count; s++)
            {
                for (int i = 0; i < sectors[s].Count; i++)
                {
                    // Widgets beyond the squad count of the weapon's sector stay deinitialized and
                    // out of the update list; with 4 widgets and 3 squads, the fourth stays
                    // hidden.
                    if (i >= weapon.Sectors[s].Squads.Count)
                    {
                        continue;
                    }

                    sectors[s][i].Init(weapon.Sectors[s].Squads[i]);
                    squads.Add(sectors[s][i]);
                }
            }
            Enable();
            inited = true;
        }

        public void Deinit()
        {
            inited = false;
            Disable();
            weapon = null;
            foreach (UIPlayerSquad squad in squads)
            {
                squad.Deinit();
            }
            // Clearing the list keeps the next Init from adding the same widgets a second time.
            squads.Clear();
            SetSpeed(0);
            SetRotation(0f);
            currentRot = 0.0f;
            hulls.Set(0, 0);
            sails.Set(0, 0);
        }

        public void SetHealth(int hulls, int restoreHulls, int sails, int restoreSails)
        {
            this.hulls.Set(hulls, restoreHulls);
            this.sails.Set(sails, restoreSails);
        }

        public void SetSpeed(int speed)
        {
            if (this.speed == speed)
            {
                return;
            }

            this.speed = speed;
            textSpeed.text = this.speed.ToString();
        }

        public void SetRotation(float rotation)
        {
            this.desiredRot = rotation;
        }

        private void Update()
        {
            if (!inited)
            {
                return;
            }

            // LerpAngle takes the short way around the circle, so going from 350 to 10 it passes
            // through 0, covering about 2*deltaTime of the remaining gap each frame.
            currentRot = Mathf.LerpAngle(currentRot, desiredRot, 2 * Time.deltaTime);

            // The icon's z angle is the camera yaw minus the ship's heading, so the icon shows the
            // ship as seen from the current view.
            boxShip.rotation = Quaternion.Euler(0, 0, App.ShipCamera.CamSlot.transform.rotation.eulerAngles.y - currentRot);

            for (int i = 0; i < squads.Count; i++)
            {
                squads[i].UpdateSquad();
            }
        }
    }
}
