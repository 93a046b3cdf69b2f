/*
 * Turns the four trigger callbacks of the base class into lists of listeners. Each callback calls
 * CallMessage on every entry of its list, in list order, and an empty list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class DispatcherTrigger : EnvironmentEventTrigger
{
    public List<GameObjectListener> list_inFrustumDispatcher = new List<GameObjectListener>();
    public List<GameObjectListener> list_outFrustumDispatcher = new List<GameObjectListener>();
    public List<GameObjectListener> list_inRangeDispatcher = new List<GameObjectListener>();
    public List<GameObjectListener> list_outRangeDispatcher = new List<GameObjectListener>();

    protected override void InCameraFrustom()
    {
        foreach (var listener in list_inFrustumDispatcher)
        {
            listener.CallMessage();
        }
    }

    protected override void OutCameraFrustom()
    {
        foreach (var listener in list_outFrustumDispatcher)
        {
            listener.CallMessage();
        }
    }

    protected override void InRange()
    {
        foreach (var listener in list_inRangeDispatcher)
        {
            listener.CallMessage();
        }
    }

    protected override void OutOfRange()
    {
        foreach (var listener in list_outRangeDispatcher)
        {
            listener.CallMessage();
        }
    }

    /// <summary>
    /// Marks the trigger in the editor with a small pink cube.
    /// </summary>
    public override void DrawGizmos()
    {
        Gizmos.color = new Color(1f, 0.41f, 0.70f);
        Gizmos.DrawCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
    }
}
