/*
 * Plays sprite flipbook animations on UGUI Image objects, set up either from a Lua table through
 * Action or directly through ActionByData. Each animated object gets a FrameData entry. The entry
 * hides the Image, resolves its atlas (through an asset bundle load callback when the atlas is not
 * yet registered), then cycles sprites whenever updateFrameData finds it due. addFrame and
 * removeFrame change the shared entry list under m_objLock, and updateFrameData purges entries
 * whose onUpdate reports them finished. A repeat request for an object with a live entry reloads
 * sprites only when the names differ.
 */
using LuaInterface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RalraTo;
using RalraTo.Manager;

  

public class FrameAnimation
{
    /// <summary>
    /// The same GameObject can appear twice: once in an entry flagged dead by removeFrame and not
    /// yet purged, and once in a live entry added after it.
    /// </summary>
    private List<FrameData> m_lstFrame = new List<FrameData>();
    /// <summary>
    /// Guards additions, liveness flags and removals on m_lstFrame; the stepping loop in
    /// updateFrameData reads the list without taking it.
    /// </summary>
    private System.Object m_objLock = new System.Object();
    #region lua api

    /// <summary>
    /// 供lua调用
    /// </summary>
    public static void Action(LuaTable luatable, FrameAnimation frameAni)
    {
        // Recognised keys are abname, UpdateSpace, sprites and handleobj, and any other key is
        // ignored; a missing handleobj, abname or sprites leaves its default, which makes
        // ActionByData do nothing.
        string abname = string.Empty;
        string[] sprites = null;
        GameObject imageObj = null;
        // The default of 8 advances the animation on every eighth rendered frame.
        int updatespace = 8;
        IEnumerator iter = luatable.ToDictTable().GetEnumerator();
        while (iter.MoveNext())
        {
            string key = ((DictionaryEntry)iter.Current).Key.ToString();
            if (key.Equals("abname"))
            {
                abname = luatable[key].ToString();
            }
            else if (key.Equals("UpdateSpace"))
            {
                updatespace = int.Parse(luatable[key].ToString());
            }
            else if (key.Equals("sprites"))
            {
                LuaTable sprTable = luatable[key] as LuaTable;
                // An empty sprites table leaves sprites null, which ActionByData treats as nothing
                // to play.
                if (sprTable.Length > 0)
                {
                    sprites = new string[sprTable.Length];
                    for (int i = 0; i < sprTable.Length; i++)
                    {
                        // Lua arrays start at 1, so sprites[0] takes sprTable[1]; a three-element
                        // table fills indices 0 to 2 from Lua keys 1 to 3.
                        sprites[i] = sprTable[i + 1].ToString();
                    }
                }
            }
            else if (key.Equals("handleobj"))
            {
                imageObj = luatable[key] as GameObject;
            }
        }
        ActionByData(imageObj, abname, sprites, frameAni, updatespace);
    }
    #endregion

    public static void ActionByData(GameObject imageObj, string abname, string[] sprites, FrameAnimation frameAni, int updateSpace = 8)
    {
        // Any missing argument, including an empty bundle name, makes the call a silent no-op.
        if (imageObj != null && abname != string.Empty && sprites != null)
        {
            frameAni.addFrame(imageObj, abname, sprites, updateSpace);
        }
    }

    private void addFrame(GameObject imageObj, string abname, string[] sprites, int updateSpace)
    {
        lock (m_objLock)
        {
            bool alive = false;
            FrameData frameData = null;
            // Only live entries count here, so an object flagged by removeFrame gets a fresh entry
            // beside the old one until updateFrameData purges the old one.
            for (int i = 0; i < m_lstFrame.Count; i++)
            {
                if (m_lstFrame[i].GetObj() == imageObj && m_lstFrame[i].m_bLive)
                {
                    alive = true;
                    frameData = m_lstFrame[i];
                    break;
                }
            }
            if (alive == false)
            {
                FrameData newData = new FrameData(imageObj, abname, sprites, updateSpace);
                m_lstFrame.Add(newData);
            }
            else if (frameData != null && frameData.isSame(sprites) == false)
            {
                // The same names in the same order leave the running animation untouched;
                // otherwise the entry reloads in place, keeps its update space, and stays hidden
                // until the new first frame.
                frameData.reset(abname, sprites);
            }
        }
    }

    public void removeFrame(GameObject imageObj)
    {
        lock (m_objLock)
        {
            for (int i = 0; i < m_lstFrame.Count; i++)
            {
                // Every entry for the object is only flagged, and updateFrameData drops it on a
                // later due update once onUpdate sees m_bLive false.
                if (m_lstFrame[i].GetObj() == imageObj)
                {
                    m_lstFrame[i].m_bLive = false;
                }
            }
        }
    }

    /// <summary>
    /// A reused scratch list lets removals happen after the index loop instead of while it walks
    /// m_lstFrame.
    /// </summary>
    List<FrameData> tmpRemoveLst = new List<FrameData>();
    public void updateFrameData()
    {
        tmpRemoveLst.Clear();
        for (int i = 0; i < m_lstFrame.Count; i++)
        {
            FrameData frame = m_lstFrame[i];
            // Entries still loading are skipped; with m_iUpdateSpace 8, a loaded entry steps only
            // when Time.frameCount is 0, 8, 16 and so on.
            if (frame.m_LoadDone && Time.frameCount % frame.m_iUpdateSpace == 0)
            {
                bool delete = frame.onUpdate();
                if (delete)
                {
                    // A new animation of the same image, still loading, keeps it hidden until its
                    // own first frame.
                    if (!m_lstFrame.Exists(f => f.m_bLive && f != frame && f.GetObj() == frame.GetObj()))
                        frame.setDisplay(true);//不设置会导致为活状态的数据显示为空图
                    tmpRemoveLst.Add(frame);
                }
            }
        }

        if (tmpRemoveLst.Count > 0)
        {
            lock (m_objLock)
            {
                for (int i = 0; i < tmpRemoveLst.Count; i++)
                {
                    m_lstFrame.Remove(tmpRemoveLst[i]);
                }
            }
        }
    }

    public void destroyData()
    {
        // Drops every entry without calling setDisplay, so an Image still at alpha 0 keeps that
        // alpha.
        m_lstFrame.Clear();
    }

    /// <summary>
    /// Holds per-object state: the target Image, the resolved sprites, the current index, and the
    /// flags that updateFrameData and onUpdate check.
    /// </summary>
    private class FrameData
    {
        private Image m_sprite;
        private Sprite[] m_arraySprites;
        private int m_iCurFrameIndex;
        public bool m_LoadDone;
        public bool m_bLive = true;
        /// <summary>
        /// Set whenever the Image is hidden; the next frame drawn by onUpdate restores alpha and
        /// clears it.
        /// </summary>
        bool isreset = true;
        public int m_iUpdateSpace = 8;
        public FrameData(GameObject imageObj, string abname, string[] sprites, int updateSpace)
        {
            // A failure during init is logged, and addFrame still adds the entry, with m_LoadDone
            // left false.
            try
            {
                m_iUpdateSpace = updateSpace;
                m_bLive = true;
                init(imageObj, abname, sprites);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("ex :" + ex.ToString());
            }
        }

        /// <summary>
        /// Returns true when the entry should be dropped, because it was flagged dead or its Image
        /// is gone. Returns false while loading or while the object is inactive, and the frame
        /// index does not move in those cases.
        /// </summary>
        public bool onUpdate()
        {
            if (m_LoadDone == false)
            {
                return false;
            }

            if (m_bLive == false)
            {
                return true;
            }

            if (m_sprite == null || m_sprite.gameObject == null)
            {
                return true;
            }

            if (m_sprite.gameObject.activeSelf == false)
            {
                return false;
            }

            int arrLength = m_arraySprites.Length;
            // Shows the current frame before advancing; with 3 sprites the index runs 0, 1, 2 and
            // wraps back to 0.
            m_sprite.sprite = m_arraySprites[m_iCurFrameIndex];

            // Alpha comes back only after the first sprite of a new set is assigned, so the
            // previous sprite never shows in between.
            if(isreset)
            {
                setDisplay(true);
                isreset = false;
            }

            m_iCurFrameIndex++;
            m_iCurFrameIndex %= arrLength;

            return false;
        }

        public GameObject GetObj()
        {
            if (m_sprite != null)
            {
                return m_sprite.gameObject;
            }

            return null;
        }
        /// <summary>
        /// Uses an atlas already registered with the ResourceManager, or else loads its asset
        /// bundle and registers it inside the callback; if either step fails, m_LoadDone stays
        /// false and the entry never steps.
        /// </summary>
        private void loadSprite(string abname, string[] assetnames)
        {
            ResourceManager resMgr = AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource);
            abname = resMgr.GetAbName(abname);
            UGUIAtlas atlas =resMgr.GetAtlas(abname);
            if (atlas == null)
            {
                resMgr.AsyncLoadAssetBundle(abname, (obj,errormsg)=>
                {
                    if (obj == null)
                    {
                        Util.LogError("Util: 加载assetBundle失败:" + abname);
                        return;
                    }
                    AssetBundle assetBundle = obj as AssetBundle;
                    atlas = resMgr.AddUIAtlas(abname, assetBundle);
                    if (atlas != null)
                    {
                        loadSpriteByAtlas(atlas, assetnames);
                    }
                    else
                    {
                        Util.LogError("atlas is null => " + abname);
                    }
                    return;
                });
            }
            else
            {
                loadSpriteByAtlas(atlas, assetnames);
            }
        }

        private void loadSpriteByAtlas(UGUIAtlas atlas,string[] assetnames)
        {
            // A name with no matching sprite leaves a null slot, which keeps positions aligned
            // with the names; isSame then treats the set as different.
            int arrLength = assetnames.Length;
            m_arraySprites = new Sprite[arrLength];
            for (int i = 0; i < arrLength; i++)
            {
                Sprite curSprite = atlas.GetSprite(assetnames[i]);
                if(curSprite != null) m_arraySprites[i] = curSprite;
            }
            // An Image destroyed while the atlas loaded is left alone; onUpdate then purges the entry.
            if (m_sprite != null) m_sprite.material = atlas.uiMaterial;
            // The entry is marked ready only after sprites and material are set, because
            // updateFrameData tests m_LoadDone before stepping.
            m_iCurFrameIndex = 0;
            m_bLive = true;
            m_LoadDone = true;
        }

        private void init(GameObject imageObj, string abname, string[] assetnames)
        {
            m_LoadDone = false;
            // Hidden before loading so the Image shows nothing until onUpdate draws the first
            // loaded frame.
            m_sprite = imageObj.GetComponent<Image>();
            setDisplay(false);
            loadSprite(abname, assetnames);
        }

        public void setDisplay(bool value)
        {
            if (m_sprite == null|| m_sprite.gameObject == null)
            { 
                return;
            }

            Color color = m_sprite.color;
            // Hiding works through alpha and leaves activeSelf untouched, so onUpdate, which skips
            // inactive objects, still steps a transparent one.
            if (value == true)
            {
                color.a = 1;
            }
            else
            {
                color.a = 0;
                isreset = true;
            }
            m_sprite.color = color;
        }

        public bool isSame(string[] assetnames)
        {
            bool same = true;
            // An entry whose first load has not finished has no sprite array and counts as
            // different, so a repeated request restarts the load.
            if(m_arraySprites == null || assetnames.Length != m_arraySprites.Length)
            {
                same = false;
                return same;
            }
            for(int i = 0;i < m_arraySprites.Length;i++)
            {
                if(m_arraySprites[i] == null || m_arraySprites[i].name != assetnames[i])
                {
                    same = false;
                    break;
                }
            }
            return same;
        }


        public void reset(string abname, string[] assetnames)
        {
            // Clearing m_LoadDone first stops updateFrameData from stepping the old sprite array
            // while the new one loads.
            m_LoadDone = false;
            setDisplay(false);
            loadSprite(abname, assetnames);
        }
    }
}
