// Stand-in for iTween: declarations the game calls; the tweening itself comes with its issue.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static void ColorTo(GameObject target, Hashtable args) { }
    public static void ColorFrom(GameObject target, Hashtable args) { }
    public static void MoveTo(GameObject target, Hashtable args) { }
    public static void RotateAdd(GameObject target, Hashtable args) { }
    public static void RotateTo(GameObject target, Hashtable args) { }
    public static void ScaleFrom(GameObject target, Hashtable args) { }
    public static void ScaleTo(GameObject target, Hashtable args) { }
    public static void ValueTo(GameObject target, Hashtable args) { }
    public static void Stop(GameObject target) { }
    public static void StopByName(GameObject target, string name) { }
}
