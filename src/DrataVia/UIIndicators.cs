/*
 * Owns the containers for ship image indicators, ship text indicators and damage hit texts. It
 * calls Boot.PreSpawn for each of the three types when it spawns and Boot.UnSpawn for the same
 * types when it despawns. Each Spawn method asks Boot for one instance placed under its matching
 * container transform.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIIndicators : BaseUI
    {
        [SerializeField] Transform shipsImages;
        [SerializeField] Transform shipsTexts;
        [SerializeField] Transform hitDamage;

        protected override void OnSpawn()
        {
            Boot.PreSpawn<UIShipIndicatorImages>();
            Boot.PreSpawn<UIShipIndicatorTexts>();
            Boot.PreSpawn<UIDamageHitText>();
        }
        protected override void OnDespawn()
        {
            Boot.UnSpawn<UIShipIndicatorImages>();
            Boot.UnSpawn<UIShipIndicatorTexts>();
            Boot.UnSpawn<UIDamageHitText>();
        }

        public UIShipIndicatorImages SpawnShipImages()
        {
            return Boot.Spawn<UIShipIndicatorImages>(shipsImages);
        }
        public UIShipIndicatorTexts SpawnShipTexts()
        {
            return Boot.Spawn<UIShipIndicatorTexts>(shipsTexts);
        }
        public UIDamageHitText SpawnHitDamage()
        {
            return Boot.Spawn<UIDamageHitText>(hitDamage);
        }
    }
}
