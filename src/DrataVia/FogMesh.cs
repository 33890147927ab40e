/*
 * Makes the fog mesh follow the camera across the plane each frame, pinned at height 0.
 */
namespace DrataVia
{
    using UnityEngine;

    public class FogMesh : BaseObj
    {
        protected override void OnSpawn()
        {
        }

        void Update ()
        {
            Vector3 pos = Boot.UnityCamera.transform.position;
            transform.position = new Vector3(pos.x,0,pos.z);
        }
    }
}
