/*
 * Runs an orbiting camera rig that follows either a Transform or a fixed point. The rig has three
 * levels: this object holds the turn around Y; a Pivot child is raised by pivotHeight and holds
 * the up and down tilt; a CamSlot child sits behind the pivot at the distance the camera should
 * be. Init creates the children once and must run before SetTarget or UpdateCam. UpdateCam is
 * meant to be called each frame: it eases the rotations toward the input and, unless colliders are
 * ignored, pulls the slot in front of geometry behind the pivot.
 */
using UnityEngine;

public class OrbitCamera : BaseObj
{
    [SerializeField]
    float pivotHeight = 4f;
    [SerializeField]
    float slotOffset = 7f;

    [SerializeField]
    float startHorizontal;
    [SerializeField]
    float startVertical = -20f;
    /// <summary>
    /// The limits for vertical in degrees, applied in UpdateCam.
    /// </summary>
    [SerializeField]
    Vector2 rangeVertical = new Vector2(-70f, 30f);
    [SerializeField]
    float smoothTurning = 10f;

    [SerializeField]
    bool ignoreColliders;
    [SerializeField]
    LayerMask ignoreColliderLayers;
    [SerializeField]
    float clipMoveTime = 0.05f;
    [SerializeField]
    float returnTime = 0.2f;
    [SerializeField]
    float sphereCast = 0.1f;
    [SerializeField]
    float closestDistance = 0.5f;

    /// <summary>
    /// When target is null the rig follows staticPoint instead.
    /// </summary>
    Transform target;
    Vector3 staticPoint;

    Transform pivot;
    Transform camSlot;
    float horizontal;
    float vertical;
    Quaternion transformRot;
    Quaternion pivotRot;

    Collider[] overlaps;
    RaycastHit[] hits;

    /// <summary>
    /// The current, smoothed camera distance behind the pivot, kept between closestDistance and
    /// slotOffset; slotMoveVelocity is SmoothDamp's running state for it.
    /// </summary>
    float slotDistance;
    float slotMoveVelocity;

    public Transform Target { get { return target; } }
    public Transform Pivot { get { return pivot; } }
    public Transform CamSlot { get { return camSlot; } }
    public float PivotHeight { get { return pivotHeight; } }
    public float SlotOffset { get { return slotOffset; } }
    public float SlotDistance { get { return slotDistance; } }

    public float Horizontal { get { return horizontal; } }
    public float Vertical { get { return vertical; } }

    bool inited;

    protected override void OnSpawn()
    {
        Init();
    }

    /// <summary>
    /// Guarded by inited, so spawning again does not create a second Pivot and CamSlot.
    /// </summary>
    void Init()
    {
        if (inited)
        {
            return;
        }

        transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

        GameObject _pivot = new GameObject("Pivot");
        pivot = _pivot.transform;
        pivot.SetParent(transform, false);

        GameObject _slot = new GameObject("CamSlot");
        camSlot = _slot.transform;
        camSlot.SetParent(pivot, false);
        
        overlaps = new Collider[32];
        hits = new RaycastHit[32];

        inited = true;
    }

    /// <summary>
    /// Snaps at once with no easing: the position, pivot height, full slot distance and starting
    /// angles are set directly.
    /// </summary>
    public void SetTarget(Vector3 _point)
    {
        target = null;
        staticPoint = _point;
        transform.position = staticPoint;

        pivot.localPosition = Vector3.up * pivotHeight;
        camSlot.localPosition = -Vector3.forward * slotOffset;
        slotDistance = slotOffset;

        horizontal = startHorizontal;
        vertical = startVertical;
        transformRot = Quaternion.Euler(0f, horizontal, 0f);
        // vertical is negated into the X angle, so the default -20 becomes +20, which tilts the
        // pivot's forward downward and raises the slot behind it.
        pivotRot = Quaternion.Euler(-vertical, 0f, 0f);
        transform.localRotation = transformRot;
        pivot.localRotation = pivotRot;
    }

    public void SetTarget(Transform _target)
    {
        // A previous target first turns into a fixed point at its last position, so passing null
        // leaves the camera where the old target was.
        if(target != null)
        {
            SetTarget(target.position);
        }
        target = _target;

        if(target == null)
        {
            return;
        }
        transform.position = target.position;

        pivot.localPosition = Vector3.up * pivotHeight;
        camSlot.localPosition = -Vector3.forward * slotOffset;
        slotDistance = slotOffset;

        // The rig starts out facing the target's yaw plus startHorizontal.
        horizontal = target.rotation.eulerAngles.y + startHorizontal;
        vertical = -target.rotation.eulerAngles.x + startVertical;
        transformRot = Quaternion.Euler(0f, horizontal, 0f);
        pivotRot = Quaternion.Euler(-vertical, 0f, 0f);
        transform.localRotation = transformRot;
        pivot.localRotation = pivotRot;
    }

    public void UpdateCam(float rotateHorizontal, float rotateVertical)
    {
        // Position and offsets are set again each call, so changes to pivotHeight or slotOffset
        // take effect in the next frame.
        transform.position = (target == null) ? staticPoint : target.position;

        pivot.localPosition = Vector3.up * pivotHeight;
        camSlot.localPosition = -Vector3.forward * slotOffset;

        horizontal += rotateHorizontal;
        // horizontal has no limit and keeps adding up; only vertical is clamped.
        vertical = Mathf.Clamp(vertical + rotateVertical, rangeVertical.x, rangeVertical.y);
        transformRot = Quaternion.Euler(0f, horizontal, 0f);
        pivotRot = Quaternion.Euler(-vertical, 0f, 0f);

        // Slerp by smoothTurning times deltaTime closes part of the gap each frame; at 10 and 60
        // frames per second that is about 17%.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, transformRot, smoothTurning * Time.deltaTime);
        pivot.localRotation = Quaternion.Slerp(pivot.localRotation, pivotRot, smoothTurning * Time.deltaTime);

        // When colliders are ignored, the slot stays at the full slotOffset set above.
        if (!ignoreColliders)
        {
            ProtectFromCollision();
        }
    }

    public bool IgnoreColliders { get { return ignoreColliders; } }

    public void SetIgnoreColliders(bool val)
    {
        if(ignoreColliders == val)
        {
            return;
        }
        ignoreColliders = val;
        if (!ignoreColliders)
        {
            return;
        }
        // When turning the ignore mode on, the slot jumps back to full distance, since collision
        // handling will no longer move it.
        slotDistance = slotOffset;
        camSlot.localPosition = -Vector3.forward * slotDistance;
    }

    void ProtectFromCollision()
    {
        float distance = slotOffset;

        // The probe starts one sphere radius in front of the pivot so that the backward cast
        // covers the pivot itself.
        Vector3 start = pivot.position + pivot.forward * sphereCast;
        // ~ inverts the mask, so every layer except those in ignoreColliderLayers is tested.
        bool hasOverlaps = Physics.OverlapSphereNonAlloc(start, sphereCast, overlaps, ~(int)ignoreColliderLayers, QueryTriggerInteraction.Ignore) > 0;

        int hitsCount;
        // 계산이 시작부터 꼬일수 있으니 바로 Reflect 시켜줌
        if (hasOverlaps)
        {
            // A sphere cast starting inside a collider does not report that collider, so when the
            // start already overlaps, a thin ray from slightly further ahead is used instead.
            hitsCount = Physics.RaycastNonAlloc(start + pivot.forward * sphereCast, -pivot.forward, hits, slotOffset - sphereCast, ~(int)ignoreColliderLayers, QueryTriggerInteraction.Ignore);
        }
        else
        {
            // The sphere cast looks backward along the slot's direction, one radius further than
            // slotOffset.
            hitsCount = Physics.SphereCastNonAlloc(start, sphereCast, -pivot.forward, hits, slotOffset + sphereCast, ~(int)ignoreColliderLayers, QueryTriggerInteraction.Ignore);
        }

        if (hitsCount > 0)
        {
            Utils.SortHitsByDistance(hits, hitsCount);
            // The hit point in pivot space has negative z when behind the pivot, so a hit 3 units
            // back gives distance 3.
            distance = -pivot.InverseTransformPoint(hits[0].point).z;
        }

        // The short clipMoveTime is used when moving inward, so the camera pulls in fast in front
        // of walls and returns slowly over returnTime; with slotOffset 7 and a hit at 3, it closes
        // on 3 over about 0.05 s.
        slotDistance = Mathf.SmoothDamp(slotDistance, distance, ref slotMoveVelocity, slotDistance > distance ? clipMoveTime : returnTime);
        // Clamping keeps the camera at least closestDistance from the pivot and never beyond
        // slotOffset.
        slotDistance = Mathf.Clamp(slotDistance, closestDistance, slotOffset);

        camSlot.localPosition = -Vector3.forward * slotDistance;
    }
}
