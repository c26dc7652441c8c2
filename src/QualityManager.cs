/*
 * Applies graphics, audio and loading quality options through one lazily created shared instance.
 * Some options write Unity's global render and quality settings directly. Others set flags in
 * AppConst, store a player preference, or send a message to Lua through the interface manager.
 * Hiding scene effects caches the effect root it finds, so that a later show call can reactivate
 * it.
 */
using UnityEngine;
using RalraTo;

public class QualityManager
{
    static QualityManager instance = null;

    /// <summary>
    /// Root of the scene effects found by the first hide call; it stays null until then, so showing
    /// before any hide does nothing.
    /// </summary>
    GameObject cacheEffectObj = null;

    public static QualityManager Instance
    {
        get
        {
            // Created on first access, so no setup call is needed before use.
            if (instance == null)
            {
                instance = new QualityManager();
            }
            return instance;
        }
    }

    public void SetVisibleFog(bool visible)
    {
        // Writes only when the requested value differs from the current one.
        if (RenderSettings.fog != visible)
            RenderSettings.fog = visible;
    }

    public void SetVisibleOtherPlayer(bool visible)
    {
        AppConst.HideOtherPlayer = !visible;
        // Lua receives the hidden state rather than the visible one, so visible false sends "1".
        int value = AppConst.HideOtherPlayer ? 1 : 0;

        RalraTo.Manager.InterfaceManager interfaceManager = AppFacade.Instance.GetManager<RalraTo.Manager.InterfaceManager>(ManagerName.Interface);
        interfaceManager.SendMessageToLua2(InterfaceMessageName.SET_VISIBLE_OTHER_PLAYER, value.ToString());
    }

    public void SetVisibleOthersEffect(bool visible)
    {
        AppConst.IsBlockOtherPlayerEffect = !visible;
    }

    public void SetVisibleWeather(bool visible)
    {
        // An unset preference counts as 1 (shown); Lua is notified only when the request differs
        // from the stored value.
        bool isshowenv = Util.GetInt("SETTING_SHOW_WEATHER", 1) == 1;
        if (isshowenv != visible)
        {
            if (visible)
                RalraTo.Util.SetInt("SETTING_SHOW_WEATHER", 1);
            else
                RalraTo.Util.SetInt("SETTING_SHOW_WEATHER", 0);

            RalraTo.Manager.InterfaceManager interfaceManager = AppFacade.Instance.GetManager<RalraTo.Manager.InterfaceManager>(ManagerName.Interface);
            interfaceManager.SendMessageToLua(InterfaceMessageName.SET_SCREEN_WEATHER_STATUS);
        }
    }

    public void SetSceneEffectVisible(bool visible)
    {
        if (visible)
        {
            if (null != cacheEffectObj && !cacheEffectObj.activeSelf)
            {
                cacheEffectObj.SetActive(true);
            }
        }
        else
        {
            // Unity's null check also treats a destroyed cached object as missing, which triggers
            // a fresh search.
            if (!cacheEffectObj)
            {
                // The "texiao" child is tried first, then "effect"; if neither exists the cache
                // stays null and the next hide searches again.
                GameObject sceneEffectObj = GameObject.Find("SceneRoot/texiao");
                if (sceneEffectObj)
                {
                    if (sceneEffectObj.activeSelf)
                    {
                        sceneEffectObj.SetActive(false);
                    }
                }
                else
                {
                    sceneEffectObj = GameObject.Find("SceneRoot/effect");
                    if (sceneEffectObj)
                    {
                        if (sceneEffectObj.activeSelf)
                        {
                            sceneEffectObj.SetActive(false);
                        }
                    }
                }

                cacheEffectObj = sceneEffectObj;
            }
            else
            {
                if (cacheEffectObj.activeSelf)
                {
                    cacheEffectObj.SetActive(false);
                }
            }
        }
    }

    public void SetSceneSoundVisible(bool visible)
    {
        // Does nothing when no SceneAudioManager instance exists.
        if (SceneAudioManager.Instance)
        {
            SceneAudioManager.Instance.SetActive(visible);
        }
    }
    public void SetAniamteBlendWeight(int count)
    {
        // Any count other than 4 falls back to two bones, so 1 or 3 both give TwoBones.
        if (count == 4)
        {
            QualitySettings.blendWeights = BlendWeights.FourBones;
        }
        else
        {
            QualitySettings.blendWeights = BlendWeights.TwoBones;
        }
    }

    public void SetDelayLoadFrameCount(int delay)
    {
        RalraTo.Manager.AssetManager script = AppFacade.Instance.GetManager<RalraTo.Manager.AssetManager>(ManagerName.Asset);
        script.WaitForFrameCount = delay;
    }
}
