/*
 * When the player comes in range, a coroutine fades the sky and cloud sprites of each background
 * item in turn as the camera nears that item's end point, and carries go_navio along with the
 * camera while the fade runs. An item's alpha is its camera-to-end distance divided by its
 * start-to-end length. go_navio is parented to the camera on the first frame it is visible, and
 * put back under its old parent after the last item.
 */
using UnityEngine;
using System.Collections;

public class BridgeArea : EnvironmentEventTrigger
{
  public BackGroundTransition[] array_backGroundItems;
  /// <summary>
  /// Index of the item being faded; the coroutine advances it and does not reset it.
  /// </summary>
  public int i_index;
  public GameObject go_navio;

  protected override void InRange()
  {
    StartCoroutine(AlphaBackground());
  }

  private IEnumerator AlphaBackground()
  {
    bool isEndBridge = false;

    CameraController cameraController = StageController.Instance().camControl_camera;

    bool checkAddBoat = true;
    Transform oldParent = go_navio.transform.parent;
    float lastPorcentage = 1;

    while (!isEndBridge)
    {
      if (go_navio.IsVisibleFrom(cameraController.cam_mainCamera.camera, false) && checkAddBoat)
      {
        go_navio.transform.parent = cameraController.cam_mainCamera.transform;
        // Placed just left of the upper-right camera reference in x, keeping its own y and z.
        go_navio.transform.position = new Vector3(StageController.Instance().go_upperRightCameraReference.transform.position.x - 0.02f, go_navio.transform.position.y, go_navio.transform.position.z);
        checkAddBoat = false;
      }

      BackGroundTransition currentItem = array_backGroundItems[i_index];

      Vector2 camera2D = new Vector2(cameraController.cam_mainCamera.transform.position.x, cameraController.cam_mainCamera.transform.position.y);
      Vector2 end = new Vector2(currentItem.go_end.transform.position.x, currentItem.go_end.transform.position.y);
      Vector2 start = new Vector2(currentItem.go_start.transform.position.x, currentItem.go_start.transform.position.y);

      float distTotal = (end - start).magnitude;
      float distTileToEnd = (camera2D - end).magnitude;

      // Example: start-to-end length 10 with the camera 4 from the end gives 0.4; the *100 and
      // /100 cancel out. The value exceeds 1 when the camera is farther from the end than the
      // start is.
      float percentageComplete = ((distTileToEnd * 100) / distTotal) / 100;

      // Only a lower value is applied, so moving back does not raise the alpha again.
      if (percentageComplete < lastPorcentage)
      {
        lastPorcentage = percentageComplete;
        currentItem.spr_sky.color = new Color(currentItem.spr_sky.color.r, currentItem.spr_sky.color.g, currentItem.spr_sky.color.b, percentageComplete);
        currentItem.spr_cloud.color = new Color(currentItem.spr_cloud.color.r, currentItem.spr_cloud.color.g, currentItem.spr_cloud.color.b, percentageComplete);
      }

      // Within 5% of the end the item counts as done, and the next item starts from a fresh 1.
      if (percentageComplete <= 0.05f)
      {
        lastPorcentage = 1;
        i_index++;
      }

      if (i_index >= array_backGroundItems.Length)
      {
        isEndBridge = true;
      }

      yield return null;
    }
    go_navio.transform.parent = oldParent;
  }

  public override void DrawGizmos()
  {
    Color currentColor = Gizmos.color;
    foreach (BackGroundTransition item in array_backGroundItems)
    {
      Gizmos.color = Color.green;
      Vector3 start = item.go_start.transform.position;
      Vector3 end = item.go_end.transform.position;
      Gizmos.DrawLine(start, end);
      Gizmos.color = Color.red;
      Gizmos.DrawSphere(end, 0.05f);
      Gizmos.DrawSphere(start, 0.05f);
    }

    Gizmos.color = currentColor;
  }
}
