/*
 * Orbits a camera slot around this object from joystick input read each frame, with the pivot and
 * slot assigned in the inspector. Go resets the orbit to the object's current yaw and returns the
 * slot for a camera to use. Update turns and tilts the rig, then pulls the slot in front of
 * colliders behind the pivot in the same way as the orbit camera.
 */
using UnityEngine;

public class Orbiter : BaseBehaviour
{
    [SerializeField]
    Transform pivot;
    [SerializeField]
    Transform slot;
    [SerializeField]
    LayerMask ignoreColliders;

    [SerializeField]
    float height = 2f;
    [SerializeField]
    float offset = 4f;
    [SerializeField]
    float startVertical = -20f;
    [SerializeField]
    Vector2 rangeVertical = new Vector2(-70f, 30f);
    [SerializeField]
    float smoothTurning = 10f;

    [SerializeField]
    bool avoidColliders = true;
    [SerializeField]
    float clipMoveTime = 0.05f;
    [SerializeField]
    float returnTime = 0.2f;
    [SerializeField]
    float sphereCast = 0.1f;
    [SerializeField]
    float closestDistance = 0.5f;

    Collider[] overlaps = new Collider[32];
    RaycastHit[] hits = new RaycastHit[32];

    float horizontal;
    float vertical;
    Quaternion transformRot;
    Quaternion pivotRot;

    float distance;
    float velocity;

    Vector3 forward;
    Vector3 right;

    public Transform Pivot { get { return pivot; } }
    public Transform Slot { get { return slot; } }

    public float Horizontal { get { return horizontal; } }
    public float Vertical { get { return vertical; } }
    public float Distance { get { return distance; } }

    /// <summary>
    /// Returns the slot so the caller can attach or place the camera there after the reset.
    /// </summary>
    public Transform Go()
    {
        Enable();

        distance = offset;
        // The orbit starts at the object's world yaw; the tilt starts at startVertical and its
        // sign is flipped into the X angle.
        horizontal = transform.rotation.eulerAngles.y;
        vertical = startVertical;
        transformRot = Quaternion.Euler(0f, horizontal, 0f);
        pivotRot = Quaternion.Euler(-vertical, 0f, 0f);
        slot.localPosition = -Vector3.forward * distance;
        pivot.localRotation = pivotRot;
        return slot;
    }

    void Update()
    {
        // Input axes are scaled by fixed factors and applied per frame as read.
        float rotateHorizontal = CnControls.CnInputManager.GetAxis("RotateX") * 0.19f;
        float rotateVertical = CnControls.CnInputManager.GetAxis("RotateY") * 0.085f;

        horizontal += rotateHorizontal;
        vertical = Mathf.Clamp(vertical + rotateVertical, rangeVertical.x, rangeVertical.y);
        transformRot = Quaternion.Euler(0f, horizontal, 0f);
        pivotRot = Quaternion.Euler(-vertical, 0f, 0f);

        pivot.localPosition = Vector3.up * height;
        // The slot is placed at full offset first; the collision step below overrides it unless
        // avoidColliders is off.
        slot.localPosition = -Vector3.forward * offset;

        // World rotation is eased here, unlike the camera rig which sets local rotation.
        transform.rotation = Quaternion.Slerp(transform.rotation, transformRot, smoothTurning * Time.deltaTime);
        pivot.localRotation = Quaternion.Slerp(pivot.localRotation, pivotRot, smoothTurning * Time.deltaTime);

        if (!avoidColliders)
        {
            return;
        }

        // This local is the target distance for this frame; this.distance is the smoothed value
        // kept between frames.
        float distance = offset;

        // pivot 에서 앞으로 sphere만큼 벗어난 곳에서 쏴보자
        Vector3 start = pivot.position + pivot.forward * sphereCast;

        bool hasOverlaps = Physics.OverlapSphereNonAlloc(start, sphereCast, overlaps, ~(int)ignoreColliders, QueryTriggerInteraction.Ignore) > 0;

        int hitsCount;
        // 계산이 시작부터 꼬일수 있으니 바로 Reflect 시켜줌
        if (hasOverlaps)
        {
            // Same fallback as the sphere cast below: a ray is used when the start point is
            // already inside geometry.
            hitsCount = Physics.RaycastNonAlloc(start + pivot.forward * sphereCast, -pivot.forward, hits, offset - sphereCast, ~(int)ignoreColliders, QueryTriggerInteraction.Ignore);
        }
        else
        {
            hitsCount = Physics.SphereCastNonAlloc(start, sphereCast, -pivot.forward, hits, offset + sphereCast, ~(int)ignoreColliders, QueryTriggerInteraction.Ignore);
        }

        if (hitsCount > 0)
        {
            Utils.SortHitsByDistance(hits, hitsCount);
            distance = -pivot.InverseTransformPoint(hits[0].point).z;
        }

        // Fast pull-in (clipMoveTime) and slower return (returnTime), then clamped between
        // closestDistance and offset.
        this.distance = Mathf.SmoothDamp(this.distance, distance, ref velocity, this.distance > distance ? clipMoveTime : returnTime);
        this.distance = Mathf.Clamp(this.distance, closestDistance, offset);

        slot.localPosition = -Vector3.forward * this.distance;
    }
}
