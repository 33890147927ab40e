/*
 * Follows a target ship with a third-person camera built from a three-level rig: this object sits
 * on the target and yaws, a Pivot child carries height and pitch, and a CamSlot child holds the
 * camera's offset. Init must run before Update does any work; it computes far-mode distances,
 * snaps the rig into place and enables the object. The zoom button switches between an orbiting
 * far view and a zoom view placed ahead of the ship. Each frame Update applies input rotation,
 * positions the rig for the current mode, then raycasts along the camera's view to report the
 * aimed object, ship and point.
 */
using System;
using UnityEngine;

namespace DrataVia
{
    public class ShipCamera : BaseObj
    {
        public enum Mode
        {
            Far,
            Zoom
        }


        public event EventHandler RotationChanged;


        [SerializeField] private float _zoomAngle = 10;
        [SerializeField] private float _zoomFOV = 10;

        [SerializeField] private float _smoothTurning = 10.0f;

        [SerializeField] private float _startOrbitX = 7;
        [SerializeField] private float _startOrbitY = -7;

        /// <summary>
        /// Far-mode distance computed by CalcFarMode; UpdateCollisionRaycast eases
        /// _desiredModeDistance back to it once nothing blocks the view.
        /// </summary>
        private float _farModeDist;

        [SerializeField]
        private float _farModeDistCoeff = 82;

        [SerializeField] private float _pivotHeightCoeff = 2.14f;

        [SerializeField][ShowOnly] private Mode _mode;
        /// <summary>
        /// Target camera distance in far mode, shortened by collision checks; _modeDistance lerps
        /// toward it each frame and is the value actually applied to CamSlot.
        /// </summary>
        private float _desiredModeDistance;
        private float _modeDistance;
        [SerializeField] [ShowOnly] private float _zoomDist;
        [SerializeField] [ShowOnly] private float _zoomHeightMax;
        [SerializeField] private float _zoomHeightMin = 2.5f;

        public bool IsZoom => _mode == Mode.Zoom;

        /// <summary>
        /// Only Rotate checks this flag, so a locked camera still follows the target and updates
        /// its aim raycast.
        /// </summary>
        private bool _isLock;

        public void Lock()
        {
            _isLock = true;
            Debug.Log("LOCK CAMERA");
        }

        public void Unlock()
        {
            _isLock = false;
            Debug.Log("UNLOCK LOCK CAMERA");
        }

        [SerializeField] private float _zoomScrollSpeed;
        [SerializeField] private float _zoomHorizontalSpeed;
        [SerializeField] [ShowOnly] private float _zoomHeightCurrent;
        private float _zoomAngleTanCoeff;

        [SerializeField] [ShowOnly] private Transform _target;
        private Transform _camSlot;
        private Transform _pivot;
        private float _pivotHeight;
        private float _desiredPivotHeight;
        private float _minDist;
        private Vector3 _hitPoint;
        private Vector3 _hitWaterplanePoint;

        /// <summary>
        /// Reused hit buffer; when more than 10 colliders lie on the ray, only 10 are reported.
        /// </summary>
        private readonly RaycastHit[] _hits = new RaycastHit[10];

        [SerializeField] private float _minDistAngle;
        [SerializeField] private float _maxDistAngle;

        [SerializeField] [ShowOnly] private float _orbitX;
        [SerializeField] [ShowOnly] private float _orbitY;

        private Vector3 _desiredZoomPos;
        private Vector3 _desiredZoomRot;
        private Vector3 _currentPositionAdd;

        private Quaternion _transformDesiredRot;
        private Quaternion _pivotDesiredRot;

        [SerializeField] [ShowOnly] private float _rot1;
        [SerializeField] [ShowOnly] private float _rot2;

        [SerializeField] [ShowOnly] private float _targetYAngle;

        private float _minShootingDistance;
        private float _maxShootingDistance;
        private float _currentShootingDistance;

        private float _shipHeightCoeff;

        public GameObject HitObject { get; private set; }
        public Ship HitShip { get; private set; }
        public Vector3 Point => _hitPoint;

        public float OrbitX => _orbitX;
        public float OrbitY => _orbitY;


        public Transform CamSlot => _camSlot;

        /// <summary>
        /// The Pivot and CamSlot children are created only when missing, so a respawned camera
        /// reuses its rig; the object stays disabled until Init.
        /// </summary>
        protected override void OnSpawn()
        {
            if (_pivot == null)
            {
                var pivot = new GameObject("Pivot");
                _pivot = pivot.transform;
                _pivot.SetParent(transform, false);
            }

            if (_camSlot == null)
            {
                var camSlot = new GameObject("CamSlot");
                _camSlot = camSlot.transform;
                _camSlot.SetParent(_pivot, false);
            }

            App.EventsManager.Subscribe(EventLogic.ZoomBtn, OnZoom);

            Disable();
        }

        /// <summary>
        /// Each zoom button press flips the mode: Zoom goes to Far and Far goes to Zoom.
        /// </summary>
        private void OnZoom(object sender, EventArgs e)
        {
            switch (_mode)
            {
                case Mode.Zoom:
                    CamDown();
                    break;

                case Mode.Far:
                    CamUp();
                    break;
            }
        }

        public void Init(Transform target, float frontDist, float minShootDistance, float maxShootDistance, float heightCoeff)
        {
            _zoomDist = frontDist;
            _minDist = frontDist;
            _shipHeightCoeff = heightCoeff;

            Boot.PlaceCam(_camSlot);

            _target = target;
            _minShootingDistance = minShootDistance;
            _maxShootingDistance = maxShootDistance;
            // With _zoomAngle 10 the tangent is about 0.176, so zoom height grows as the shooting
            // distance grows beyond _zoomDist.
            _zoomAngleTanCoeff = Mathf.Tan(_zoomAngle * Mathf.Deg2Rad);
            // For example, with a max shooting distance of 400 and a front distance of 40, the max
            // zoom height is 360 × 0.176 ≈ 63.4.
            _zoomHeightMax = (_maxShootingDistance - _zoomDist) * _zoomAngleTanCoeff;

            _mode = Mode.Far;
            // CamDown computes the far distances and pivot height copied below; the pitch it sets
            // is then replaced by _startOrbitY.
            CamDown();
            _orbitX = _startOrbitX + _target.rotation.eulerAngles.y;
            _orbitY = _startOrbitY;

            // Snapping the smoothed values to their targets keeps the rig from easing out from
            // zero distance during the first frames.
            _modeDistance = _desiredModeDistance;
            _pivotHeight = _desiredPivotHeight;

            transform.position = _target.position;
            _pivot.localPosition = Vector3.up * _pivotHeight;
            _camSlot.localPosition = -Vector3.forward * _modeDistance;

            // Unless locked, a zero rotation clamps _orbitY into the far-mode angle range and
            // raises RotationChanged.
            Rotate(Vector2.zero);

            Enable();
        }

        public void Deinit()
        {
            _mode = Mode.Far;

            _target = null;
            Disable();
        }

        private void CamUp()
        {
            _mode = Mode.Zoom;

            ZoomIn();
        }

        private void CamDown()
        {
            _mode = Mode.Far;

            CalcFarMode();
            ZoomOut();
        }

        private void ZoomIn()
        {
            _orbitY = _zoomAngle;
            // Height grows with range past the front distance; a shooting distance of 200 with
            // front distance 40 gives 160 × 0.176 ≈ 28.2, clamped to [_zoomHeightMin,
            // _zoomHeightMax].
            _zoomHeightCurrent = (_currentShootingDistance - _zoomDist) * _zoomAngleTanCoeff;
            _zoomHeightCurrent = Mathf.Clamp(_zoomHeightCurrent, _zoomHeightMin, _zoomHeightMax);

            Boot.UnityCamera.SetFovSmoothly(_zoomFOV, 0.5f);

            _pivot.localRotation = Quaternion.Euler(-_orbitY, 0, 0);

            App.UI.SetZoom(true);
        }

        private void ZoomOut()
        {
            // Pitch toward the aimed water point: a pivot height of 40 at distance 400 gives
            // -atan(0.1) ≈ -5.7 degrees.
            _orbitY = -Mathf.Atan(_desiredPivotHeight / _currentShootingDistance) * Mathf.Rad2Deg;

            _pivot.localRotation = Quaternion.Euler(-_orbitY, 0, 0);

            Boot.UnityCamera.SetFovSmoothly(60, 0.5f);

            App.UI.SetZoom(false);
        }

        /// <summary>
        /// In far mode input orbits the camera within the clamped pitch range; in zoom mode
        /// horizontal input turns at _zoomHorizontalSpeed and vertical input changes height.
        /// </summary>
        private void Rotate(Vector2 rot)
        {
            if (_isLock) return;

            if (_mode == Mode.Zoom)
            {
                _orbitX += rot.x * _zoomHorizontalSpeed;
                _orbitX = Utils.WrapAngle(_orbitX);
                float lastY = _orbitY;
                _orbitY -= rot.y;
                // Since _orbitY just dropped by rot.y, this raises the height by rot.y ×
                // _zoomScrollSpeed before clamping.
                _zoomHeightCurrent -= (_orbitY - lastY) * _zoomScrollSpeed;
                _zoomHeightCurrent = Mathf.Clamp(_zoomHeightCurrent, _zoomHeightMin, _zoomHeightMax);
                // _orbitY is restored, so zoom pitch stays fixed at _zoomAngle.
                _orbitY = _zoomAngle;
            }
            else
            {
                _orbitX += rot.x;
                _orbitX = Utils.WrapAngle(_orbitX);

                _orbitY += rot.y;
                _orbitY = Mathf.Clamp(_orbitY, _minDistAngle, _maxDistAngle);
            }

            RotationChanged.SafeRaise(this, EventArgs.Empty);
        }

        private void CalcFarMode()
        {
            var shipHeightMin = 25f;
            var shipHeightMax = 60f;

            var minDistMin = 25;
            var minDistMax = 47;

            // The two factors are not clamped. For example, a height coefficient of 42.5 gives 0.5
            // and a front distance of 25 gives 0, so distCoeff is 1.25, the distance is 1.25 × 82
            // = 102.5, and the pivot height is 102.5 / 2.14 ≈ 47.9.
            var lerpHeishtVal = ((_shipHeightCoeff - shipHeightMin) / (shipHeightMax - shipHeightMin));
            var lerpFrontVal = ((_minDist - minDistMin) / (minDistMax - -minDistMin));

            var distCoeff = 1 + (lerpHeishtVal * 0.5f) + (lerpFrontVal * 0.5f);

            _desiredModeDistance = distCoeff * _farModeDistCoeff;

            _desiredPivotHeight = _desiredModeDistance / _pivotHeightCoeff;

            _farModeDist = _desiredModeDistance;
        }

        private void UpdateAimRaycast()
        {
            HitObject = null;
            HitShip = null;

            // Hits come back in no guaranteed order, so the loop below picks the nearest one
            // itself.
            var size = Physics.RaycastNonAlloc(_camSlot.position, _camSlot.forward, _hits);
            float minDist = float.MaxValue;

            for (int i = 0; i < size; i++)
            {
                var hit = _hits[i];
                var go = hit.rigidbody != null ? hit.rigidbody.gameObject : hit.collider.gameObject;

                // The camera's own ship is skipped so it can never become the aimed object.
                if (go == _target.gameObject) continue;

                var dist = hit.distance;
                if (dist < minDist)
                {
                    minDist = dist;
                    _hitPoint = hit.point;
                    HitObject = go;
                    var shipCollider = HitObject.GetComponentInChildren<ShipCollider>();
                    HitShip = shipCollider == null ? null : shipCollider.Ship;
                }

                // This point is never reset, so on frames without a layer 4 hit the previous point
                // is kept.
                if (hit.collider.gameObject.layer == 4)
                {
                    _hitWaterplanePoint = hit.point;
                }
            }
        }

        private void CalcAngleRestrictions()
        {
            _maxDistAngle = -Mathf.Atan(_desiredPivotHeight / _maxShootingDistance) * Mathf.Rad2Deg;
            _minDistAngle = -Mathf.Atan(_desiredPivotHeight / _minShootingDistance) * Mathf.Rad2Deg;
        }

        private void UpdateCollisionRaycast()
        {
            // A sphere of radius 10 is swept from the pivot toward the camera; only a layer 9 hit
            // shortens the view.
            bool sphereCast = Physics.SphereCast(_pivot.position, 10, -_pivot.forward, out var hit, _desiredModeDistance);
            if (sphereCast && hit.collider.gameObject.layer == 9)
            {
                float hitDist = Vector3.Distance(_pivot.position, hit.point);
                float camDist = Vector3.Distance(_camSlot.position, _pivot.position);

                // A blocker nearer than the camera cuts the distance at once, for example a hit at
                // 50 with the camera at 80 gives 49; otherwise the distance moves toward the
                // blocker at 150 units per second.
                if (hitDist < camDist)
                {
                    if (camDist > 1)
                    {
                        _desiredModeDistance = hitDist - 1;
                    }
                    else
                    {
                        _desiredModeDistance = 1;
                    }
                }
                else
                {
                    if (camDist > 1)
                    {
                        _desiredModeDistance = Mathf.MoveTowards(_desiredModeDistance, hitDist - 1, 150 * Time.deltaTime);
                    }
                    else
                    {
                        _desiredModeDistance = Mathf.MoveTowards(_desiredModeDistance, 1, 150 * Time.deltaTime);
                    }
                }
            }
            else
            {
                // With no blocker the distance returns to the far-mode value at 150 units per
                // second.
                _desiredModeDistance = Mathf.MoveTowards(_desiredModeDistance, _farModeDist, 150 * Time.deltaTime);
            }
        }

        private void Update()
        {
            if (_target == null)
            {
                return;
            }

            Rotate(App.CamRot);

            // This uses the water point from the previous frame's aim raycast, because
            // UpdateAimRaycast runs at the end of Update.
            _currentShootingDistance = Vector2.Distance(_target.position.GetXZ(), _hitWaterplanePoint.GetXZ());

            if (_mode == Mode.Zoom)
            {
                transform.position = _target.position;
                _pivot.localPosition = Vector3.zero;
                // In zoom mode the camera sits _zoomDist ahead of the target and
                // _zoomHeightCurrent above it, with no pivot offset.
                _camSlot.localPosition = Vector3.forward * _zoomDist + Vector3.up * _zoomHeightCurrent;
                _pivotDesiredRot = Quaternion.identity;

                _pivot.localRotation = Quaternion.identity;
                _camSlot.localRotation = Quaternion.Euler(-_orbitY, 0, 0);
            }
            else
            {
                UpdateCollisionRaycast();
                transform.position = _target.position;
                _pivot.localPosition = Vector3.up * _pivotHeight;
                _camSlot.localPosition = -Vector3.forward * _modeDistance;
                _pivotDesiredRot = Quaternion.Euler(-_orbitY, 0, 0);

                // The pivot pitch and the smoothed distance and height move a fraction of the way
                // each frame, which depends on the frame time.
                _pivot.localRotation = Quaternion.Slerp(_pivot.localRotation, _pivotDesiredRot, _smoothTurning * Time.deltaTime);
                _camSlot.localRotation = Quaternion.identity;
                _modeDistance = Mathf.Lerp(_modeDistance, _desiredModeDistance, 15 * Time.deltaTime);
                _pivotHeight = Mathf.Lerp(_pivotHeight, _desiredPivotHeight, 15 * Time.deltaTime);
            }

            _transformDesiredRot = Quaternion.Euler(0, _orbitX, 0);
            // Yaw follows _orbitX in both modes, smoothed at the same rate as the pitch.
            transform.localRotation = Quaternion.Slerp(transform.localRotation, _transformDesiredRot, _smoothTurning * Time.deltaTime);

            UpdateAimRaycast();
        }
    }
}
