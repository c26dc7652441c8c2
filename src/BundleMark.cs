/*
 * Counts objects per bundle mark: Init adopts a non-empty argument, otherwise keeps the field's
 * current value, and adds one through CountManager if the mark is set; OnDestroy removes one for
 * the stored mark.
 */
using UnityEngine;

public class BundleMark : MonoBehaviour {
	/// <summary>
	/// 标记文件
	/// </summary> 
	public string strBundleMark = string.Empty;

	public void Init(string mark)
	{
		if( mark!=string.Empty )
		{
			this.strBundleMark = mark;
		}
		
		if( strBundleMark!=string.Empty )
			CountManager.Instance.AddOne(strBundleMark);
	}

	private void OnDestroy()
	{
		CountManager.Instance.RemoveOne(this.strBundleMark);	
	}
}
