/*
 * Base component that watches two conditions with coroutines started in Awake: whether this object
 * is visible to the stage's main camera, and whether a tracked object's x lies in a range around
 * this object's x. Each condition uses an in coroutine and an out coroutine. Each one waits for
 * its change, waits a set delay, calls a virtual hook if that hook is enabled, and then may start
 * the opposite coroutine so the cycle repeats. Per-coroutine flags stop a second copy of the same
 * check from running. Subclasses override the hooks and DrawGizmos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EnvironmentEventTrigger : MonoBehaviour
{
    public FrustumCheck check_frustum = null;
    public RangeCheck check_range = null;

    //check in frustum variables
    private bool b_inFrustum = false;
    /// <summary>
    /// Each execution flag is set while its coroutine is waiting and cleared before the opposite
    /// check is started.
    /// </summary>
    private bool b_inFrustumCheckExecution = false;
    private bool b_outFrustumCheckExecution = false;

    //check range variables
    private bool b_inRange = false;
    private bool b_inRangeCheckExecution = false;
    private bool b_outRangeCheckExecution = false;

    public bool b_enableBaseGizmos = true;
    public bool b_enableLineOfRange = true;

    public void Awake()
    {
        StartCoroutine(CameraFrustomCheck());
        StartCoroutine(RangeCheck());
    }

    //in out frustum camera check
    IEnumerator CameraFrustomCheck()
    {
        if (b_inFrustumCheckExecution)
        {
            yield break;
        }

        b_inFrustumCheckExecution = true;

        // Waits for StageController to exist, since Awake can run before it is available.
        while (StageController.Instance() == null)
        {
            yield return null;
        }

        var cam = StageController.Instance().camControl_camera.cam_mainCamera.GetComponent<Camera>();

        while (true)
        {
            if (StageController.Instance() != null) //check pause
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            // RendererExtensions.IsVisibleFrom decides visibility against the camera read above.
            if (RendererExtensions.IsVisibleFrom(gameObject, cam))
            {
                break;
            }

            yield return null;
        }

        // Visibility is not checked again after this delay before the hook runs.
        yield return new WaitForSeconds(check_frustum.f_delayCameraFrustumCheck);

        //call in frustum loop
        b_inFrustum = true;
        if (check_frustum.b_activeInFrustumCheck)
        {
            InCameraFrustom();
        }

        // Cleared before the out check starts, so the out check can start this coroutine again
        // later.
        b_inFrustumCheckExecution = false;

        // The out check runs if its hook is enabled, or if looping is on and the in hook is
        // enabled. For example, with the in hook only and looping off, the in hook fires once and
        // checking stops.
        if (check_frustum.b_activeOutFrustumCheck
            || (check_frustum.b_activeInOutFrustumLoopCheck && check_frustum.b_activeInFrustumCheck))
        {
            StartCoroutine(OutCameraFrustumCheck());
        }
    }

    protected virtual void InCameraFrustom()
    {
        Debug.Log("InCameraFrustom");
    }

    IEnumerator OutCameraFrustumCheck()
    {
        if (b_outFrustumCheckExecution)
        {
            yield break;
        }

        b_outFrustumCheckExecution = true;

        while (StageController.Instance().camControl_camera.cam_mainCamera == null)
        {
            yield return null;
        }

        var cam = StageController.Instance().camControl_camera.cam_mainCamera.GetComponent<Camera>();
        while (true)
        {
            if (StageController.Instance() != null) //check pause
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            if (RendererExtensions.IsVisibleFrom(gameObject, cam) == false)
            {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(check_frustum.f_delayOutCameraFrustumCheck);

        //call out frustum loop
        b_inFrustum = false;
        if (check_frustum.b_activeOutFrustumCheck)
        {
            OutCameraFrustom();
        }

        b_outFrustumCheckExecution = false;

        // Mirror of the rule above: checking restarts if the in hook is enabled, or if looping is
        // on and the out hook is enabled.
        if (check_frustum.b_activeInFrustumCheck
            || (check_frustum.b_activeInOutFrustumLoopCheck && check_frustum.b_activeOutFrustumCheck))
        {
            StartCoroutine(CameraFrustomCheck());
        }
    }

    protected virtual void OutCameraFrustom()
    {
        Debug.Log("OutCameraFrustom");
    }

    public bool InFrustum()
    {
        return b_inFrustum;
    }

    //in out range check
    IEnumerator RangeCheck()
    {
        if (b_inRangeCheckExecution)
        {
            yield break;
        }

        b_inRangeCheckExecution = true;

        // Range checking waits until a target object is assigned.
        while (check_range.go_elementToEnterInRange == null)
        {
            yield return null;
        }

        while (true)
        {
            if (StageController.Instance() != null) //check pause
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            // In range means the target's x lies between self.x + f_minRange and self.x +
            // f_maxRange, bounds included, in either order of min and max. For example, with self
            // at 10, min -5 and max 5, any x from 5 to 15 counts.
            if (check_range.go_elementToEnterInRange.transform.position.x >= check_range.f_minRange + transform.position.x
                && check_range.go_elementToEnterInRange.transform.position.x
                <= check_range.f_maxRange + transform.position.x
                ||
                check_range.go_elementToEnterInRange.transform.position.x <= check_range.f_minRange + transform.position.x
                && check_range.go_elementToEnterInRange.transform.position.x
                >= check_range.f_maxRange + transform.position.x
                )
            {
                break;
            }

            yield return null;
        }

        // The target is not tested again after this delay before InRange runs.
        yield return new WaitForSeconds(check_range.f_delayInRangeCheck);

        b_inRange = true;
        if (check_range.b_activeInRangeCheck)
        {
            InRange();
        }

        b_inRangeCheckExecution = false;

        // Same chaining rule as the frustum checks, using the range flags.
        if (check_range.b_activeOutOfRangeCheck
            || (check_range.b_activeInOutRangeLoopCheck && check_range.b_activeInRangeCheck))
        {
            StartCoroutine(OutOfRangeCheck());
        }
    }

    protected virtual void InRange()
    {
        Debug.Log("InRange");
    }

    IEnumerator OutOfRangeCheck()
    {
        if (b_outRangeCheckExecution)
        {
            yield break;
        }

        b_outRangeCheckExecution = true;

        while (check_range.go_elementToEnterInRange == null)
        {
            yield return null;
        }

        while (true)
        {
            if (StageController.Instance() != null) //check pause
            {
                while (StageController.Instance().GamePaused() || StageController.Instance().GetSpecialInAction())
                {
                    yield return null;
                }
            }

            // Exactly the negation of the in-range test, so the target counts as out only when it
            // is outside both orderings of the bounds.
            if (!(check_range.go_elementToEnterInRange.transform.position.x
                >= check_range.f_minRange + transform.position.x
                && check_range.go_elementToEnterInRange.transform.position.x
                <= check_range.f_maxRange + transform.position.x)
                && !(check_range.go_elementToEnterInRange.transform.position.x
                <= check_range.f_minRange + transform.position.x
                && check_range.go_elementToEnterInRange.transform.position.x
                >= check_range.f_maxRange + transform.position.x)
                )
            {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(check_range.f_delayOutOfRangeCheck);

        b_inRange = false;
        if (check_range.b_activeOutOfRangeCheck)
        {
            OutOfRange();
        }

        b_outRangeCheckExecution = false;

        // Restarts the in-range check under the same rule used for the frustum checks.
        if (check_range.b_activeInRangeCheck
            || (check_range.b_activeInOutRangeLoopCheck && check_range.b_activeOutOfRangeCheck))
        {
            StartCoroutine(RangeCheck());
        }
    }

    protected virtual void OutOfRange()
    {
        Debug.Log("OutOfRange");
    }

    public bool InObjectRange()
    {
        return b_inRange;
    }

    /// <summary>
    /// The subclass's DrawGizmos always runs first. The base range drawing follows only when
    /// b_enableBaseGizmos is set and the in-range check is enabled.
    /// </summary>
    public void OnDrawGizmos()
    {
        DrawGizmos();
        if (!b_enableBaseGizmos)
        {
            return;
        }

        if (check_range.b_activeInRangeCheck)
        {
            //draw ranges
            var defaultColor = Gizmos.color;

            // The drawn bounds use the same offsets from this object's x as the range test.
            var start = transform.position;
            start.x += check_range.f_minRange;
            var end = transform.position;
            end.x += check_range.f_maxRange;

            if (b_enableLineOfRange)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(start, end);
            }

            var f_lineOffsetY = 0.2f;
            var f_lineOffsetX = 0.1f;

            //draw point cilinder start min
            Gizmos.color = Color.blue;
            var auxStart = start;
            var auxEnd = auxStart;
            auxEnd.y += f_lineOffsetY;
            Gizmos.DrawLine(auxStart, auxEnd);

            auxStart = auxEnd;
            auxEnd.x += f_lineOffsetX;
            Gizmos.DrawLine(auxStart, auxEnd);


            auxStart = start;
            auxEnd = auxStart;
            auxEnd.y -= f_lineOffsetY;
            Gizmos.DrawLine(auxStart, auxEnd);

            auxStart = auxEnd;
            auxEnd.x += f_lineOffsetX;
            Gizmos.DrawLine(auxStart, auxEnd);

            //draw point cilinder start max
            Gizmos.color = Color.blue;
            auxStart = end;
            auxEnd = auxStart;
            auxEnd.y += f_lineOffsetY;
            Gizmos.DrawLine(auxStart, auxEnd);

            auxStart = auxEnd;
            auxEnd.x -= f_lineOffsetX;
            Gizmos.DrawLine(auxStart, auxEnd);


            auxStart = end;
            auxEnd = auxStart;
            auxEnd.y -= f_lineOffsetY;
            Gizmos.DrawLine(auxStart, auxEnd);

            auxStart = auxEnd;
            auxEnd.x -= f_lineOffsetX;
            Gizmos.DrawLine(auxStart, auxEnd);

            // Restores the gizmo color saved before drawing.
            Gizmos.color = defaultColor;
        }
    }

    public virtual void DrawGizmos()
    {
    }
}

/// <summary>
/// Frustum settings read by the camera-view coroutines; each delay is in seconds.
/// </summary>
[System.Serializable]
public class FrustumCheck
{
    /// <summary>
    /// Lets in and out checks keep cycling even when only one of their hooks is enabled.
    /// </summary>
    public bool b_activeInOutFrustumLoopCheck = false;
    public bool b_activeInFrustumCheck = true;
    public float f_delayCameraFrustumCheck = 0.2f;
    public bool b_activeOutFrustumCheck = true;
    public float f_delayOutCameraFrustumCheck = 0.2f;
}

/// <summary>
/// Range settings. The min and max are offsets from the owner's x position and may be given in
/// either order.
/// </summary>
[System.Serializable]
public class RangeCheck
{
    public GameObject go_elementToEnterInRange = null;
    public float f_minRange = 0;
    public float f_maxRange = 0;

    /// <summary>
    /// Same looping rule as the frustum settings, applied to the range checks.
    /// </summary>
    public bool b_activeInOutRangeLoopCheck = false;
    public bool b_activeInRangeCheck = true;
    public float f_delayInRangeCheck = 0.2f;

    public bool b_activeOutOfRangeCheck = true;
    public float f_delayOutOfRangeCheck = 0.2f;
}
