/*
 * Draws Lua memory figures in red each GUI pass. It reads the static LuaMemroysCount and
 * PreMemroysCount, which other code sets, and also shows the translator's object count once the
 * Lua manager exists.
 */
using UnityEngine;
using RalraTo;

public class ShowLuaInfo : MonoBehaviour 
{
	public static double LuaMemroysCount = 0;
    public static double PreMemroysCount =0;

	GUIStyle fontStyle;

	void Start ()
	{
		fontStyle = new GUIStyle();
        fontStyle.normal.background = null; 
        fontStyle.normal.textColor = new Color(1, 0, 0);   //字体颜色
		fontStyle.fontSize = 25;
	}

	void OnGUI () 
	{
        // The previous GUI.color is saved so it can be restored and later GUI drawing is not
        // tinted red.
        Color bakColor = GUI.color;
        GUI.color = Color.red;
        
		GUI.Label (new Rect(0, 130, 200, 100), "LUA栈堆内存:" + LuaMemroysCount.ToString("f2") + "KB",fontStyle);
        // The offset is the change between the two readings; for example, 120.5 and 100 show
        // "Offset:20.50KB".
        GUI.Label(new Rect(0, 160, 200, 100), "Offset:" + (LuaMemroysCount-PreMemroysCount).ToString("f2") + "KB", fontStyle);

		LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
		if (luaMgr != null) 
		{
			GUI.Label(new Rect(150, 160, 200, 100), "objSize:" + luaMgr.lua.translator.getTestCount().ToString());
		}

        GUI.color = bakColor;

        GUI.Label(new Rect(0, 160, 200, 100), "Offset:" + (LuaMemroysCount - PreMemroysCount).ToString("f2") + "KB");

        luaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
        if (luaMgr != null)
        {
            GUI.Label(new Rect(150, 160, 200, 100), "objSize:" + luaMgr.lua.translator.getTestCount().ToString());
        }

        GUI.color = bakColor;
   
	}

}
