/*
 * Replaces this object's children with those of a fresh copy of originalPrefab, and does nothing
 * when originalPrefab is null. The old children are destroyed at once, and the copy is
 * instantiated. Its direct children are then reparented here in their original order, and the
 * emptied copy root is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class NestedPrefab : MonoBehaviour {
    public GameObject originalPrefab = null;

	public void CopyOriginalPrefab(){
		if(null != originalPrefab){
            int childCount = transform.GetChildCount();
            // Children are gathered before any destroy, because destroying while indexing would
            // shift the remaining indices.
            Stack<Transform> stack = new Stack<Transform>();
            for (int i = 0; i < childCount; ++i)
            {
                Transform childTrans = transform.GetChild(i);
                if(null != childTrans)
                {
                    stack.Push(childTrans);
                }
            }

            while(0 != stack.Count)
            {
                Transform t = stack.Pop();
                DestroyImmediate(t.gameObject);
            }

			GameObject copyPrefabGo = Object.Instantiate(originalPrefab) as GameObject;
            // Reparenting happens in a second pass because each move out of the copy renumbers its
            // children. The stored indices restore their order.
            Dictionary<Transform, int> childSiblingIndex = new Dictionary<Transform, int>();
            int copyPrefabGoChildCount = copyPrefabGo.transform.GetChildCount();
			for (int i = 0; i < copyPrefabGoChildCount; ++i) {
				Transform childTrans = copyPrefabGo.transform.GetChild(i);
				if (null != childTrans) {
                    int siblingIndex = childTrans.GetSiblingIndex();
                    childSiblingIndex.Add(childTrans, siblingIndex);
				}
			}
            foreach (KeyValuePair<Transform, int> item in childSiblingIndex)
            {
                // false keeps each child's local position, rotation and scale.
                item.Key.SetParent(transform, false);
                item.Key.SetSiblingIndex(item.Value);
            }
            
            DestroyImmediate(copyPrefabGo);
		}
	}
}
