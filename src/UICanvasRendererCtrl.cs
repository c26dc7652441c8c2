using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component dispatches SetColor & SetAlpha calls to all 
/// of its child CanvasRenderer components. It's useful for when we
/// need to modify alpha or color for a group of UI elements.
/// </summary>
public class UICanvasRendererCtrl : MonoBehaviour
{
    private CanvasRenderer[] _canvasRenderers;


    public void Awake()
    {
        _canvasRenderers = GetComponentsInChildren<CanvasRenderer>();
    }

    public void SetColor(Color newColor)
    {
        Array.ForEach(_canvasRenderers, it => it.SetColor(newColor));
    }

    public void SetAlpha(float alpha)
    {
        Array.ForEach(_canvasRenderers, it => it.SetAlpha(alpha));
    }
}
