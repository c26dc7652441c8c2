/*
 * A component whose public methods, named like iTween's onstart, onupdate and oncomplete hooks,
 * forward to three assignable delegates, with overloads for hooks sent with or without a
 * parameter.
 */
using UnityEngine;

public class TweenEventDelegate : MonoBehaviour
{
    /// <summary>
    /// Initialised to empty delegates, so an unassigned hook does nothing. The null checks only
    /// matter if a caller assigns null.
    /// </summary>
    public OnTweenEventCallback onStartCallback = delegate(object param) { };
    public OnTweenEventCallback onUpdateCallback = delegate (object param) { };
    public OnTweenEventCallback onCompleteCallback = delegate(object param) { };

    public void onstart()
    {
        if (onStartCallback != null)
        {
            onStartCallback(null);
        }
    }
    public void onstart(object param)
    {
        if (onStartCallback != null)
        {
            onStartCallback(param);
        }
    }
    public void onupdate(object param)
    {
        if (onUpdateCallback != null)
        {
            onUpdateCallback(param);
        }
    }
    public void oncomplete()
    {
        if (onCompleteCallback != null)
        {
            onCompleteCallback(null);
        }
    }
    public void oncomplete(object param)
    {
        if (onCompleteCallback != null)
        {
            onCompleteCallback(param);
        }
    }

    public delegate void OnTweenEventCallback(object param);
}
