/*
 * On-screen debug overlay. Update counts frames and, once f_UpdateInterval seconds of real time
 * have passed, turns the count into an FPS value. OnGUI draws that value together with two static
 * counters, which updateCount refreshes from the Lua translator once a second.
 * onGUITestAsyncLoadUI builds a GUILayout panel that calls Lua Helper functions to set the UI load
 * mode and per-frame load count, and toggles the static useFightEffect. The statics are shared
 * across all instances and readable by other code.
 */
using UnityEngine;
using RalraTo;

public class ShowFPS : MonoBehaviour
{

    /// <summary>
    /// Length in real-time seconds of each FPS sampling window.
    /// </summary>
    public float f_UpdateInterval = 0.5f;

    private float f_LastInterval;

    private int i_Frames = 0;

    private float f_Fps;

	public static bool IsShowABInfo = false;
	public static int iEmptyCount = 0;
	public static int iCurIndex = 0;

	public static bool useFightEffect = true;

	bool collapseTestBtn = true;
	int guiButtonHeight = 100;
	Vector2 scrollOffset = Vector2.zero;
	GUIStyle fontStyle;

	void Start ()
	{

		fontStyle = new GUIStyle();
        fontStyle.normal.background = null; 
        fontStyle.normal.textColor = new Color(1, 0, 0);   //字体颜色
		fontStyle.fontSize = 25;

		// Baseline for the first sampling window; without it the first FPS value would be measured
		// from time 0.
		f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;  

		// 启动定时函数，每秒刷一次
		InvokeRepeating ("updateCount", 1, 1);
	}

	void updateCount()
	{
		LuaManager lm = AppFacade.Instance.GetManager<LuaManager> (ManagerName.Lua);
		// Skipped until the Lua manager is available, leaving the counters at their previous
		// values.
		if (lm != null) {
			iEmptyCount = lm.lua.translator.testPrint();
			iCurIndex = lm.lua.translator.getTestCount();
		}
	}

	float perFrameLoadCount = 0;
	void onGUITestAsyncLoadUI()
	{
		if (GUILayout.Button("打印对象数据", GUILayout.Height(guiButtonHeight)))
		{
			LuaManager lm = AppFacade.Instance.GetManager<LuaManager> (ManagerName.Lua);
			if (lm != null) {
				iEmptyCount = lm.lua.translator.testPrint ();
				iCurIndex = lm.lua.translator.getTestCount ();
			}
		}


		// 设置加载ui方式
		if (GUILayout.Button("加载ui方式", GUILayout.Height(guiButtonHeight)))
		{
			Util.CallMethodV2("Helper.SetLoadUIMode", 0);
		}

		if (GUILayout.Button("加载ui方式-异步", GUILayout.Height(guiButtonHeight)))
		{
			Util.CallMethodV2("Helper.SetLoadUIMode", 1);
		}

		if (GUILayout.Button("加载ui方式-异步先隐藏", GUILayout.Height(guiButtonHeight)))
		{
			Util.CallMethodV2("Helper.SetLoadUIMode", 2);
		}

		GUILayout.Label (perFrameLoadCount + "");

		if (GUILayout.Button("-", GUILayout.Height(guiButtonHeight)))
		{
			perFrameLoadCount--;
			// After changing the value, the panel reads back what Lua holds, so the label shows
			// Lua's value rather than the local one. returnValue[0] must exist and parse as a
			// float.
			Util.CallMethodV2("Helper.SetPerFrameLoadCount", perFrameLoadCount);

			object[] returnValue = Util.CallMethodV2 ("Helper.GetPerFrameLoadCount");
			perFrameLoadCount = float.Parse(returnValue[0].ToString());
		}

		if (GUILayout.Button("+", GUILayout.Height(guiButtonHeight)))
		{
			perFrameLoadCount++;
			Util.CallMethodV2("Helper.SetPerFrameLoadCount", perFrameLoadCount);

			object[] returnValue = Util.CallMethodV2 ("Helper.GetPerFrameLoadCount");
			perFrameLoadCount = float.Parse(returnValue[0].ToString());
		}

		if (GUILayout.Button("每帧1个", GUILayout.Height(guiButtonHeight)))
		{
			Util.CallMethodV2("Helper.SetPerFrameLoadCount", 1);

			object[] returnValue = Util.CallMethodV2 ("Helper.GetPerFrameLoadCount");
			perFrameLoadCount = float.Parse(returnValue[0].ToString());
		}

		if (GUILayout.Button("每帧10个", GUILayout.Height(guiButtonHeight)))
		{
			Util.CallMethodV2("Helper.SetPerFrameLoadCount", 10);

			object[] returnValue = Util.CallMethodV2 ("Helper.GetPerFrameLoadCount");
			perFrameLoadCount = float.Parse(returnValue[0].ToString());
		}

        if (GUILayout.Button("每帧20个", GUILayout.Height(guiButtonHeight)))
        {
			Util.CallMethodV2("Helper.SetPerFrameLoadCount", 20);

			object[] returnValue = Util.CallMethodV2 ("Helper.GetPerFrameLoadCount");
			perFrameLoadCount = float.Parse(returnValue[0].ToString());
        }

        if (GUILayout.Button("每帧30个", GUILayout.Height(guiButtonHeight)))
        {
			Util.CallMethodV2("Helper.SetPerFrameLoadCount", 30);

			object[] returnValue = Util.CallMethodV2 ("Helper.GetPerFrameLoadCount");
			perFrameLoadCount = float.Parse(returnValue[0].ToString());
        }

		// The button shows the opposite of the current state, and clicking it flips the static
		// flag.
		if (useFightEffect) {
			if (GUILayout.Button ("不显示战斗特效", GUILayout.Height (guiButtonHeight))) {
				useFightEffect = false;
			}
		} else {
			if (GUILayout.Button ("显示战斗特效", GUILayout.Height (guiButtonHeight))) {
				useFightEffect = true;
			}
		}
	}

	void CShapeGCCollet()
	{
		System.GC.Collect();
	}

	void UnityResourcesUnloadUnusedAssets()
	{
		Resources.UnloadUnusedAssets ();
	}

	void LuaGCCollet()
	{
		LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
		luaMgr.LuaGC();
	}

	void OnGUI(){
		// The label is drawn at a fixed spot, x 0 and y 100, with the red 25-point style built in
		// Start.
		GUI.Label(new Rect(0, 100, 200, 200),"FPS:" + f_Fps.ToString("f2") + "  empty:" + iEmptyCount + "  index:" + iCurIndex, fontStyle);

	
	}

    void Update()
    {
        ++i_Frames;
        // Real time is used, so timeScale changes do not skew the measurement.
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            // Example: 31 frames over 0.52 seconds gives about 59.6 FPS; the counter and baseline
            // then reset for the next window.
            f_Fps =  i_Frames / (Time.realtimeSinceStartup-f_LastInterval);  
            i_Frames = 0;  
            f_LastInterval = Time.realtimeSinceStartup;
        }
    }
}
