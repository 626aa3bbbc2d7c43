/*
 * Small math helpers for angles, index wrapping and midpoints.
 */
using UnityEngine;

public static class CustomMath
{
    public static float SignedAngle(Vector2 fromVector, Vector2 toVector)
    {
        float ang = Mathf.DeltaAngle(Mathf.Atan2(fromVector.y, fromVector.x) * Mathf.Rad2Deg, Mathf.Atan2(toVector.y, toVector.x) * Mathf.Rad2Deg);
        // Adding 180 moves the result into 0 to 360, so two equal directions give 180, not 0.
        return 180f + ang;
    }

    /// <summary>
    /// Wraps by a single jump only: anything below min returns max and anything above max returns
    /// min, so 7 in the range 0..5 gives 0, not 1.
    /// </summary>
    public static int LoopedIndex(int index, int minIndex, int maxIndex)
    {
        if(index < minIndex)
        {
            return maxIndex;
        }
        else if(index > maxIndex)
        {
            return minIndex;
        }
        else
        {
            return index;
        }
    }

    public static Vector3 CalculateCenterPosition(Vector3 pos1, Vector3 pos2)
    {
        return pos1 + (pos2 - pos1) * 0.5f;
    }
}
