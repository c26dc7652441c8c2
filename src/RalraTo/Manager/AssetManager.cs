using System;
using UnityEngine;
using LuaInterface;

namespace RalraTo.Manager
{
    /// <summary>
    /// Lua's asset loads, UI roots, scenes and UI render cameras.
    /// </summary>
    public class AssetManager : View
    {
        public int curFrameCount;
        public int WaitForFrameCount;
        public float ratioScale = 1f;
        public Vector2 designRatio;
        public Transform _trHud;
        public Canvas mCanvas { get; private set; }
        public Transform UIParent { get; private set; }
        public Transform UILowRoot { get; private set; }
        public Transform UINormalRoot { get; private set; }
        public Transform UIMediumRoot { get; private set; }
        public Transform UIPopupRoot { get; private set; }
        public Transform UITopRoot { get; private set; }
        public Transform SceneRoot { get; private set; }

        public void CreateUIRoot() { }
        public Transform GetHudParent() { return _trHud; }
        public Transform GetHudTalkParent() { return _trHud; }
        public void SetLoadingSceneCallback(LuaFunction callback) { }
        public void LoadUIRenderCameraObject(string abName, string cameraName, GameObject panelObj, RenderTexture renderTexture, float number, LuaFunction endCallBack) { }
        public GameObject LoadUIRenderCamera(GameObject panelObj, RenderTexture renderTexture) { return null; }
        public void LoadAssetbundle(string abName, LuaFunction callback) { }
        public bool IsLoadedBundle(int loadType, string abName, string assetName) { return false; }
        public void LoadQuickModel(int loadType, string abName, string assetName, LuaFunction callback) { }
        public void Load(int loadType, string abName, string assetName, LuaFunction callback) { }
        public void Load_v2(int loadType, string abName, string assetName, LuaFunction callback) { }
        public void RefreshShader() { }
        public void LoadModel2(string abName, string name) { }
        public void AsyncLoadScene(string sceneName, LuaFunction callback) { }
        public void LoadPrefab(string abName, string assetName, Action<object, string> callback) { }
    }
}
