/*
 * Frustum visibility tests for renderers and game objects, checking a bounding box against the
 * camera's view planes.
 */
using UnityEngine;

public static class RendererExtensions
{
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        var planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }

    public static bool IsVisibleFrom( this GameObject go, Camera camera, bool testRenderer = false)
    { 
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);

        if(testRenderer && go.renderer != null) {
            return go.renderer.IsVisibleFrom(camera);
        }

        else {
            // When the renderer is not tested, a 1 by 1 by 1 box centered on the transform
            // position is checked in place of the object's real bounds.
            Bounds objBounds = new Bounds(go.transform.position, new Vector3( 1, 1, 1));
            return GeometryUtility.TestPlanesAABB(planes, objBounds);
        }
    }
}
