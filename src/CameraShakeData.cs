/*
 * Holds one camera shake setting per object and keeps a shared static list of them, filled from
 * the values of a Lua table; values that are not CameraShakeData objects are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class CameraShakeData {

	//震动类型
	//震动强度 如果震动类型为1的时候 一个组件震动
	//震动持续时间
	//振动的方式
	public int type;
	public string magintude = "0";
	public float duration;
	public int method;

	[NoToLua]
	public static List<CameraShakeData> m_lstShakeData = new List<CameraShakeData>();

	public CameraShakeData(int _type, string _magintude, float _duration, int _method)
	{
		type = _type;
		magintude = _magintude;
		duration = _duration;
		method = _method;
	}

	[NoToLua]
	public static void initShakeData(LuaTable luaTable)
	{
		// Loading runs only while the list is empty, so repeated calls add no duplicates.
		if (m_lstShakeData.Count > 0)
		{
			return;
		}

		if (luaTable != null)
		{
			IEnumerator ie = luaTable.ToDictTable().GetEnumerator();
			while(ie.MoveNext())
			{
				CameraShakeData csdata = ((DictionaryEntry)ie.Current).Value as CameraShakeData;
				if (csdata != null)
				{
					m_lstShakeData.Add(csdata);
				}
			}
		}
	}
}
