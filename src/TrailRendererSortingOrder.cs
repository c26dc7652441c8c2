/*
 * On Start, places this object's TrailRenderer in the "Default" sorting layer at order 1, or does
 * nothing if the object has no TrailRenderer.
 */
using UnityEngine;

public class TrailRendererSortingOrder : MonoBehaviour
{
    private TrailRenderer renderer;
    void Start()
    {
        renderer = GetComponent<TrailRenderer>();
        if(renderer != null)
        {
            renderer.sortingLayerName = "Default";
            renderer.sortingOrder = 1;
        }
    }
}
