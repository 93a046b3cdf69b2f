/*
 * Picks a scale factor from the smaller screen dimension and caches it in bestScale, where 0 means
 * not yet computed.
 */
using UnityEngine;

public static class ScaleManager
{
    private static float bestScale = 0f;

    public static float GetBestScaleForResolution()
    {
        if (bestScale == 0f)
        {
            GetBestScaleForResolutionCamera();
        }

        // The value is computed once, so later changes in screen size are not reflected.
        return bestScale;
    }

    public static Vector2 GetBestScaleForResolutionCamera()
    {
        int minScreenScale = (Screen.height < Screen.width) ? Screen.height : Screen.width;

        if (bestScale == 0f)
        {
            bestScale = 1f;
            // The thresholds run from largest to smallest and each later match overwrites the
            // earlier one, so the smallest bracket wins. For example, 1920x1080 gives 1.5,
            // 1280x720 ends at 1, 854x480 gives 0.65, and anything above 1080 keeps 1.
            if (minScreenScale <= 1080)
            {
                bestScale = 1.5f;
            }
            if (minScreenScale <= 800)
            {
                bestScale = 1.08f;
            }
            if (minScreenScale <= 768)
            {
                bestScale = 1f;
            }
            if (minScreenScale <= 720)
            {
                bestScale = 1f;
            }
            if (minScreenScale <= 640)
            {
                bestScale = 0.9f;
            }
            if (minScreenScale <= 540)
            {
                bestScale = 0.75f;
            }
            if (minScreenScale <= 480)
            {
                bestScale = 0.65f;
            }


        }

        return new Vector2(bestScale, bestScale);
    }
}
