/*
 * Turns mTransTarget about its own up axis while the pointer drags over this object; dragging
 * right, with positive delta.x, rotates by -delta.x * 25 * deltaTime degrees.
 */
using UnityEngine;

public class UIModelDrag : MonoBehaviour {



    public Transform mTransTarget;


	void Start () {
		GUI_EventTriggrListener.GetEventTriggerListener(gameObject).OnDragDelegate = OnDragDelegate;
	}


	void OnDragDelegate(GameObject go, Vector2 delta) {
		if (mTransTarget != null)
		{
			float rotateAngle = -delta.x;
			
			rotateAngle *= 25;
			mTransTarget.Rotate(Vector3.up * Time.deltaTime * rotateAngle);
		}
	}

}
