using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LuaInterface;
using RalraTo.UI;

namespace RalraTo.Manager
{
    /// <summary>
    /// Lua's asset loads, UI roots, scenes and UI render cameras. Bundles come through
    /// ResourceManager; models are pooled in AssetPool under their asset name, and every copy
    /// made here carries a BundleMark of its bundle, so the bundle unloads when none is left.
    /// A failed load calls the Lua callback with nil and the error.
    /// </summary>
    public class AssetManager : View
    {
        /// <summary>
        /// Frames counted since the last delayed load (Load_v2) started; one starts each time it
        /// reaches WaitForFrameCount.
        /// </summary>
        public int curFrameCount;
        public int WaitForFrameCount;
        /// <summary>
        /// The screen's aspect ratio over the design's: above 1 on screens wider than designRatio.
        /// </summary>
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

        private LuaFunction loadingSceneCallback;
        private Queue<Action> delayedLoads = new Queue<Action>();

        private ResourceManager ResMgr
        {
            get { return AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource); }
        }

        void Awake()
        {
            designRatio = new Vector2(1136, 640);
            ratioScale = (float)Screen.width / Screen.height / (designRatio.x / designRatio.y);
        }

        void Update()
        {
            if (delayedLoads.Count > 0 && ++curFrameCount >= WaitForFrameCount)
            {
                curFrameCount = 0;
                delayedLoads.Dequeue()();
            }
        }

        /// <summary>
        /// Builds the UI canvas UI_Root with its camera and layers (HUD below LowRoot, NormalRoot,
        /// MediumRoot, PopupRoot and TopRoot, the names Test looks up), the event system and the
        /// scene root, all kept across scene loads. Runs once.
        /// </summary>
        public void CreateUIRoot()
        {
            if (mCanvas != null)
            {
                return;
            }
            GameObject root = new GameObject("UI_Root");
            root.AddComponent<RectTransform>();
            root.layer = LayerMask.NameToLayer("UI");
            DontDestroyOnLoad(root);
            Camera camera = new GameObject("UICamera").AddComponent<Camera>();
            camera.transform.SetParent(root.transform, false);
            camera.orthographic = true;
            camera.clearFlags = CameraClearFlags.Depth;
            camera.cullingMask = 1 << root.layer;
            camera.depth = 10;
            mCanvas = root.AddComponent<Canvas>();
            mCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            mCanvas.worldCamera = camera;
            CanvasScaler scaler = root.AddComponent<CanvasScaler>();
            scaler.referenceResolution = designRatio;
            scaler.matchWidthOrHeight = ratioScale >= 1f ? 1f : 0f;
            root.AddComponent<GraphicRaycaster>();
            UIParent = root.transform;
            _trHud = CreateLayer("HUD");
            UILowRoot = CreateLayer("LowRoot");
            UINormalRoot = CreateLayer("NormalRoot");
            UIMediumRoot = CreateLayer("MediumRoot");
            UIPopupRoot = CreateLayer("PopupRoot");
            UITopRoot = CreateLayer("TopRoot");
            UIManager.uiCamera = camera;
            UIManager.UIRootCanvas = mCanvas;

            GameObject eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<CustomStandaloneInputModule>();
            DontDestroyOnLoad(eventSystem);
            GameObject sceneRoot = new GameObject("SceneRoot");
            DontDestroyOnLoad(sceneRoot);
            SceneRoot = sceneRoot.transform;
        }

        private Transform CreateLayer(string name)
        {
            RectTransform layer = new GameObject(name).AddComponent<RectTransform>();
            layer.gameObject.layer = UIParent.gameObject.layer;
            layer.SetParent(UIParent, false);
            layer.anchorMin = Vector2.zero;
            layer.anchorMax = Vector2.one;
            layer.sizeDelta = Vector2.zero;
            return layer;
        }

        public Transform GetHudParent() { return _trHud; }
        public Transform GetHudTalkParent() { return _trHud; }

        /// <summary>
        /// The function AsyncLoadScene calls with the load's progress (0 to 1) each frame.
        /// </summary>
        public void SetLoadingSceneCallback(LuaFunction callback)
        {
            loadingSceneCallback = callback;
        }

        /// <summary>
        /// Loads the scene (after its bundle, which Lua loads first), then calls callback with
        /// the scene's name.
        /// </summary>
        public void AsyncLoadScene(string sceneName, LuaFunction callback)
        {
            StartCoroutine(OnLoadScene(sceneName, callback));
        }

        IEnumerator OnLoadScene(string sceneName, LuaFunction callback)
        {
            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
            while (!op.isDone)
            {
                if (loadingSceneCallback != null)
                {
                    loadingSceneCallback.Call(op.progress);
                }
                yield return null;
            }
            if (loadingSceneCallback != null)
            {
                loadingSceneCallback.Call(1f);
            }
            CallOnce(callback, sceneName);
        }

        /// <summary>
        /// Loads the camera prefab cameraName from abName, puts it under the panel at x = offset
        /// with its camera drawing into renderTexture, then calls endCallBack with it (or nil and
        /// the error).
        /// </summary>
        public void LoadUIRenderCameraObject(string abName, string cameraName, GameObject panelObj, RenderTexture renderTexture, float offset, LuaFunction endCallBack)
        {
            LoadPrefab(abName, cameraName, (obj, error) =>
            {
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    SetRenderCamera(go, panelObj, renderTexture).transform.localPosition = new Vector3(offset, 0, 0);
                }
                CallOnce(endCallBack, go, error);
            });
        }

        /// <summary>
        /// A new camera under the panel that draws into renderTexture.
        /// </summary>
        public GameObject LoadUIRenderCamera(GameObject panelObj, RenderTexture renderTexture)
        {
            GameObject go = new GameObject("UIRenderCamera");
            Camera camera = go.AddComponent<Camera>();
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.clear;
            return SetRenderCamera(go, panelObj, renderTexture);
        }

        private GameObject SetRenderCamera(GameObject go, GameObject panelObj, RenderTexture renderTexture)
        {
            go.transform.SetParent(panelObj.transform, false);
            Camera camera = go.GetComponentInChildren<Camera>(true) ?? go.AddComponent<Camera>();
            camera.targetTexture = renderTexture;
            return go;
        }

        /// <summary>
        /// Calls callback with the bundle, or with nil and the error.
        /// </summary>
        public void LoadAssetbundle(string abName, LuaFunction callback)
        {
            ResMgr.AsyncLoadAssetBundle(ResMgr.GetAbName(abName.ToLower()), (obj, error) => CallOnce(callback, obj, error));
        }

        /// <summary>
        /// For a model: whether its pool exists; otherwise whether its bundle is loaded.
        /// </summary>
        public bool IsLoadedBundle(int loadType, string abName, string assetName)
        {
            if (loadType == (int)assetType.model)
            {
                return AssetPool.Instance.HasPool(assetName);
            }
            return ResMgr.HasAssetBundle(ResMgr.GetAbName(abName.ToLower()));
        }

        /// <summary>
        /// A model whose pool exists is spawned at once, without its bundle; anything else loads
        /// as Load does.
        /// </summary>
        public void LoadQuickModel(int loadType, string abName, string assetName, LuaFunction callback)
        {
            if (loadType == (int)assetType.model && AssetPool.Instance.HasPool(assetName))
            {
                new PrefabInfo(null, assetName, ResMgr.GetAbName(abName.ToLower()), callback, assetType.model).Load();
                return;
            }
            Load(loadType, abName, assetName, callback);
        }

        /// <summary>
        /// Loads the bundle, then calls callback with a copy of the asset: a model
        /// (assetType.model) is spawned from its pool, which the first load fills; any other
        /// type is a UI prefab, copied under UINormalRoot.
        /// </summary>
        public void Load(int loadType, string abName, string assetName, LuaFunction callback)
        {
            string abPath = ResMgr.GetAbName(abName.ToLower());
            ResMgr.AsyncLoadAssetBundle(abPath, (obj, error) =>
            {
                AssetBundle ab = obj as AssetBundle;
                if (ab == null)
                {
                    CallOnce(callback, null, error);
                }
                else if (loadType == (int)assetType.model)
                {
                    if (AssetPool.Instance.HasPool(assetName) || InitModelPool(ab, abPath, assetName))
                    {
                        new PrefabInfo(ab, assetName, abPath, callback, assetType.model).Load();
                    }
                    else
                    {
                        CallOnce(callback, null, "no asset " + assetName + " in " + abPath);
                    }
                }
                else
                {
                    GameObject go = CopyOf(ab, abPath, assetName);
                    if (go != null)
                    {
                        go.transform.SetParent(UINormalRoot, false);
                    }
                    CallOnce(callback, go, go == null ? "no asset " + assetName + " in " + abPath : null);
                }
            });
        }

        /// <summary>
        /// Load, started after WaitForFrameCount frames, one such load at a time.
        /// </summary>
        public void Load_v2(int loadType, string abName, string assetName, LuaFunction callback)
        {
            delayedLoads.Enqueue(() => Load(loadType, abName, assetName, callback));
        }

        /// <summary>
        /// Gives every renderer's materials the shader of their shader's name again, as assets
        /// from bundles need.
        /// </summary>
        public void RefreshShader()
        {
            foreach (Renderer renderer in FindObjectsOfType<Renderer>())
            {
                foreach (Material material in renderer.sharedMaterials)
                {
                    if (material != null && material.shader != null)
                    {
                        material.shader = Shader.Find(material.shader.name);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the bundle now and fills the pool of the model, if it has none.
        /// </summary>
        public void LoadModel2(string abName, string name)
        {
            string abPath = ResMgr.GetAbName(abName.ToLower());
            AssetBundle ab = ResMgr.LoadBundleAsset(abPath);
            if (!AssetPool.Instance.HasPool(name) && !InitModelPool(ab, abPath, name))
            {
                Util.LogWarning("no asset " + name + " in " + abPath);
            }
        }

        /// <summary>
        /// Calls callback with a copy of the prefab, or with null and the error.
        /// </summary>
        public void LoadPrefab(string abName, string assetName, Action<object, string> callback)
        {
            string abPath = ResMgr.GetAbName(abName.ToLower());
            ResMgr.AsyncLoadAssetBundle(abPath, (obj, error) =>
            {
                AssetBundle ab = obj as AssetBundle;
                GameObject go = ab == null ? null : CopyOf(ab, abPath, assetName);
                if (ab != null && go == null)
                {
                    error = "no asset " + assetName + " in " + abPath;
                }
                callback(go, go == null ? error : string.Empty);
            });
        }

        private GameObject CopyOf(AssetBundle ab, string abPath, string assetName)
        {
            GameObject prefab = ab.LoadAsset<GameObject>(assetName);
            if (prefab == null)
            {
                return null;
            }
            GameObject go = Instantiate(prefab);
            go.name = prefab.name;
            CountManager.Instance.InitBundleMark(go, abPath);
            return go;
        }

        private bool InitModelPool(AssetBundle ab, string abPath, string assetName)
        {
            GameObject go = CopyOf(ab, abPath, assetName);
            if (go == null)
            {
                return false;
            }
            go.name = assetName;
            AssetPool.Instance.InitPool(go);
            AssetPool.Instance.SetRelativeAB(assetName, abPath);
            return true;
        }

        private static void CallOnce(LuaFunction func, params object[] args)
        {
            if (func != null)
            {
                func.Call(args);
                func.Dispose();
            }
        }
    }
}
