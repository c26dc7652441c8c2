/*
 * Places emoticon images and clickable link buttons over a RichText through one shared instance.
 * SetSmiliesData reads emoticon definitions from a Lua table and starts loading the bundle with
 * the item prefabs; until it arrives the loaders create nothing. Each generateSmilies call handles
 * one SmiliesData: an emoticon becomes an image sized to the font, static or animated, and a link
 * becomes one button per line it spans, up to five. Buttons are recorded in m_dicLinkText with
 * their text and link id so a click reaches Lua, and cleanChildList drops items and records before
 * a text is laid out again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UIEx;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;

namespace UIEx
{
    /// <summary>
    /// One emoticon or link found in a text; generateSmilies reads its type and ids and stores the
    /// created GameObject in m_obj.
    /// </summary>
    public class SmiliesData
    {
        public int type = 0;                    // 类型 0:表情1：超链接 
        public int m_iStartIndex;
        public int m_iEndIndex;
        public string m_strId;
        public string m_strLinkid = string.Empty;
        public GameObject m_obj = null;         // 当前link的obj
        public GameObject m_objnext = null;     // 保存下一份>0的
        public SmiliesData(int _type, string id, int _start_index, int _end_index)
        {
            type = _type;
            m_strId = id;
            m_iStartIndex = _start_index;
            m_iEndIndex = _end_index;
            if (type == 1)
            {
                // A link id must be at least 3 characters long, since Substring(2, 1) throws
                // otherwise; an id "xy5" gives link id "5".
                m_strLinkid = m_strId.Substring(2, 1);
            }
        }


    }

    public class SmiliesLoader
    {
        /// <summary>
        /// Record for one button: the text it sits on and the link id reported when it is clicked.
        /// </summary>
        class LinkData
        {
            public RichText richtext = null;
            public string m_strLinkid = string.Empty;
            public LinkData(RichText _richtext, string link_id)
            {
                richtext = _richtext;
                m_strLinkid = link_id;
            }
        }
        /// <summary>
        /// Bundle path and sprite names of one emoticon; more than one name means it is played
        /// frame by frame.
        /// </summary>
        class SmiliesInfo
        {
            public string abpath = string.Empty;
            public string[] sprites = null;
            public SmiliesInfo(string _abpath, string[] _sprites)
            {
                abpath = _abpath;
                sprites = _sprites;
            }
        }
        private static SmiliesLoader _instance = null;
        public static SmiliesLoader Instance
        {
            get
            {
                // Created on first access; the constructor is private, so this is the only
                // instance.
                if (_instance == null)
                {
                    _instance = new SmiliesLoader();
                }
                return _instance;
            }
        }
        private SmiliesLoader() { }
        private GameObject m_prefabSmilies = null;
        private GameObject m_prefabLinkes = null;
        private Dictionary<GameObject, LinkData> m_dicLinkText = new Dictionary<GameObject, LinkData>();
        /// <summary>
        /// Guards m_dicLinkText in cleanChildList and addLinkTextBind.
        /// </summary>
        private object m_objlock = new object();
        private string m_strSmiliesAbPath = string.Empty;
        /// <summary>
        /// Emoticon definitions by key, filled by SetSmiliesData and read by isSmilies and
        /// loadSmiliesSprite.
        /// </summary>
        private Dictionary<string, SmiliesInfo> m_dicSmilies = new Dictionary<string, SmiliesInfo>();
        //设置表情数据
        public void SetSmiliesData(LuaTable data)
        {
            object[] ob = data.ToArray();
            // The table must hold exactly two entries, the emoticon bundle path and then a table
            // of items; any other shape leaves the path and definitions as they were.
            if (ob.Length == 2)
            {
                m_strSmiliesAbPath = ob[0].ToString();
                LuaTable childData = ob[1] as LuaTable;
                if (childData != null)
                {
                    IEnumerator it = childData.ToDictTable().GetEnumerator();
                    while (it.MoveNext())
                    {
                        LuaTable item = ((System.Collections.DictionaryEntry)it.Current).Value as LuaTable;
                        // Items missing key, sprite or ab are skipped, and a key already present
                        // keeps its first definition.
                        if (item["key"] != null && item["sprite"] != null && item["ab"] != null)
                        {
                            string itemabpath = item["ab"].ToString();
                            string itemkey = item["key"].ToString();        // 字符串
                            string itemsprite = item["sprite"].ToString();  // 图片 --- 比如 hotel_sf_small
                            if (!m_dicSmilies.ContainsKey(itemkey))
                            {
                                // A sprite value "a|b|c" becomes three frame names and an animated
                                // emoticon; a value without '|' gives one static sprite.
                                string[] sprites = itemsprite.Split('|');
                                SmiliesInfo _info = new SmiliesInfo(itemabpath, sprites);
                                m_dicSmilies.Add(itemkey, _info);
                            }
                        }
                    }
                }
            }
            if (m_strSmiliesAbPath != string.Empty)
            {
                ResourceManager manager = AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource);

                // The emoticon bundle is loaded with no callback. The two item prefabs come from
                // the "ui/chat" bundle, and m_prefabSmilies and m_prefabLinkes stay null until
                // that callback runs.
                manager.AsyncLoadAssetBundle(m_strSmiliesAbPath, null);
                manager.AsyncLoadAssetBundle("ui/chat", (abbundle, errormsg) =>
                {
                    AssetBundle _ab = abbundle as AssetBundle;
                    m_prefabSmilies = _ab.LoadAsset<GameObject>("smilies_item");
                    m_prefabLinkes = _ab.LoadAsset<GameObject>("button_link");
                });
            }
        }
        // 查询是否存在表情
        public bool isSmilies(string key)
        {
            return m_dicSmilies.ContainsKey(key);
        }
        // 清理之前所有的item
        public void cleanChildList(GameObject obj, List<SmiliesData> lstSmilites)
        {
            // These two prefixes are the ones createLinkObj and loadSmiliesSprite pass to
            // Util.GetGameObject for their items.
            Util.CleanChildObject(obj, "link_");
            Util.CleanChildObject(obj, "face_");
            lock (m_objlock)
            {
                // A wrapped link has a button a line but keeps only the last in m_obj, so every
                // link button of the text drops its entry.
                foreach (Transform child in obj.transform)
                    if (child.name.StartsWith("link_")) m_dicLinkText.Remove(child.gameObject);
                for (int i = 0; i < lstSmilites.Count; i++)
                {
                    SmiliesData _data = lstSmilites[i];
                    // Emoticons have no link record, so only type 1 entries that got a button are
                    // looked up.
                    if (_data.m_obj == null || _data.type == 0)
                        continue;
                    if (m_dicLinkText.ContainsKey(_data.m_obj))
                    {
                        m_dicLinkText.Remove(_data.m_obj);
                    }
                    if (_data.m_objnext != null && m_dicLinkText.ContainsKey(_data.m_objnext))
                    {
                        m_dicLinkText.Remove(_data.m_objnext);
                    }
                }
            }
        }
        public void generateSmilies(RichText richtext, SmiliesData _data, Vector2 posStart, Vector2 posEnd, Vector2 anchor_pivot, int chatHeight, float maxwidth)
        {
            // chatHeight serves as the line height for links; a type other than 0 or 1 creates
            // nothing.
            switch (_data.type)
            {
                case 0:
                    loadSmiliesSprite(richtext, _data, posStart, anchor_pivot);
                    break;
                case 1:
                    loadLinkSprite(richtext, _data, posStart, posEnd, anchor_pivot, chatHeight, maxwidth);
                    break;
            }
        }
        // 加载表情
        private void loadSmiliesSprite(RichText richtext, SmiliesData _data, Vector2 anchoredPosition, Vector2 anchor_pivot)
        {
            // Returns with nothing created while the prefab bundle is still loading, or when the
            // id has no definition.
            if (m_prefabSmilies == null) 
            {
                return;
            }
            if (!m_dicSmilies.ContainsKey(_data.m_strId))
            {
                return;
            }
            var item = Util.GetGameObject(richtext.gameObject, m_prefabSmilies, "face_");
            item.name = item.name + _data.m_strId;

            RectTransform transRect = (RectTransform)item.transform;
            // The item hangs from anchor_pivot by its top-left corner, 4.5 units above the given
            // point.
            Vector2 pivot = new Vector2(0, 1);
            transRect.anchorMax = anchor_pivot;
            transRect.anchorMin = anchor_pivot;
            transRect.pivot = pivot;
            anchoredPosition.y += 4.5f;
            transRect.anchoredPosition = anchoredPosition;
            _data.m_obj = item;

            // Items are square at 1.5 times the font size, so fontSize 20 gives 30 × 30. A static
            // sprite then keeps that width and gets its height from the sprite's aspect ratio in
            // changeSprite.
            float size = richtext.fontSize * 1.5f;
            Vector2 sizeDelta = transRect.sizeDelta;
            sizeDelta.x = size;
            sizeDelta.y = size;
            transRect.sizeDelta = sizeDelta;
            SmiliesInfo _info = m_dicSmilies[_data.m_strId];
            if (_info.sprites.Length == 1)
            {
                Util.RemoveFrameAction(item);
                // A static sprite is also moved 4 units to the right.
                anchoredPosition.x += 4;
                transRect.anchoredPosition = anchoredPosition;
                changeSprite(_info.abpath, _info.sprites[0], item);
            }
            else
            {
                // Several frame names hand the item, the bundle path and the frame list to
                // GameManager.FramesActionByData.
                GameManager _manager = AppFacade.Instance.GetManager<GameManager>(ManagerName.Game);
                _manager.FramesActionByData(item, _info.abpath, _info.sprites);
            }
        }
        private void changeSprite(string abname, string assetname, GameObject objImage)
        {
            ResourceManager manager = AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource);
            // The name from GetAbName serves both as the key for GetAtlas and AddUIAtlas and as
            // the bundle to load.
            abname = manager.GetAbName(abname);
            UGUIAtlas atlas = manager.GetAtlas(abname);
            if (atlas == null)
            {
                // With no atlas yet, the bundle is loaded asynchronously and registered through
                // AddUIAtlas. The sprite is applied only in the callback, and a failed load just
                // logs.
                manager.AsyncLoadAssetBundle(abname, (object obj, string errormsg) =>
                {
                    if (obj == null)
                    {
                        Util.LogError("Util: 加载assetBundle失败:" + abname);
                        return;
                    }
                    AssetBundle ab = obj as AssetBundle;
                    atlas = manager.AddUIAtlas(abname, ab);
                    Image image = objImage.GetComponent<Image>();
                    RectTransform r = (RectTransform)objImage.transform;
                    Vector2 sizeDelta = r.sizeDelta;
                    if (atlas != null)
                    {
                        Sprite sprite = atlas.GetSprite(assetname);
                        // Height follows the sprite's aspect: width 30 with a 64 × 32 sprite gives
                        // 30 / (64 / 32) = 15.
                        float newheight = sizeDelta.x / (sprite.rect.width / sprite.rect.height);
                        sizeDelta.y = newheight;
                        r.sizeDelta = sizeDelta;
                        image.sprite = sprite;
                        image.material = atlas.uiMaterial;
                    }
                    else
                    {
                        Util.LogError("atlas is null => " + abname + ", spritename:" + assetname);
                    }
                });
            }
            else
            {
                RectTransform r = (RectTransform)objImage.transform;
                Vector2 sizeDelta = r.sizeDelta;
                Image image = objImage.GetComponent<Image>();
                Sprite sprite = atlas.GetSprite(assetname);
                // Same sizing as in the callback branch above.
                var height = sizeDelta.x / (sprite.rect.width / sprite.rect.height);
                sizeDelta.y = height;
                r.sizeDelta = sizeDelta;
                image.sprite = sprite;
                image.material = atlas.uiMaterial;
            }
        }
        /// <summary>
        /// 获取x跨方向的值
        /// </summary>
        /// <returns></returns>
        private float getXOffsetValue(Vector2 anchor_pivot)
        {
            // Anchors are compared exactly, so only x values of exactly 0, 0.5 or 1 get a nudge;
            // any other anchor gets 0.
            if (anchor_pivot.x == 0)
            {
                return 5;
            }
            else if (anchor_pivot.x == 0.5f)
            {
                return 2.5f;
            }
            else if (anchor_pivot.x == 1)
            {
                return -5;
            }
            return 0;
        }
        // 加载超链接
        private void loadLinkSprite(RichText richtext, SmiliesData _data, Vector2 startpos, Vector2 endpos, Vector2 anchor_pivot, int font_height, float maxwidth)
        {
            if (m_prefabLinkes == null)
            {
                return;
            }
            // Start and end are the link's first and last line positions. Since y decreases
            // downward, a positive height means the link wraps.
            float _totalHeight = startpos.y - endpos.y; // 一共需要绘制的y轴高度
            float _deltaValue = 0;
            if (_totalHeight <= 0)
            { }
            else
            {
                // _freeheight holds the number of line steps. With 66 between the lines and font
                // height 20 it is 3, the step is (int)(66 / 3) = 22, and _deltaValue adds 2 units
                // per line.
                int _freeheight = (int)(_totalHeight / font_height);
                if (_freeheight < 1) _freeheight = 1;
                float _newheight = (int)(_totalHeight / _freeheight); // 间隔高度
                _deltaValue = _newheight - font_height;
                Debug.LogError(_totalHeight + " " + font_height + " " + _deltaValue);
            }
            if (font_height <= 0)
            {
                return;
            }
            Vector2 newEndPos = endpos;
            // The start is nudged by getXOffsetValue before any button is placed.
            startpos.x = startpos.x + getXOffsetValue(anchor_pivot);
            // Equal y means the link fits on one line and gets a single button.
            if (startpos.y == endpos.y)// 同一行
            {
                var item = createLinkObj(richtext, startpos, endpos, anchor_pivot, font_height, maxwidth);
                item.name = item.name + _data.m_strId;
                _data.m_obj = item;
                addLinkTextBind(item, richtext, _data.m_strLinkid);
            }
            else if (startpos.y > endpos.y)// 跨行处理
            {
                bool bchange = false;
                float offset = font_height + _deltaValue;
                newEndPos.y = startpos.y;
                int index = 0;
                // Adds one button per line from the start line down, at most 5. Each row not level
                // with endpos runs to maxwidth, and rows after the first start at x 0. With start
                // y 0, end y -44 and a 22 step, rows sit at 0, -22 and -44.
                while (startpos.y >= endpos.y && index < 5)
                {
                    index++;
                    if (startpos.y == endpos.y)
                    {
                        newEndPos.x = endpos.x;
                    }
                    else
                    {
                        newEndPos.x = maxwidth;
                    }
                    bchange = true;
                    var item = createLinkObj(richtext, startpos, newEndPos, anchor_pivot, font_height, maxwidth);
                    item.name = item.name + _data.m_strId + "_" + index;
                    // m_obj is overwritten on each row, so it ends on the last row's button; every
                    // row is bound to the same link id, and its name gets a row number suffix.
                    _data.m_obj = item;
                    addLinkTextBind(item, richtext, _data.m_strLinkid);
                    startpos.y -= (font_height + _deltaValue);
                    startpos.x = 0;
                    // newEndPos.y moves with startpos.y, so each row's button stays on its own
                    // line.
                    newEndPos.y -= (offset);
                }
                if (!bchange)
                {
                    Debug.LogError("超链接绑定事件失败!");
                }
            }
            else//异常返回回去
            {
                // A start below the end still gets a single button from start to end.
                var item = createLinkObj(richtext, startpos, endpos, anchor_pivot, font_height, maxwidth);
                item.name = item.name + _data.m_strId;
                _data.m_obj = item;
                addLinkTextBind(item, richtext, _data.m_strLinkid);
            }
        }
        private GameObject createLinkObj(RichText richtext, Vector2 startpos, Vector2 endpos, Vector2 anchor_pivot, int fontHeight, float maxwidth)
        {
            var item = Util.GetGameObject(richtext.gameObject, m_prefabLinkes, "link_");
            RectTransform transRect = (RectTransform)item.transform;
            transRect.SetParent(richtext.transform);

            Vector2 pivot = new Vector2(0, 1);
            transRect.anchorMax = anchor_pivot;
            transRect.anchorMin = anchor_pivot;
            transRect.pivot = pivot;
            Vector2 sizeDelta = transRect.sizeDelta;
            // Height is the line height plus 5, and width is the span from start to end, less 5
            // further down.
            sizeDelta.y = fontHeight + 5;
            if (endpos.x > startpos.x)
            {
                sizeDelta.x = endpos.x - startpos.x;

            }
            else//反么
            {
                // When the end is not right of the start, width falls back by anchor: to maxwidth
                // for left anchoring, half of it for centre, |start.x| for right, otherwise 100. A
                // left anchor with maxwidth 300 and start x 250 gives 50, then 45 once 5 is taken
                // off.
                Debug.LogError("反向????");
                float newx = 100;
                if (anchor_pivot.x == 0)
                {
                    newx = maxwidth - startpos.x;
                }
                else if (anchor_pivot.x == 0.5f)
                {
                    newx = maxwidth / 2 - startpos.x;
                }
                else if (anchor_pivot.x == 1)
                {
                    newx = Math.Abs(startpos.x);
                }
                sizeDelta.x = newx;
            }
            sizeDelta.x -= 5;//y轴间隔
            transRect.sizeDelta = sizeDelta;
            // With the top-left pivot, x comes from the start point and y from the end point's
            // line.
            transRect.anchoredPosition = new Vector2(startpos.x, endpos.y);
            return item;
        }
        private void addLinkTextBind(GameObject itemobj, RichText richtext, string _linkid)
        {
            lock (m_objlock)
            {
                // A button already recorded is rebound to the new text and link id; Add is used
                // only for new buttons, as it throws on a repeat.
                if (m_dicLinkText.ContainsKey(itemobj))
                {
                    LinkData _ldata = m_dicLinkText[itemobj];
                    _ldata.richtext = richtext;
                    _ldata.m_strLinkid = _linkid;
                    m_dicLinkText[itemobj] = _ldata;
                }
                else
                {
                    LinkData _ldata = new LinkData(richtext, _linkid);
                    m_dicLinkText.Add(itemobj, _ldata);
                }
            }
            Button btn = itemobj.GetComponent<Button>();
            if (btn != null)
            {
                // Clearing listeners first leaves exactly one click handler, even when the same
                // button is bound again.
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() =>
                {
                    // The record is read at click time, so a later rebind changes what is
                    // reported, and a button whose record cleanChildList removed does nothing.
                    if (m_dicLinkText.ContainsKey(itemobj))
                    {
                        LinkData _ldata = m_dicLinkText[itemobj];
                        // Lua receives the text's GameObject and the link id.
                        Util.CallMethodV2("CtrlManager.LinkTextClick", _ldata.richtext.gameObject, _ldata.m_strLinkid);
                    }
                });
            }
        }
        private void removeLinkTextBind()
        {
        }
    }
}
