/*
 * Keeps a minimap of ship icons over a map texture. Init spawns an icon for every known ship,
 * subscribes to ship added, destroyed and removed events, and caches half the image size. It also
 * starts a coroutine that every 0.2 seconds moves and turns each icon to follow its ship. World
 * positions become icon positions through App.MapBattle.GetMapCoords, scaled by those half sizes.
 * Deinit unsubscribes, despawns all icons, hides the object and drops the texture, so Init must
 * run again before the map is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIMiniMap : BaseUI
    {
        [SerializeField] private RawImage _image;
        [SerializeField] private Transform _parentMiniship;

        private Coroutine _coroutine;

        private List<UIMiniShip> ships;

        public Vector3 pos, scale;

        /// <summary>
        /// Half the image width and height, set in Init; positions from GetMapCoords are multiplied
        /// by these.
        /// </summary>
        private float hWidth = 1, hHeight = 1;

        public void Deinit()
        {
            CloseCoroutine();
            App.PlayersHolder.ShipAdded -= Match_OnShipAdded;
            App.Match.ShipDestroyed -= Match_OnShipDestroyed;
            App.Match.ShipRemoved -= Match_OnShipRemoved;

            // ships is null before the first Init and after a Deinit, so a repeated Deinit skips
            // this block.
            if (ships != null)
            {
                foreach (var ship in ships)
                {
                    ship.Despawn();
                }

                ships.Clear();
                ships = null;
            }
            // Deactivating the object makes Unity stop its running coroutines, and the UpdateShips
            // loop also ends once the object is inactive in the hierarchy.
            gameObject.SetActive(false);
            _image.texture = null;
        }

        private void CloseCoroutine()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
        }

        public Vector2 GetMinimapSize()
        {
            // Bounds of the image measured in its own space; doubling the extents gives the full
            // width and height.
            var b = RectTransformUtility.CalculateRelativeRectTransformBounds(_image.rectTransform);
            return new Vector2(b.extents.x * 2f, b.extents.y * 2f);
        }

        public void AssignTexture(Texture texture)
        {
            _image.texture = texture;
        }

        public void Init()
        {
            CloseCoroutine();
            // StartCoroutine runs UpdateShips at once up to its first yield. On a first Init or
            // after a Deinit, ships is still null at that point, so the null check there waits one
            // frame, and by then the list below has been filled.
            _coroutine = StartCoroutine(UpdateShips());
            ships = new List<UIMiniShip>();

            foreach (var ship in App.PlayersHolder.AllShips)
            {
                AddShip(ship);
            }

            App.PlayersHolder.ShipAdded += Match_OnShipAdded;
            App.Match.ShipDestroyed += Match_OnShipDestroyed;
            App.Match.ShipRemoved += Match_OnShipRemoved;
            // Half sizes are cached once here, so a later resize of the image does not change icon
            // positions.
            hWidth = _image.rectTransform.rect.width / 2f;
            hHeight = _image.rectTransform.rect.height / 2f;
        }

        private void Match_OnShipAdded(object sender, EventArgsGeneric<Ship> e)
        {
            // Init already added every ship from AllShips, so ships the event reports again are
            // filtered out.
            if (HasShip(e.Object1)) return;

            AddShip(e.Object1);
        }

        private void AddShip(Ship ship)
        {
            ships.Add(App.UI.SpawnMiniShip(_parentMiniship).Init(ship));
        }

        private void Match_OnShipDestroyed(Ship ship)
        {
            // FindShip returns null for a ship that never got an icon, so both handlers expect
            // every destroyed or removed ship to be on the map.
            var shipUI = FindShip(ship);
            shipUI.SetDead();
        }

        private void Match_OnShipRemoved(Ship ship)
        {
            var shipUI = FindShip(ship);
            shipUI.SetShow(false);
        }
        
        private UIMiniShip FindShip(Ship ship)
        {
            for (int i = 0; i < ships.Count; i++)
            {
                // Linear scan matching by reference; the first hit is returned.
                if (ships[i].Ship == ship)
                {
                    return ships[i];
                }
            }

            return null;
        }

        private bool HasShip(Ship ship)
        {
            return FindShip(ship) != null;
        }

        private IEnumerator UpdateShips()
        {
            var delay = new WaitForSeconds(0.2f);
            while (gameObject.activeInHierarchy)
            {
                // This only waits one frame and then falls through to the loop, which relies on
                // Init having set the list during that frame.
                if (ships == null)
                {
                    yield return null;
                }

                for (int i = 0; i < ships.Count; i++)
                {
                    var ui = ships[i];
                    ui.Rect.anchoredPosition = GetMapImageCoords(ui.Ship.transform.position);
                    // World yaw around Y becomes a UI roll around Z. It is negated because a
                    // positive Y rotation turns clockwise seen from above, while a positive Z
                    // rotation turns a UI element anticlockwise on screen.
                    ui.Rect.rotation = Quaternion.Euler(0, 0, -ui.Ship.transform.rotation.eulerAngles.y);
                }
                yield return delay;
            }
        }
        private Vector2 GetMapImageCoords(Vector3 pos)
        {
            if (App.MapBattle != null)
            {
                // Example: with an image 300 units wide, hWidth is 150, so a map x of 0.5 places
                // the icon 75 units from its anchor.
                Vector2 coords = App.MapBattle.GetMapCoords(pos);
                coords.x *= hWidth;
                coords.y *= hHeight;
                return coords;
            }
            else
            {
                // Without a battle map, every icon sits at its anchor point.
                return Vector2.zero;
            }
        }
    }
}
