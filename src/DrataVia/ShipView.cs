/*
 * Drives a ship's visual parts: sail and hull colliders, flag renderers, fire effects and the
 * sails cutoff. Awake prepares children once, InitInternal binds the view data, Init attaches the
 * view to a Ship and resets its per-use state, and Deinit detaches it and hands it back through
 * viewData.Despawn. SetHullsRatio turns hull health into a number of burning fire places. It keeps
 * freeFires and fireEffects as complementary sets of place indices, so each place is either free
 * or holds one fire.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Warship.Runtime.Data.Ship;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
    public class ShipView : BaseBehaviour
    {
        public Transform lods;
        public Transform guns;
        public Transform sails;
        public Transform hulls;
        public Transform flags;
        public Transform indicatorSails;
        public Transform indicatorHulls;
        public SailsViewSettings sailsSettings;
        public Transform firePlaces;
        public Transform foam;
        public ShipCategory deathCategory;

        /// <summary>
        /// Captured from the sails component in Awake and used whenever the default skin is
        /// requested or the view data lacks skins.
        /// </summary>
        private Texture defaultSailsSkin;

        private ShipViewData viewData;

        /// <summary>
        /// Filled once in Awake from the sails subtree, so colliders added later are never tagged
        /// or bound to a ship.
        /// </summary>
        private readonly List<ShipCollider> sailsColliders = new List<ShipCollider>();
        private readonly List<ShipCollider> hullsColliders = new List<ShipCollider>();
        /// <summary>
        /// Indices of children of firePlaces that hold no fire; Init refills it with every index,
        /// and SetHullsRatio moves indices between it and fireEffects.
        /// </summary>
        private readonly List<int> freeFires = new List<int>();
        /// <summary>
        /// Each effect records its place index, so extinguishing it can return that index to
        /// freeFires.
        /// </summary>
        private readonly List<ShipFireEffect> fireEffects = new List<ShipFireEffect>();
        private readonly List<SkinnedMeshRenderer> flagsRenderers = new List<SkinnedMeshRenderer>();


        public float camFrontDist = 40.0f;
        public float shipHeightMax = 35.0f;
        public float pivotOffset = 3.5f;
        public float tiltMax = 10.0f;
        public float tiltSpeed = 1.0f;

        public IShipSails ShipSails { get; private set; }
        public CapsuleCollider Capsule { get; private set; }

        private void Awake()
        {
            Capsule = GetComponentInChildren<CapsuleCollider>();

            // These fill the existing lists in place, which is why they are readonly and allocated
            // at construction.
            sails.GetComponentsInChildren(sailsColliders);
            hulls.GetComponentsInChildren(hullsColliders);
            flags.GetComponentsInChildren(flagsRenderers);

            for (int i = 0; i < sailsColliders.Count; i++)
            {
                sailsColliders[i].SetPartType(PartType.Sail);
                sailsColliders[i].SetTriggers(true);
            }

            for (int i = 0; i < hullsColliders.Count; i++)
            {
                hullsColliders[i].SetPartType(PartType.Hull);
                hullsColliders[i].SetTriggers(true);
            }

            // Clears whatever sits under each fire place and activates the place. Destroy only
            // takes effect at the end of the frame, so each child is unparented first; otherwise
            // childCount would never drop and the while loop would not end.
            for (var i = 0; i < firePlaces.childCount; i++)
            {
                while (firePlaces.GetChild(i).childCount > 0)
                {
                    var child = firePlaces.GetChild(i).GetChild(0);

                    child.SetParent(null);
                    Destroy(child.gameObject);
                }
                firePlaces.GetChild(i).gameObject.SetActive(true);
            }

            // The sails implementation is chosen once here, and every later sails call goes
            // through ShipSails.
            if (sailsSettings.combined)
            {
                ShipSails = gameObject.AddComponent<ShipSailsCombined>().Init(this);
            }
            else
            {
                ShipSails = gameObject.AddComponent<ShipSailsSeparated>().Init(this);
            }

            // Has to follow the sails Init above, because the default texture is read from the
            // component just created.
            defaultSailsSkin = ShipSails.DefaultTexture;
        }

        /// <summary>
        /// Stores viewData, which SetSailsSkin and Deinit need, so this has to run before either of
        /// them. It returns this so the call can be chained.
        /// </summary>
        public ShipView InitInternal(string name, ShipViewData viewData)
        {
            this.name = name;
            this.viewData = viewData;

            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            Enable();

            return this;
        }

        /// <summary>
        /// Binds every collider to the ship, marks every fire place free and sets the sails to full
        /// health. SetSinking and Deinit undo the parts Init sets up.
        /// </summary>
        public ShipView Init(Ship ship)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;

            // Reactivates the objects that SetSinking switched off.
            foam.gameObject.SetActive(true);
            flags.gameObject.SetActive(true);
            firePlaces.gameObject.SetActive(true);

            for (int i = 0; i < sailsColliders.Count; i++)
            {
                sailsColliders[i].SetShip(ship);
            }

            for (int i = 0; i < hullsColliders.Count; i++)
            {
                hullsColliders[i].SetShip(ship);
            }

            freeFires.Clear();
            if (firePlaces != null)
            {
                for (var i = 0; i < firePlaces.childCount; ++i)
                {
                    freeFires.Add(i);
                }
            }

            // A ratio of 1 gives health 0, so the cutoff is set to cutoffRange.x.
            SetSailsRatio(1.0f);

            return this;
        }

        public void SetSinking()
        {
            foam.gameObject.SetActive(false);
            flags.gameObject.SetActive(false);
            firePlaces.gameObject.SetActive(false);
        }

        public ShipView Deinit()
        {
            // Disabling comes first, then the colliders drop their ship reference so hits on a
            // pooled view do not reach the old ship.
            Disable();

            for (int i = 0; i < sailsColliders.Count; i++)
            {
                sailsColliders[i].SetShip(null);
            }

            for (int i = 0; i < hullsColliders.Count; i++)
            {
                hullsColliders[i].SetShip(null);
            }

            // fireEffects is emptied, but freeFires is left as it is because Init rebuilds it.
            foreach (var f in fireEffects)
                f.Deinit();
            fireEffects.Clear();

            // The view is handed back to the view data, and its return value is passed straight
            // through.
            return viewData.Despawn(this);
        }

        public void SetHullsRatio(float ratio)
        {
            if (firePlaces == null)
                return;

            // Burning places are found as the total minus the free ones, so a ratio of 0 keeps
            // this count unchanged.
            var currFires = firePlaces.childCount - freeFires.Count;
            var needCount = currFires;
            // The places split health into childCount + 1 bands. For example, with 4 places each
            // band is 0.2, and a ratio of 0.5 gives health 0.5, 0.5 / 0.2 = 2.5, so 2 fires. A
            // ratio of exactly 0 skips this step; otherwise health 1 would ask for childCount + 1
            // fires, more than there are places.
            if (!Mathf.Approximately(ratio, 0.0f))
            {
                var onePlace = 1.0f / (firePlaces.childCount + 1);
                var health = 1.0f - Mathf.Clamp01(ratio);
                var healthPerPlace = health / onePlace;
                needCount = Mathf.FloorToInt(healthPerPlace);
            }

            if (needCount == currFires)
                return;

            if (needCount > currFires)
            {
                var spawn = needCount - currFires;
                // Throws rather than spawning partially when the free places cannot cover the
                // request.
                if (spawn > freeFires.Count)
                    throw new System.Exception($"Not Enough Free Places For Fire: Needed {spawn} Free {freeFires.Count} Ratio {ratio} Ship prefabname {name}");

                for (int i = 0; i < spawn; ++i)
                {
                    // A random free place is taken and removed, so no place gets two fires.
                    var place = freeFires.RandomElement();
                    freeFires.Remove(place);

                    var f = App.ViewData.Effects.SpawnHullsFire(firePlaces.GetChild(place));
                    f.SetFirePlace(place);
                    fireEffects.Add(f);
                }
            }
            else
            {
                var despawn = currFires - needCount;
                if (despawn > fireEffects.Count)
                    throw new System.Exception($"Not Enough Used Places to Extinguish: Needed {despawn} Used {fireEffects.Count} Ratio {ratio}");

                for (int i = 0; i < despawn; ++i)
                {
                    // A random burning fire is put out and its place goes back into the free pool.
                    var fire = fireEffects.RandomElement();
                    freeFires.Add(fire.FirePlace);
                    fireEffects.Remove(fire);
                    fire.Deinit();
                }
            }
        }

        public void SetSailsRatio(float ratio)
        {
            // Sail health is the inverse of the ratio. For example, a ratio of 0.25 gives health
            // 0.75 and a cutoff three quarters of the way from cutoffRange.x to cutoffRange.y.
            // Ratios outside 0..1 are clamped.
            var health = 1.0f - Mathf.Clamp01(ratio);
            var cutoff = Mathf.Lerp(sailsSettings.cutoffRange.x, sailsSettings.cutoffRange.y, health);
            ShipSails.SetCutoff(cutoff);
        }

        public void SetSailsSkin(SailsSkinType skin)
        {
            Texture texture;
            // The default texture is used for the Default skin, or when the view data reports that
            // skins are missing; otherwise the skin is loaded through viewData.
            if (skin == SailsSkinType.Default || viewData.LackSkins)
            {
                texture = defaultSailsSkin;
            }
            else
            {
                texture = viewData.LoadSkin(skin);
            }
            ShipSails.SetTexture(texture);
        }

        public void SetFlag(FlagType flag)
        {
            for (int i = 0; i < flagsRenderers.Count; ++i)
            {
                // Renderer.material gives each renderer its own material instance, so filling it
                // changes only this ship's flags.
                App.ViewData.FillMaterialFlag(this.flagsRenderers[i].material, flag);
            }
        }
    }
}
