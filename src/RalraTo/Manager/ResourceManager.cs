/*
 * Loads and caches Unity AssetBundles in the bundles dictionary, keyed by bundle name with
 * AppConst.ExtName appended. Synchronous loads read files from AppConst.RESOURCES_DATA_BUNDLE_PATH
 * after first loading each dependency the manifest lists. Asynchronous loads answer from the
 * dictionary when the bundle and all its dependencies are present, and otherwise go to an
 * AssetBundleDownload that Update advances each frame. The manifest, read from the "ab" bundle by
 * an Init method, must be set before dependency checks run. Lua source bytes and UI atlases are
 * cached alongside, and an atlas entry is dropped whenever its bundle is unloaded or moved to the
 * temporary cache.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using RalraTo.UI;

namespace RalraTo.Manager
{
    public class ResourceManager : View
    {

        private string[] m_Variants = new string[] { };
        private AssetBundleManifest manifest = null;

        private AssetBundle shared = null;
        private AssetBundle assetbundle = null;

        private AssetBundleDownload _download = null;
        private Dictionary<string, AssetBundle> bundles;
        private Dictionary<string, AssetBundle> tmpCacheBundles = new Dictionary<string, AssetBundle>();
        private AssetBundleDownload bundleDownload
        {
            get
            {
                // Created on first use, together with bundles if that is still null, and given the
                // same dictionary instances this class reads, not copies.
                if (_download == null)
                {
                    if (bundles == null)
                    {
                        bundles = new Dictionary<string, AssetBundle>();
                    }
                    _download = new AssetBundleDownload(bundles, tmpCacheBundles);
                }
                return _download;
            }
        }
        /// <summary>
        /// Asset name to raw bytes; it stays null until the UI callback in InitABManifestData runs,
        /// so getLuaCode and getLuaCodeAndReleaseBytes need that to have happened first.
        /// </summary>
        Dictionary<string, byte[]> luacache;  //lua缓存

        public List<UGUIAtlas> lstAtlas = new List<UGUIAtlas>();
        private Dictionary<string, UGUIAtlas> dicUIAtlas = new Dictionary<string, UGUIAtlas>();


        //init
        public void InitABManifestData(Action callback)
        {
            bundleDownload.AddLoadAssetbundle("ab", delegate (object obj, string errormsg) {
                // On load failure only a warning is logged, and callback is never called.
                if (obj == null)
                {
                    Util.LogWarning("Load assetbundle error:  => " + errormsg);
                    return;
                }
                assetbundle = obj as AssetBundle;
                manifest = assetbundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                bundleDownload.SetManifest(manifest);
                // The lua bundles are read inside the UIUpdating show callback, so callback fires
                // only after that UI is shown and both bundles are cached.
                UIManager.Show<UIUpdating>(() => {
                    UIUpdating ui = UIManager.Get<UIUpdating>();
                    ui.SetMax(1, true, "로드 중...");
                    luacache = new Dictionary<string, byte[]>();
                    // Loads luadata and its dependencies, so loadCodeBundle then finds it already
                    // in bundles.
                    var codeAB = LoadAssetBundle("luadata");
                    loadCodeBundle("luadata");

                    var codeAB2 = LoadAssetBundle("luacode");
                    loadCodeBundle("luacode");

                    UnityEngine.Debug.LogError("load abundle over!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                    if (callback != null)
                    {
                        callback();
                    }
                });

            });
        }

        /// <summary>
        /// Copies the bytes of each asset into luacache under the name from GetAllAssetNames, then
        /// unloads the bundle with its assets and drops its key, so the bytes are the only copy
        /// kept. An asset name already in luacache makes Add throw.
        /// </summary>
        private void loadCodeBundle(string abname)
        {
            var ab = LoadAssetBundle(abname);
            TextAsset[] tt = ab.LoadAllAssets<TextAsset>();
            UnityEngine.Object[] objs = ab.LoadAllAssets();
            string[] assetNames = ab.GetAllAssetNames();
            foreach (var item in assetNames)
            {
                TextAsset tex = ab.LoadAsset<TextAsset>(item);
                luacache.Add(item, tex.bytes);
            }
            CleanAssetBundle(abname);
        }

        //获取lua的内存
        public byte[] getLuaCode(string key)
        {
            byte[] btarray = null;
            // Returns null for an unknown key without logging, unlike getLuaCodeAndReleaseBytes.
            if (luacache.ContainsKey(key))
            {
                btarray = luacache[key];
            }
            return btarray;
        }

        public byte[] getLuaCodeAndReleaseBytes(string key)
        {
            byte[] btarray = null;
            // Hands the bytes out once: the entry is removed, so a second call with the same key
            // logs and returns null.
            if (luacache.ContainsKey(key))
            {
                btarray = luacache[key];
                luacache.Remove(key);
            }
            else
            {
                Debug.LogError("no this memory :" + key);
            }
            return btarray;
        }


        //init
        public void InitABManifestWithoutLuaCode(Action callback)
        {
            // Calls callback at once when a manifest is already set. Otherwise it loads "ab" as
            // InitABManifestData does but skips the lua caches and the UI, and on failure it logs
            // without calling callback.
            if (manifest != null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }

            bundleDownload.AddLoadAssetbundle("ab", delegate (object obj, string errormsg) {
                if (obj == null)
                {
                    Util.LogWarning("Load assetbundle error:  => " + errormsg);
                    return;
                }
                assetbundle = obj as AssetBundle;
                manifest = assetbundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                bundleDownload.SetManifest(manifest);
                if (callback != null)
                {
                    callback();
                }
            });
        }

        //预加载GameObjcet
        public GameObject LoadPrefab(string abname, string assetname)
        {
            // Only looks in bundles already loaded and never loads one; a missing bundle gives a
            // warning and null. The name is lower-cased and given the extension before the lookup.
            abname = abname.ToLower();
            if (!abname.EndsWith(AppConst.ExtName))
            {
                abname += AppConst.ExtName;
            }
            if (bundles.ContainsKey(abname))
            {
                AssetBundle ab = bundles[abname];
                return ab.LoadAsset<GameObject>(assetname);
            }
            else
            {
                Util.LogWarning("loadPrefab error!!!, doesn't load bundle:" + abname);
            }
            return null;
        }
        //加载bundle资源进来
        public GameObject LoadAsset(string abname, string assetname)
        {
            abname = abname.ToLower();
            // Loads the bundle and its dependencies from disk on first use; a missing file throws
            // from File.ReadAllBytes, and nothing is cached.
            AssetBundle ab = LoadAssetBundle(abname);
            return ab.LoadAsset<GameObject>(assetname);
        }

        //获取AudioClip
        public AudioClip LoadAudioAsset(string abname, string assetname)
        {
            abname = abname.ToLower();
            AssetBundle ab = LoadAssetBundle(abname);
            return ab.LoadAsset<AudioClip>(assetname);
        }
        //获取AssetBundle
        public AssetBundle LoadBundleAsset(string abname)
        {
            abname = abname.ToLower();
            return LoadAssetBundle(abname);
        }

        // 异步加载一个prefab到lua函数中
        public void LoadAsset(string abname, string assetname, LuaFunction func)
        {
            abname = abname.ToLower();
            // On failure only a warning is logged and func is not called; when the bundle lacks
            // assetname, func still runs, with null.
            AsyncLoadAssetBundle(abname, delegate (object obj, string errormsg) {
                if (obj == null)
                {
                    Util.LogWarning(errormsg);
                    return;
                }
                AssetBundle ab = obj as AssetBundle;
                var go = ab.LoadAsset<GameObject>(assetname);
                if (func != null)
                {
                    func.Call(go);
                }
            });
        }

        IEnumerator OnLoadAsset(string abname, string assetName, LuaFunction func)
        {
            // Waiting for the end of the frame puts the synchronous load after the current frame
            // has rendered.
            yield return new WaitForEndOfFrame();
            GameObject go = LoadAsset(abname, assetName);
            if (func != null)
            {
                func.Call(go);
            }
        }
        //获取AudioClip
        public void AsyncLoadAudioAsset(string abname, string assetname, Action<object, string> callback)
        {
            abname = abname.ToLower();
            AsyncLoadAssetBundle(abname, delegate (object obj, string errormsg) {
                if (obj == null)
                {
                    Util.LogWarning(errormsg);
                    return;
                }
                AssetBundle ab = obj as AssetBundle;
                AudioClip clip = ab.LoadAsset<AudioClip>(assetname);
                if (callback != null)
                {
                    callback(clip, string.Empty);
                }
            });
        }
        //是否包含对应的AssetBundle
        public bool HasAssetBundle(string abname)
        {
            // Does not lower-case the name, unlike the loaders, so it matches their keys only when
            // given in lower case.
            if (!abname.EndsWith(AppConst.ExtName))
            {
                abname += AppConst.ExtName;
            }
            return bundles.ContainsKey(abname);
        }

        public string GetAbName(string abname)
        {
            if (!abname.EndsWith(AppConst.ExtName))
            {
                abname += AppConst.ExtName;
            }
            return abname;
        }

        //异步加载
        public void AsyncLoadAssetBundle(string abname, Action<object, string> callback)
        {
            // When the bundle and every dependency are in bundles, callback runs synchronously
            // before this returns; otherwise the request goes to the downloader with the same
            // callback.
            if (!abname.EndsWith(AppConst.ExtName))
            {
                abname += AppConst.ExtName;
            }
            AssetBundle assetbundle = null;
            if (bundles == null)
            {
                bundles = new Dictionary<string, AssetBundle>();
            }
            // A cached bundle with any dependency missing is sent to the downloader again rather
            // than returned.
            if (!bundles.ContainsKey(abname) || hasDependentNoLoad(abname))
            {
                bundleDownload.AddLoadAssetbundle(abname, callback);
            }
            else
            {
                bundles.TryGetValue(abname, out assetbundle);
                if (callback != null)
                {
                    callback(assetbundle, string.Empty);
                }
            }
        }

        /// <summary>
        /// Requires manifest to be set. Returns true at the first dependency name, as the manifest
        /// lists it, that is not a key in bundles; a bundle with no dependencies gives false.
        /// </summary>
        private bool hasDependentNoLoad(string abname)
        {
            bool noload = false;
            var dependents = manifest.GetAllDependencies(abname);
            if (dependents != null && dependents.Length > 0)
            {
                for (int i = 0; i < dependents.Length; i++)
                {
                    var deabname = dependents[i];
                    if (!bundles.ContainsKey(deabname))
                    {
                        noload = true;
                        break;
                    }
                }
            }
            return noload;
        }
        //清除指定bundle并且删除内存
        public void CleanAssetBundle(string abname)
        {
            // Unload(true) also destroys every asset already loaded from the bundle, and the atlas
            // entry under the same name is dropped too.
            if (!abname.EndsWith(AppConst.ExtName))
            {
                abname += AppConst.ExtName;
            }
            if (bundles.ContainsKey(abname))
            {
                AssetBundle tmp = bundles[abname];
                tmp.Unload(true);
                bundles.Remove(abname);
                RemoveAtlas(abname);
            }
        }


        //线程中同步加载
        public void ThreadSyncLoadAssetBundle(string abname, Action<object, string> callback)
        {
        }

        //同步加载
        public AssetBundle LoadAssetBundle(string abname)
        {
            // Does not lower-case; LoadAsset and the other wrappers do. Dependencies are loaded
            // before this bundle's own file is read, so they are in bundles before it is added.
            if (!abname.EndsWith(AppConst.ExtName))
            {
                abname += AppConst.ExtName;
            }
            AssetBundle assetbundle = null;
            if (bundles == null)
            {
                bundles = new Dictionary<string, AssetBundle>();
            }

            if (!bundles.ContainsKey(abname))
            {
                byte[] assetdata = null;

                string assetpath = AppConst.RESOURCES_DATA_BUNDLE_PATH + abname;
                // Without a manifest this only logs a warning, and the bundle loads without its
                // dependencies.
                LoadDependencies(abname);
                assetdata = File.ReadAllBytes(assetpath);

                assetbundle = AssetBundle.LoadFromMemory(assetdata);
                bundles.Add(abname, assetbundle);
            }
            else
            {
                bundles.TryGetValue(abname, out assetbundle);
            }
            return assetbundle;
        }
        void LoadDependencies(string name)
        {
            if (manifest == null)
            {
                Util.LogWarning("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
                return;
            }
            string[] dependencies = manifest.GetAllDependencies(name);
            if (dependencies.Length == 0) return;

            for (int i = 0; i < dependencies.Length; i++)
            {
                // Names are remapped in place before loading, so each dependency that has variants
                // is loaded under the chosen variant's name.
                dependencies[i] = RemapVariantName(dependencies[i]);
            }

            for (int i = 0; i < dependencies.Length; i++)
            {
                LoadAssetBundle(dependencies[i]);
            }
        }

        // Remaps the asset bundle name to the best variant that we have.
        // Example: "my_assetBundle.sd" >  "my_assetBundle.hd" if on an HD device where "hd" is preferred before "sd" in the variants array.
        string RemapVariantName(string assetBundleName)
        {
            // Among bundles sharing the base name, the variant with the lowest index in m_Variants
            // wins, and variants not in m_Variants are ignored. If none qualifies, the name comes
            // back unchanged, as it always does while m_Variants is empty.
            string[] bundlesWithVariant = manifest.GetAllAssetBundlesWithVariant();

            // Only bundles that have variants are remapped
            if (System.Array.IndexOf<string>(bundlesWithVariant, assetBundleName) < 0)
                return assetBundleName;

            // Get base bundle name
            string baseName = assetBundleName.Split('.')[0];

            int bestFit = int.MaxValue;
            int bestFitIndex = -1;
            // Loop all the assetBundles with variant to find the best fit variant assetBundle.
            for (int i = 0; i < bundlesWithVariant.Length; i++)
            {
                // Base and variant are the first and second dot-separated parts, so "a.b.c" has
                // base "a" and variant "b".
                string[] curSplit = bundlesWithVariant[i].Split('.');
                string curBaseName = curSplit[0];
                string curVariant = curSplit[1];

                if (curBaseName != baseName)
                    continue;

                int found = System.Array.IndexOf<string>(m_Variants, curVariant);

                if (found != -1 && found < bestFit)
                {
                    bestFit = found;
                    bestFitIndex = i;
                }
            }

            if (bestFitIndex != -1)
            {
                return bundlesWithVariant[bestFitIndex];
            }
            return assetBundleName;
        }

        void Update()
        {
            // No downloader exists until bundleDownload is first read, so until then this does
            // nothing.
            if (_download != null)
            {
                _download.updateDownloading();
            }
        }
        /// <summary>
        /// 根据开头名字清除bundle
        /// </summary>
        /// <param name="startname"></param>
        public void DestoryBundleByStartName(string startname)
        {
            // Keys are gathered first and removed afterwards, because removing from bundles while
            // enumerating its keys would throw. Each match is unloaded with its assets, and its
            // atlas entry is dropped.
            List<string> data = new List<string>();
            foreach (var iter in bundles.Keys)
            {
                if (iter.StartsWith(startname))
                {
                    data.Add(iter);
                }
            }
            if (data.Count > 0)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    UnloadAB(data[i]);
                    RemoveAtlas(data[i]);
                }
                data.Clear();
            }
        }

        /// <summary>
        /// 卸载AB, 根据key删除
        /// </summary>
        /// <param name="key"></param>
        public void UnloadAB(string key)
        {
            // Takes the key exactly as stored, with its extension; nothing is appended or
            // lower-cased here.
            if (bundles.ContainsKey(key))
            {
                bundles[key].Unload(true);
                bundles[key] = null;
                bundles.Remove(key);
            }
        }

        void OnDestroy()
        {
            // Bundles still held in bundles or tmpCacheBundles are not unloaded here; only
            // references and the lua and atlas caches are cleared.
            if (shared != null) shared.Unload(true);
            if (manifest != null) manifest = null;
            if (_download != null) _download = null;
            if (luacache != null) luacache.Clear();
            if (dicUIAtlas != null) dicUIAtlas.Clear();
            Util.Log("~ResourceManager was destroy!");
        }


        /// <summary>
        /// 清除缓存数据
        /// </summary>
        [NoToLua]
        public void CleanCacheData()
        {
            // With manifest cleared, an Init method must run again before hasDependentNoLoad or
            // LoadDependencies can resolve dependencies.
            manifest = null;
            shared = null;
            if (assetbundle != null)
            {
                assetbundle.Unload(true);
                assetbundle = null;
                if (bundles.ContainsKey("ab"))
                {
                    bundles.Remove("ab");
                }
            }
            if (bundles != null)
            {
                List<string> data = new List<string>();
                // Moves each non-null bundle into tmpCacheBundles, except "ui/font.ab" and any
                // already cached, and unloads it with false, which frees the bundle but keeps the
                // assets loaded from it. Removal from bundles waits until enumeration ends;
                // "ui/font.ab" stays loaded and in bundles.
                foreach (var iter in bundles.Keys)
                {
                    if (!tmpCacheBundles.ContainsKey(iter)
                        && bundles[iter] != null
                        && iter != "ui/font.ab"
                        )
                    {
                        tmpCacheBundles.Add(iter, bundles[iter]);
                        RemoveAtlas(iter);
                        data.Add(iter);
                        bundles[iter].Unload(false);
                    }
                }
                if (data.Count > 0)
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        bundles.Remove(data[i]);
                    }
                }
            }
        }

        /// <summary>
        /// 服务器回复后需要调用这个函数释放内存
        /// </summary>
        public void CleanTmpCacheData()
        {
            if (tmpCacheBundles != null)
            {
                // Non-null bundles are gathered during the key loop and unloaded with true after
                // it. Atlas entries for every key, null or not, are dropped, and the cache is
                // emptied.
                var values = new List<AssetBundle>();
                foreach (var iter in tmpCacheBundles.Keys)
                {
                    var value = tmpCacheBundles[iter];
                    if (value != null)
                    {
                        values.Add(value);
                    }
                    RemoveAtlas(iter);
                }
                //卸载缓存对象
                for (int i = 0; i < values.Count; i++)
                {
                    values[i].Unload(true);
                }
                values.Clear();
                tmpCacheBundles.Clear();
            }
        }


        public UGUIAtlas AddUIAtlas(string abpath, AssetBundle bundle)
        {
            // Builds the prefab name from the path's last segment without its extension:
            // "ui/atlas/common.ab" gives "common" and then "common_atlas". The first call for a
            // path loads that prefab, initializes its UGUIAtlas and caches it; later calls return
            // the cached atlas and ignore bundle.
            if (!dicUIAtlas.ContainsKey(abpath))
            {
                string abName = abpath.Substring(abpath.LastIndexOf("/") + 1);
                int index = abName.LastIndexOf(".");
                if (index != -1)
                {
                    abName = abName.Substring(0, index);
                }
                string newName = string.Format("{0}_atlas", abName);
                var prefab = bundle.LoadAsset<GameObject>(newName);
                UGUIAtlas atlas = prefab.GetComponent<UGUIAtlas>();
                atlas.Init();
                dicUIAtlas.Add(abpath, atlas);
                return atlas;
            }
            return dicUIAtlas[abpath];
        }


        public UGUIAtlas GetAtlas(string abpath)
        {
            // Null when AddUIAtlas has not run for this path, or when RemoveAtlas has dropped it
            // since.
            if (dicUIAtlas.ContainsKey(abpath))
            {
                return dicUIAtlas[abpath];
            }
            return null;
        }

        public void RemoveAtlas(string abpath)
        {
            if (dicUIAtlas.ContainsKey(abpath))
            {
                dicUIAtlas.Remove(abpath);
            }
        }
    }
}
