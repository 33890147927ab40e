/*
 * Draws one of the four map border strips and fades it in as a tracked transform nears that
 * border. Init reads the map's centre and size from App.MapBattle, computes the four world-space
 * limits, and places, turns and stretches this strip on its side. Update then sets the material's
 * alpha from the tracked position each frame. OnDespawn clears the track, so Update stops writing.
 */
using System;
using UnityEngine;
using Warship.Runtime.Entity.Plain;

namespace DrataVia
{
    public class MapEdgeView : BaseObj
    {
        [SerializeField] private float edgeSize = 10f;
        [SerializeField] private float offsetY = 4.9f;
        [SerializeField] private float scaleY = 2f;
        [SerializeField] private float hideDistance = 200f;

        private Broadside side;
        private Transform track;
        private Renderer render;

        float xpos;
        float xneg;
        float zpos;
        float zneg;

        private void Awake()
        {
            render = GetComponent<Renderer>();
        }

        public MapEdgeView Init(Broadside _side, Transform _track)
        {
            side = _side;
            track = _track;

            // Without a battle map, the limits stay at zero and the transform is left as it was.
            if (App.MapBattle != null && transform != null)
            {
                var mapCenter = App.MapBattle.MapCenter;
                var mapSize = App.MapBattle.MapSize;
                var mapHalfSize = App.MapBattle.MapHalfSize;

                xpos = mapCenter.x + mapHalfSize.x;
                xneg = mapCenter.x - mapHalfSize.x;
                zpos = mapCenter.z + mapHalfSize.y;
                zneg = mapCenter.z - mapHalfSize.y;

                switch (side)
                {
                    case Broadside.Front:
                        // Front sits on +x and Back on -x, both running along z; Left and Right
                        // sit on -z and +z. With the defaults the height is 4.9 × 2 = 9.8.
                        transform.position = new Vector3(xpos, offsetY * scaleY, mapCenter.z);
                        transform.rotation = Quaternion.Euler(90, 90, 0);
                        // The length scale is the side length over edgeSize, so a 1000-long side
                        // with edgeSize 10 gives 100.
                        transform.localScale = new Vector3(mapSize.y / edgeSize, 1, scaleY);
                        break;
                    case Broadside.Back:
                        transform.position = new Vector3(xneg, offsetY * scaleY, mapCenter.z);
                        transform.rotation = Quaternion.Euler(90, 90, 0);
                        transform.localScale = new Vector3(mapSize.y / edgeSize, 1, scaleY);
                        break;
                    case Broadside.Left:
                        transform.position = new Vector3(mapCenter.x, offsetY * scaleY, zneg);
                        transform.rotation = Quaternion.Euler(90, 0, 0);
                        transform.localScale = new Vector3(mapSize.x / edgeSize, 1, scaleY);
                        break;
                    case Broadside.Right:
                        transform.position = new Vector3(mapCenter.x, offsetY * scaleY, zpos);
                        transform.rotation = Quaternion.Euler(90, 0, 0);
                        transform.localScale = new Vector3(mapSize.x / edgeSize, 1, scaleY);
                        break;
                    default:
                        throw new NotSupportedException(string.Format("Unknown Broadside \"{0}\"", side));
                }
            }

            return this;
        }

        protected override void OnDespawn()
        {
            side = Broadside.MaxSide;
            track = null;
        }

        private void Update()
        {
            if (track == null)
            {
                return;
            }

            float alpha = 0f;

            var pos = track.transform.position;
            // The strip is fully visible once the tracked point is past any limit.
            if (pos.x > xpos || pos.x < xneg || pos.z > zpos || pos.z < zneg)
            {
                alpha = 1f;
            }
            else if (pos.x > xpos - hideDistance)
            {
                // The first matching side wins, in the order +x, -x, +z, -z, not the nearest one.
                // Alpha rises linearly across hideDistance: with xpos 500 and hideDistance 200, x
                // = 450 gives 1 - 50/200 = 0.75.
                alpha = Mathf.Clamp01(1f - Mathf.Abs(pos.x - xpos) / hideDistance);
            }
            else if (pos.x < xneg + hideDistance)
            {
                alpha = Mathf.Clamp01(1f - Mathf.Abs(pos.x - xneg) / hideDistance);
            }
            else if (pos.z > zpos - hideDistance)
            {
                alpha = Mathf.Clamp01(1f - Mathf.Abs(pos.z - zpos) / hideDistance);
            }
            else if (pos.z < zneg + hideDistance)
            {
                alpha = Mathf.Clamp01(1f - Mathf.Abs(pos.z - zneg) / hideDistance);
            }

            // Writes to sharedMaterial, so the colour changes for every renderer using that
            // material.
            render.sharedMaterial.SetColor(Constants.Shader_Color, new Color(1, 1, 1, alpha));
        }
    }
}
