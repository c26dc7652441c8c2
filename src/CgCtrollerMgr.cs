/*
 * Calls a Lua function, handed in through Init, once per frame from Unity's Update, and disposes
 * of that function reference when the component is destroyed.
 */
using UnityEngine;
using LuaInterface;

public class CgCtrollerMgr : MonoBehaviour
{
    private LuaFunction cgUpdateFunc;

    public CgCtrollerMgr()
    {
        
    }

    public void Init(LuaFunction update)
    {
        cgUpdateFunc = update;
    }
    // Update is called once per frame
    void Update()
    {
        if (cgUpdateFunc != null)
        {
            cgUpdateFunc.Call();
        }
    }

    void OnDestroy()
    {
        if(cgUpdateFunc != null)
        {
            cgUpdateFunc.Dispose();
            cgUpdateFunc = null;
        }
    }
}
