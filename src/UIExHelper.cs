/*
 * Static rectangle tests on corner arrays in RectTransform.GetWorldCorners order, reading only
 * index 0 (bottom-left) and index 2 (top-right).
 */
using UnityEngine;

public class UIExHelper {

    /// <summary>
    /// True when A lies within B, edges included; false if either array does not hold four corners.
    /// </summary>
    public static bool isCornersAInCornersB(Vector3[] cornerA, Vector3[] cornerB) 
    {
        if (cornerA.Length == 4 && cornerB.Length == 4 &&
            cornerA[0].x >= cornerB[0].x && cornerA[0].y >= cornerB[0].y &&
            cornerA[2].x <= cornerB[2].x && cornerA[2].y <= cornerB[2].y) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Overlap on each axis: A starts before B and reaches it, or A starts inside B; touching edges
    /// count, e.g. x ranges [0,10] and [10,20] overlap. Each array needs at least three entries.
    /// </summary>
    public static bool isCornersAOverlapCornersB(Vector3[] cornerA, Vector3[] cornerB) 
    {
        bool baseXRange = false;
        if ((cornerA[0].x <= cornerB[0].x && cornerA[2].x >= cornerB[0].x)||
            (cornerA[0].x >= cornerB[0].x && cornerA[0].x <= cornerB[2].x)) 
        {
            baseXRange = true;
        }

        bool baseYRange = false;
        if ((cornerA[0].y <= cornerB[0].y && cornerA[2].y >= cornerB[0].y)||
            (cornerA[0].y >= cornerB[0].y && cornerA[0].y <= cornerB[2].y)) 
        {
            baseYRange = true;
        }

        if (baseXRange && baseYRange) 
        {
            return true;
        }
        return false;        
    }

}
