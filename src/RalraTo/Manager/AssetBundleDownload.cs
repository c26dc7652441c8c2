/*
 * Loads asset bundles asynchronously from disk, holding each one back until the dependencies the
 * manifest lists for it are registered. AddLoadAssetbundle queues a request and at once starts any
 * dependency that is neither registered nor already queued. updateDownloading is then polled: it
 * starts requests whose dependencies are ready and finishes those that loaded or failed. Finishing
 * a request moves its bundle into the shared bundles dictionary, drops any entry with the same
 * name from tmpCache, and fires the request's callbacks. Both dictionaries come from the caller
 * and are changed in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// Tracks one bundle request: its dependency names, the callbacks waiting on it, the loaded
    /// bundle, and the in-flight and failure flags that updateDownloading polls.
    /// </summary>
    public class AssetBundleDownloadInfo
    {
        /// <summary>
        /// Callbacks receive the bundle and an empty string on success, or null and "error" on
        /// failure.
        /// </summary>
        public event Action<object, string> m_event;
        public string m_bundlename;
        public string[] dependencies;
        public AssetBundle Bundle;
        public bool IsDownloading;
        public bool BLoadError;

        public AssetBundleDownloadInfo(string _bundlename, string[] _dependencies, Action<object, string> _callback)
        {
            m_bundlename = _bundlename;
            this.dependencies = _dependencies;
            if (null != _callback)
            {
                m_event += _callback;
            }
        }

        /// <summary>
        /// On success the bundle replaces any tmpCache entry, is registered (an existing
        /// registration under the same name is kept), and the callbacks fire. Returns false when no
        /// bundle was loaded.
        /// </summary>
        public bool onDone(AssetBundleDownload download)
        {
            if (Bundle != null)
            {
                download.removeCacheBundle(this.m_bundlename);
                download.addAssetBundle(this.m_bundlename, this.Bundle);
                if (m_event != null)
                {
                    m_event(Bundle, string.Empty);
                }
            }
            else
            {
                Util.LogWarning("load bundle:" + m_bundlename + " error, => ");
                if (m_event != null)
                {
                    m_event(null, "error");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Prefers a copy under the resource data path and falls back to the streaming-assets path
        /// when no such file exists.
        /// </summary>
        public void StartLoad()
        {
            string m_LoadPath = string.Empty;
            string savePath = AppConst.RESOURCES_DATA_BUNDLE_PATH + m_bundlename;
            if (File.Exists(savePath))
            {
                if (Application.platform == RuntimePlatform.WindowsPlayer ||
                    Application.platform == RuntimePlatform.WindowsEditor)
                {
                    savePath = savePath.Replace("/", "\\");
                }
                m_LoadPath = savePath;
            }
            else
            {
                m_LoadPath = AppConst.STREAMING_LOADFROMfILE_PATH + m_bundlename;
            }
            // The coroutine runs on ResourceManager because this class is not a MonoBehaviour and
            // cannot start coroutines itself.
            ResourceManager resourceManager = AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource);
            resourceManager.StartCoroutine(LoadAssetbundle(m_LoadPath));
            // Set so that updateDownloading does not start a second load while this one is
            // pending.
            IsDownloading = true;
        }

        private IEnumerator LoadAssetbundle(string loadurl)
        {
            AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(loadurl);
            yield return bundleLoadRequest;
            Bundle = bundleLoadRequest.assetBundle;
            if (Bundle == null)
            {
                Debug.LogError("AssetBundle.LoadFromFile Error:" + loadurl + "  暂时先报错，等新引导进来再看看到底是什么问题。by xz");
                // Marks the failure so that the next updateDownloading pass finishes the request
                // with an error instead of leaving it queued.
                BLoadError = true;
                yield break;
            }
        }

        public void onDestory()
        {
            m_event = null;
        }
    }

    public class AssetBundleDownload
    {
        private object m_objLock;
        private UnityEngine.AssetBundleManifest manifest = null;
        private Dictionary<string, AssetBundleDownloadInfo> m_Downloading;
        private Dictionary<string, AssetBundle> bundles;
        private Dictionary<string, AssetBundle> tmpCache;
        /// <summary>
        /// Keeps references to the caller's dictionaries, so registrations and cache removals made
        /// here are visible to the caller.
        /// </summary>
        public AssetBundleDownload(Dictionary<string, AssetBundle> _bundles, Dictionary<string, AssetBundle> _tmpCache)
        {
            m_Downloading = new Dictionary<string, AssetBundleDownloadInfo>();
            bundles = _bundles;
            tmpCache = _tmpCache;
            m_objLock = new object();
        }

        /// <summary>
        /// Without a manifest, requests get no dependencies and start on the next updateDownloading
        /// pass.
        /// </summary>
        public void SetManifest(AssetBundleManifest _manifest)
        {
            manifest = _manifest;
        }

        public void removeCacheBundle(string key)
        {
            if (tmpCache.Count == 0)
            {
                return;
            }
            if (tmpCache.ContainsKey(key))
            {
                // Unity's object test is false for a destroyed bundle, so Unload is called only on
                // a live one. The key is removed either way.
                if (tmpCache[key])
                {
                    // Unload(true) also destroys assets already loaded from the cached bundle.
                    tmpCache[key].Unload(true);
                }
                tmpCache.Remove(key);
            }
        }

        public void addAssetBundle(string key, AssetBundle bundle)
        {
            // The first registration wins; a later bundle under the same key is not stored.
            if (!bundles.ContainsKey(key))
            {
                bundles.Add(key, bundle);
            }
        }

        /// <summary>
        /// A dependency counts as ready only once it is registered in bundles; merely being in
        /// flight is not enough. One neither registered nor in flight failed to load, so the
        /// dependent is flagged BLoadError and finishes with the error.
        /// </summary>
        public bool CanLoad(AssetBundleDownloadInfo info)
        {
            if (info.dependencies == null || info.dependencies.Length == 0)
            {
                return true;
            }
            for (int i = 0; i < info.dependencies.Length; i++)
            {
                string bundlename = info.dependencies[i];
                AssetBundle assetbundle;
                bundles.TryGetValue(bundlename, out assetbundle);
                // Example: dependency B fails, so its request is finished and removed. On the next
                // pass B is neither here nor in m_Downloading, so dependent A is flagged, and it
                // is completed on the pass after that.
                if (assetbundle == null)
                {
                    if (!m_Downloading.ContainsKey(bundlename))
                    {
                        info.BLoadError = true;
                    }
                    return false;
                }
            }
            return true;
        }

        public void AddLoadAssetbundle(string _bundlename, Action<object, string> callback)
        {
            // A repeated request for a name still in flight only adds its callback, so every
            // caller is notified by the single load.
            if (m_Downloading.ContainsKey(_bundlename))
            {
                if (callback != null)
                {
                    m_Downloading[_bundlename].m_event += callback;
                }
            }
            else
            {
                AssetBundleDownloadInfo info = null;
                string[] m_Dependencies = null;
                if (manifest != null)
                {
                    // GetAllDependencies returns the full transitive list, so nested dependencies
                    // are started here directly rather than through requests of their own.
                    m_Dependencies = manifest.GetAllDependencies(_bundlename);
                    if (m_Dependencies != null && m_Dependencies.Length > 0)
                    {
                        for (int i = 0; i < m_Dependencies.Length; i++)
                        {
                            if (!bundles.ContainsKey(m_Dependencies[i]) && !m_Downloading.ContainsKey(m_Dependencies[i]))
                            {
                                info = new AssetBundleDownloadInfo(m_Dependencies[i], null, null);
                                m_Downloading.Add(m_Dependencies[i], info);
                                // Dependency requests carry no dependencies or callback and start
                                // at once. The requested bundle itself waits for
                                // updateDownloading.
                                info.StartLoad();
                            }
                        }
                    }
                }
                info = new AssetBundleDownloadInfo(_bundlename, m_Dependencies, callback);
                m_Downloading.Add(_bundlename, info);
            }
        }

        public void updateDownloading()
        {
            if (m_Downloading == null || m_Downloading.Count == 0)
            {
                return;
            }
            // Finished keys are collected first because removing from m_Downloading inside the
            // foreach would invalidate the enumerator.
            List<string> downloadComplete = new List<string>();
            foreach (AssetBundleDownloadInfo info in this.m_Downloading.Values)
            {
                if (null == info.Bundle)
                {
                    if (info.BLoadError)
                    {
                        downloadComplete.Add(info.m_bundlename);
                    }
                    else
                    {
                        if (CanLoad(info) && !info.IsDownloading)
                        {
                            info.StartLoad();
                        }
                    }
                }
                else
                {
                    //下载成功移除ab
                    downloadComplete.Add(info.m_bundlename);
                }
            }
            if (downloadComplete.Count > 0)
            {
                for (int i = 0; i < downloadComplete.Count; i++)
                {
                    string key = downloadComplete[i];

                    AssetBundleDownloadInfo info = this.m_Downloading[key];
                    this.m_Downloading.Remove(key);
                    // Because the key is removed before onDone, a callback that requests the same
                    // name again creates a fresh request rather than joining this finished one.
                    info.onDone(this);
                    // Clearing the event releases the callbacks once they have run.
                    info.onDestory();
                }
            }
        }
    }
}
