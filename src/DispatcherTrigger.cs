using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Relays each frustum or range transition to its own list of listeners. Empty lists do nothing.
/// </summary>
public class DispatcherTrigger : EnvironmentEventTrigger
{
    public List<GameObjectListener> list_inFrustumDispatcher = new List<GameObjectListener>();
    public List<GameObjectListener> list_outFrustumDispatcher = new List<GameObjectListener>();
    public List<GameObjectListener> list_inRangeDispatcher = new List<GameObjectListener>();
    public List<GameObjectListener> list_outRangeDispatcher = new List<GameObjectListener>();

    protected override void InCameraFrustom()
    {
        foreach (var variable in list_inFrustumDispatcher)
        {
            variable.CallMessage();
        }
    }

    protected override void OutCameraFrustom()
    {
        foreach (var variable in list_outFrustumDispatcher)
        {
            variable.CallMessage();
        }
    }

    protected override void InRange()
    {
        foreach (var variable in list_inRangeDispatcher)
        {
            variable.CallMessage();
        }
    }

    protected override void OutOfRange()
    {
        foreach (var variable in list_outRangeDispatcher)
        {
            variable.CallMessage();
        }
    }

    public override void DrawGizmos()
    {
        Gizmos.color = new Color(1f, 0.41f, 0.70f);
        Gizmos.DrawCube(transform.position, new Vector3(0.2f, 0.2f, 0.2f));
    }
}
