using UnityEngine;

/// <summary>
/// ui辅助类
/// </summary>
public class UIHelper : MonoBehaviour {
    
    /// <summary>
    /// Cached by Init; null until Init is called.
    /// </summary>
    public Transform tran;
    /// <summary>
    /// 初始化ui辅助类
    /// </summary>
    public void Init() 
    {
        this.tran = this.gameObject.transform;
    }
}
