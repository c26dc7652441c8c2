using UnityEngine;

/// <summary>
/// The start-up view on UI_Root_Pre, shown until the update panel replaces it.
/// </summary>
public class PreHotView : MonoBehaviour
{
    public void ClosePreView()
    {
        Destroy(gameObject);
    }
}
