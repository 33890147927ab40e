/*
 * Draws one squad marker per gun squad of the current weapon sector inside the sectors container.
 * UpdateScope rebuilds the markers only when it gets a different sector object, and updates every
 * marker on each call. OnSpawn and OnDespawn prepare and release the UIScopeSquad objects through
 * Boot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrataVia
{
    public class UIScope : BaseUI
    {
        // ReSharper disable FieldCanBeMadeReadOnly.Local
        [SerializeField] private Transform sectors;
        // ReSharper restore FieldCanBeMadeReadOnly.Local

        private List<UIScopeSquad> squads = new List<UIScopeSquad>();
        private WeaponSector sector;

        protected override void OnSpawn()
        {
            this.sectors.gameObject.SetActive(false);

            Boot.PreSpawn<UIScopeSquad>();
        }

        protected override void OnDespawn()
        {
            Boot.UnSpawn<UIScopeSquad>();
        }

        private UIScopeSquad SpawnSquad(GunSquad squad, int index, int total)
        {
            return Boot.Spawn<UIScopeSquad>(this.sectors).Init(squad, index, total);
        }

        public void UpdateScope(WeaponSector ws)
        {
            // Sectors are compared by reference; passing null removes all markers and hides the
            // container.
            if (this.sector != ws)
            {
                for (int i = 0; i < this.squads.Count; i++)
                    this.squads[i].Despawn();

                this.squads.Clear();

                this.sector = ws;
                this.sectors.gameObject.SetActive(this.sector != null);

                if (this.sector != null)
                {
                    // Each marker gets its index and the count; three squads, for example, give
                    // indices 0, 1 and 2 with total 3.
                    for (int i = 0; i < this.sector.Squads.Count; i++)
                        this.squads.Add(this.SpawnSquad(this.sector.Squads[i], i, this.sector.Squads.Count));
                }
            }

            for (int i = 0; i < this.squads.Count; i++)
                this.squads[i].UpdateSquad();
        }
    }
}
