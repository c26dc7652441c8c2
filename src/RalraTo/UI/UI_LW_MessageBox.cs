/*
 * Loads UI screens from asset bundles and keeps one instance per screen type. UIManager.Show
 * creates or reuses a UIBase subclass keyed by its type name and calls its Show, which for
 * UIMessageBox and UIUpdating goes to UIBase.Load. Load fetches the prefab through the asset
 * manager and parents it under the top UI root. It then calls the subclass's Awake to find child
 * widgets before running the caller's callback. Methods that touch widgets, such as setContent or
 * SetProgress, depend on that Awake, so they belong in or after the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RalraTo.UI
{
    /// <summary>
    /// Base for a screen. Subclasses set uiBundle and uiAssetName in their constructor and find
    /// their widgets in Awake; gameObject is null until a load succeeds and again after Close.
    /// </summary>
    public abstract class UIBase
    {
        public GameObject gameObject;
        protected string uiBundle;
        protected string uiAssetName;

        public abstract void Show(Action callback);
        public abstract void Awake();

        public virtual void Close()
        {
            if (gameObject != null)
            {
                GameObject.Destroy(gameObject);
                gameObject = null;
            }
        }

        /// <summary>
        /// If the screen is already loaded, only the callback runs. Otherwise the rest happens
        /// inside LoadPrefab's callback.
        /// </summary>
        public void Load(Action callback)
        {
            if (gameObject == null)
            {
                RalraTo.Manager.AssetManager assetMgr = AppFacade.Instance.GetManager<RalraTo.Manager.AssetManager>(ManagerName.Asset);
                assetMgr.LoadPrefab(uiBundle, uiAssetName, (obj, message) =>
                    {
                        if (obj != null)
                        {
                            // A second Show made before the first load ended: the screen is there,
                            // so the copy goes and only the callback fires.
                            if (gameObject != null)
                            {
                                GameObject.Destroy(obj as GameObject);
                                if (callback != null)
                                    callback();
                                return;
                            }
                            gameObject = obj as GameObject;
                        }

                        // A failed load shows no screen, and callback does not fire.
                        if (gameObject == null)
                        {
                            Util.LogError("UI load failed: " + uiBundle + "/" + uiAssetName + " " + message);
                            return;
                        }
                        // The screen is placed under UITopRoot without keeping its world position,
                        // centred on its anchors and moved last so it draws over its siblings.
                        RectTransform rect = (gameObject.transform as RectTransform);
                        rect.SetParent(assetMgr.UITopRoot, false);
                        rect.anchoredPosition = Vector2.zero;
                        rect.SetAsLastSibling();
                        Awake();

                        if (callback != null)
                            callback();
                    }
                );
            }
            else
            {
                if (callback != null)
                    callback();
            }
        }
    }

    public class UIManager
    {
        public static Camera uiCamera;
        public static Canvas UIRootCanvas;

        /// <summary>
        /// Cache of screens keyed by Type.ToString(), the full type name. It is created on the
        /// first Show and dropped by Clean.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, UIBase> m_allUI = null;
        private static bool isTouchOnUI;
        public static bool IsTouchOnUI
        {
            get
            {
                return isTouchOnUI;
            }
        }

        /// <summary>
        /// Repeated Show&lt;T&gt; calls reuse the cached instance, so a screen that is already
        /// loaded is not loaded again and only runs the callback.
        /// </summary>
        public static void Show<T>(Action callback) where T : UIBase, new()
        {
            Type type = typeof(T);
            string providerName = type.ToString();
            if (m_allUI == null)
            {
                m_allUI = new System.Collections.Generic.Dictionary<string, UIBase>();
            }
            T t = default(T);
            if (m_allUI.ContainsKey(providerName))
            {
                t = (T)m_allUI[providerName];
            }
            else
            {
                t = new T();
                m_allUI.Add(providerName, t);
            }
            t.Show(callback);
        }

        /// <summary>
        /// Closes the screen and forgets it, so the next Show&lt;T&gt; makes a fresh instance and
        /// loads the prefab again.
        /// </summary>
        public static void Close<T>() where T : UIBase
        {
            Type type = typeof(T);
            string providerName = type.ToString();
            if (m_allUI != null && m_allUI.ContainsKey(providerName))
            {
                m_allUI[providerName].Close();
                m_allUI.Remove(providerName);
            }
        }

        public static T Get<T>() where T : UIBase
        {
            Type type = typeof(T);
            string providerName = type.ToString();

            if (m_allUI != null && m_allUI.ContainsKey(providerName))
                return m_allUI[providerName] as T;
            else
                return null;
        }

        /// <summary>
        /// Forgets every cached screen without calling Close on any of them, so their game objects
        /// are left in the scene.
        /// </summary>
        public static void Clean()
        {
            if (m_allUI != null)
            {
                m_allUI.Clear();
                m_allUI = null;
            }
        }

        /// <summary>
        /// Refreshes IsTouchOnUI when called each frame. The flag is set only when the first touch
        /// begins, holds while fingers stay down, and clears when no touch is present. With no
        /// EventSystem it is left unchanged.
        /// </summary>
        public static void OnUpdate()
        {
            if (null != UnityEngine.EventSystems.EventSystem.current)
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                        {
                            isTouchOnUI = true;
                        }
                        else
                        {
                            isTouchOnUI = false;
                        }
                    }

                }
                else
                {
                    isTouchOnUI = false;
                }
            }
        }
    }

    public class UIMessageBox : UIBase
    {
        private Text textContent;
        private Text textTitle;
        private Text textOkay;
        private Text textCancel;

        private GameObject objOk;
        private GameObject objCancel;

        /// <summary>
        /// Receives 0 for the OK button and 1 for Cancel or the close button; registerCallback
        /// replaces it.
        /// </summary>
        private Action<int> actionCallback;

        public UIMessageBox()
        {
            uiBundle = "ui/messagebox";
            uiAssetName = "messageBoxPanel";
        }

        public override void Show(Action callback)
        {
            Load(callback);
        }

        public override void Awake()
        {
            // Child names here must match the messageBoxPanel prefab exactly, since Find looks
            // them up by name and path.
            Transform trans = gameObject.transform;
            this.textContent = trans.Find("text_Content").GetComponent<Text>();
            this.textTitle = trans.Find("_text_hint").GetComponent<Text>();

            this.objOk = trans.Find("btn_Okay").gameObject;
            this.objCancel = trans.Find("btn_Cancel").gameObject;
            GameObject objClose = trans.Find("btn_close").gameObject;

            Button buttonOk = objOk.GetComponent<Button>();
            Button buttonCancel = objCancel.GetComponent<Button>();
            Button buttonClose = objClose.GetComponent<Button>();

            this.textOkay = objOk.transform.Find("Text").GetComponent<Text>();
            this.textCancel = objCancel.transform.Find("Text").GetComponent<Text>();

            buttonClose.onClick.AddListener(() =>
            {
                if (actionCallback != null)
                    actionCallback(1);
            });

            buttonOk.onClick.AddListener(() =>
                {
                    if (actionCallback != null)
                        actionCallback(0);
                }
            );

            buttonCancel.onClick.AddListener(() =>
            {
                if (actionCallback != null)
                    actionCallback(1);
            });
        }

        public void registerCallback(Action<int> callback)
        {
            this.actionCallback = callback;
        }

        /// <summary>
        /// Needs Awake to have run. A null cancel hides the Cancel button and centres OK at x 0.
        /// Any other string, even an empty one, shows Cancel and puts OK at x 70.
        /// </summary>
        public void setContent(string content, string title, string okay, string cancel)
        {
            this.textContent.text = content;
            this.textTitle.text = title;
            this.textOkay.text = okay;

            if (cancel == null)
            {
                this.objCancel.SetActive(false);
                var btnTransOk = this.objOk.transform as RectTransform;
                Vector2 pos1 = btnTransOk.anchoredPosition;
                pos1.x = 0;
                btnTransOk.anchoredPosition = pos1;
            }
            else
            {
                this.textCancel.text = cancel;
                this.objCancel.SetActive(true);
                var btnTransOk = this.objOk.transform as RectTransform;
                Vector2 pos1 = btnTransOk.anchoredPosition;
                pos1.x = 70;
                btnTransOk.anchoredPosition = pos1;
            }
        }
    }

    public class UIUpdating : UIBase
    {
        private RectTransform transProgress;
        private Text textPrompt;

        /// <summary>
        /// Starts at 1 so SetProgress never divides by zero before SetMax; after SetMax(0) the bar
        /// is drawn full.
        /// </summary>
        private int maxProgress = 1;

        public UIUpdating()
        {
            uiBundle = "ui/hotupdate";
            uiAssetName = "HotUpdatePanel";
        }

        public override void Show(Action callback)
        {
            Load(callback);
        }

        /// <summary>
        /// Besides finding the bar and the prompt, fills two fixed labels and shows the firstLogin
        /// panel only while the key "TYONLINE2_LOGIN_ENTER" is absent. It then empties the bar and
        /// closes the view on "UI_Root_Pre" if one is found.
        /// </summary>
        public override void Awake()
        {
            Transform trans = gameObject.transform;
            transProgress = trans.Find("go_loading_progress_bar/tran_progress").GetComponent<RectTransform>();
            textPrompt = trans.Find("go_loading_progress_bar/text_updating").GetComponent<Text>();

            GameObject go = trans.Find("firstLogin").gameObject;
            var chaungjueText = trans.Find("firstLogin/Labels/chaungjue").GetComponent<Text>();
            chaungjueText.text = "캐릭터생성 및 접속시 ";
            var vipText = trans.Find("firstLogin/Labels/vip").GetComponent<Text>();
            vipText.text = "5000귀속황금 획득 ";
            if (go != null)
            {
                bool val = !Util.HasKey("TYONLINE2_LOGIN_ENTER");
                go.SetActive(val);
            }


            SetProgress(0, string.Empty);

            // GameObject.Find returns null when no active object has this name, and the step is
            // then skipped.
            GameObject preHotUI = GameObject.Find("UI_Root_Pre");
            if (preHotUI != null)
            {
                PreHotView preGrap = preHotUI.GetComponent<PreHotView>();
                if (preGrap != null)
                {
                    preGrap.ClosePreView();
                }
            }

            
        }

        /// <summary>
        /// With defaultmax the bar is filled at once and the prompt is shown. Otherwise only the
        /// scale changes, and the bar keeps its width until the next SetProgress.
        /// </summary>
        public void SetMax(int value, bool defaultmax = false, string prompt = "")
        {
            maxProgress = value;
            if (defaultmax)
            {
                SetProgress(maxProgress, prompt);
            }
        }

        public void SetProgress(int value, string prompt)
        {
            // Multiplying by 1.0f first makes the division floating point. Value 30 with max 120
            // gives 0.25, so the bar is 772.7 * 0.25 = 193.175 wide. Values above max stay at full
            // width.
            float percent = 1.0f * value / (maxProgress) * 1.0f;
            if (percent > 1.0f || float.IsNaN(percent))
                percent = 1.0f;
            float maxLen = 772.7f;
            float curLen = maxLen * percent;
            Vector2 sizeDelta = transProgress.sizeDelta;
            sizeDelta.x = curLen;
            transProgress.sizeDelta = sizeDelta;
            textPrompt.text = prompt;
        }

        /// <summary>
        /// Changes only the prompt and leaves the bar width as it is.
        /// </summary>
        public void UpdateText(string prompt)
        {
            textPrompt.text = prompt;
        }
    }
}
