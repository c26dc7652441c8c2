using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using RalraTo;

/// <summary>
/// evParams starts as an empty list, never null.
/// </summary>
public class ThreadEvent
{
    public string Key;
    public List<object> evParams = new List<object>();
}

/*
 * 用于主线程与子线程之间交换数据
 */
public class NotiData
{
    public string evName;
    public object evParam;

    public NotiData(string name, object param)
    {
        this.evName = name;
        this.evParam = param;
    }
}

/// <summary>
/// Registered at boot under ManagerName.Thread; nothing in the game calls it yet.
/// </summary>
public class ThreadManager : MonoBehaviour
{
}
