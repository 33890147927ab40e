/*
 * Battle map that, on load, records the map's centre and half size, gathers team spawn points and
 * bot waypoints from child transforms, and sets up a minimap texture. The centre and half size
 * feed GetMapCoords and CreateBoundBoxes, and MapEdgeView reads MapCenter, MapSize and
 * MapHalfSize. So they must be set before anything queries the map. Unload releases the minimap
 * texture before running the base unload.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DrataVia
{
    public class MapBattle : MapBase
    {
        [SerializeField] private Transform teamSpawns;
        [SerializeField] private Transform flagAreas;
        [SerializeField] private Transform botWaypointsParent;

        [SerializeField] private Camera minimapCamera;

        private List<List<SpawnPoint>> teamSpawnPoints = new List<List<SpawnPoint>>();

        public Vector3 MapCenter { get; private set; }
        [SerializeField] private Vector2 mapSize = new Vector2(1000f, 1000f);
        public Vector2 MapSize { get { return mapSize; } }

        public Vector2 MapHalfSize { get; private set; }

        Transform bounds;
        List<BoxCollider> boundBoxes = new List<BoxCollider>();

        public List<Transform> BotWaypoints { get; private set; }

        private const float BoundWidth = 0.1f;
        private const float BoundHeight = 1000f;

        private RenderTexture _minimapTexture;

        public List<List<SpawnPoint>> TeamSpawnPoints { get { return teamSpawnPoints; } }

        protected override void OnLoad()
        {
            base.OnLoad();
            MapCenter = transform.position;
            // With the default 1000 × 1000 size, the half size is 500 × 500.
            MapHalfSize = MapSize / 2f;
            FindSpawns();
            FindBotTestSpawnPoints();
            InitMinimap();
        }

        protected override void OnUnload()
        {
            if (_minimapTexture != null)
                RenderTexture.ReleaseTemporary(_minimapTexture);

            _minimapTexture = null;

            base.OnUnload();
        }

        private void FindSpawns()
        {
            // One list is made per child of teamSpawns, so a team's index is its child's position
            // in the hierarchy.
            for (int i = 0; i < teamSpawns.childCount; i++)
            {
                var points = new List<SpawnPoint>();
                teamSpawnPoints.Add(points);
                var team = teamSpawns.GetChild(i);
                team.GetComponentsInChildren(points);
            }
        }

        void OnApplicationPause(bool status)
        {
            // Unity passes true when the application is paused, and that is treated here as
            // leaving the battle.
            if (status)
                App.EventsManager.Raise(EventLogic.ExitFromBattleByGameClose);
        }

        void InitMinimap()
        {
            // Unity's overloaded == reports a destroyed component as null, so a map destroyed
            // before this runs does nothing.
            if (this == null)
                return;

            var size = App.UI.MiniMap.GetMinimapSize();
            _minimapTexture = RenderTexture.GetTemporary((int)size.x, (int)size.y);
            if (minimapCamera)
            {
                minimapCamera.targetTexture = _minimapTexture;
                App.UI.MiniMap.AssignTexture(_minimapTexture);
                minimapCamera.gameObject.SetActive(true);
                // The camera is switched on and then switched off again through Boot.WaitFrames
                // with 10, so it does not keep rendering for the rest of the battle. The callback
                // checks that the camera still exists.
                Boot.WaitFrames(10, () =>
                    {
                        if (minimapCamera != null)
                            minimapCamera.gameObject.SetActive(false);
                    });
            }
        }

        /// <summary>
        /// Builds four thin invisible walls around the map. Two boxes 0.1 wide sit at x = ±half
        /// size and run the map's depth; two sit at z = ±half size and run its width; all are 1000
        /// high. With a 1000 × 1000 map the walls sit at ±500.
        /// </summary>
        void CreateBoundBoxes()
        {
            var bo = new GameObject("Bounds");
            bounds = bo.transform;
            bounds.SetParent(transform, false);
            bounds.localPosition = Vector3.zero;

            var box = new GameObject("Box").AddComponent<BoxCollider>();
            box.transform.SetParent(bounds, false);
            box.size = new Vector3(BoundWidth, BoundHeight, MapSize.y);
            box.transform.localPosition = new Vector3(MapHalfSize.x, 0, 0);
            boundBoxes.Add(box);

            box = new GameObject("Box").AddComponent<BoxCollider>();
            box.transform.SetParent(bounds, false);
            box.size = new Vector3(BoundWidth, BoundHeight, MapSize.y);
            box.transform.localPosition = new Vector3(-MapHalfSize.x, 0, 0);
            boundBoxes.Add(box);

            box = new GameObject("Box").AddComponent<BoxCollider>();
            box.transform.SetParent(bounds, false);
            box.size = new Vector3(MapSize.x, BoundHeight, BoundWidth);
            box.transform.localPosition = new Vector3(0, 0, MapHalfSize.y);
            boundBoxes.Add(box);

            box = new GameObject("Box").AddComponent<BoxCollider>();
            box.transform.SetParent(bounds, false);
            box.size = new Vector3(MapSize.x, BoundHeight, BoundWidth);
            box.transform.localPosition = new Vector3(0, 0, -MapHalfSize.y);
            boundBoxes.Add(box);
        }

        private void FindBotTestSpawnPoints()
        {
            BotWaypoints = new List<Transform>();
            // Only direct children are taken, in hierarchy order.
            for (int i = 0; i < botWaypointsParent.transform.childCount; i++)
            {
                BotWaypoints.Add(botWaypointsParent.transform.GetChild(i));
            }
        }

        public Vector2 GetMapCoords(Vector3 pos)
        {
            // Normalises a world position to -1 to 1 across the map. With the centre at the origin
            // and a half size of 500, (250, y, -500) maps to (0.5, -1). World z becomes the second
            // coordinate.
            return new Vector2((pos.x - MapCenter.x) / MapHalfSize.x, (pos.z - MapCenter.z) / MapHalfSize.y);
        }
    }
}
