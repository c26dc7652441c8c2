/*
 * Toggles a set of UI root objects from the keyboard: F9 deactivates them and F10 activates them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    public RectTransform content;
    public List<GameObject> goList;
    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F9))
        {
            SetGo(false);
        }
        if (Input.GetKeyDown(KeyCode.F10))
        {
            SetGo(true);
        }
    }

    void SetGo(bool state)
    {
        // The list is built on the first key press, so the roots must exist by then.
        InitGo();
        for (int i = 0,max= goList.Count;i<max; i++)
        {
            goList[i].SetActive(state);
        }
    }

    /// <summary>
    /// Only a null or empty list is filled, with the five roots under UI_Root found by path. A list
    /// set in the Inspector is used as it stands.
    /// </summary>
    void InitGo()
    {
        if (goList == null || goList.Count == 0)
        {
            goList = new List<GameObject>();
            goList.Add(GameObject.Find("UI_Root/LowRoot"));
            goList.Add(GameObject.Find("UI_Root/NormalRoot"));
            goList.Add(GameObject.Find("UI_Root/PopupRoot"));
            goList.Add(GameObject.Find("UI_Root/MediumRoot"));
            goList.Add(GameObject.Find("UI_Root/TopRoot"));

        }
    }
}
