/*
 * Pools GameObjects by name. Each goPool keeps a template plus a stack of spare instances under
 * its own holder beneath the AssetPool root, and it copies the template when the stack is empty.
 * AssetPool is a lazily created singleton mapping names to pools: InitPool registers a template or
 * an extra spare, while Spawn and Despawn route by the object's name. OnUpdate, which a caller
 * must invoke, completes delayed despawns and removes pools left idle for 40 seconds. A second
 * dictionary caches single hidden objects by key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RalraTo
{
    public class goPool
    {
        /// <summary>
        /// Holder created per pool under the shared root; the template and all spares are its
        /// children, so destroying the holder destroys them.
        /// </summary>
        Transform poolRoot;

        Stack<GameObject> objectStack;

        GameObject originGameObejct;

        string poolName;

        /// <summary>
        /// Real time since startup of the last spawn, despawn or successful CanSpawn check, read by
        /// AssetPool.OnUpdate to find idle pools.
        /// </summary>
        public float lastUseTime;

        bool removeWhenOverTime;

        int maxNum;

        string relateABPath = string.Empty;

        /// <summary>
        /// When true, objects are deactivated on entering the pool and activated on leaving it;
        /// when false, their active state is left unchanged.
        /// </summary>
        bool hideTemplate = true;

        /// <summary>
        /// The template is moved under the holder and, if hideTemplate is set, deactivated; it is
        /// only ever copied, never pushed onto the stack or handed out.
        /// </summary>
        public goPool(string key,Transform root,GameObject firstGameObject,bool hideTemplate = true)
        {
            poolRoot = new GameObject().transform;
            poolRoot.name = key;
            poolRoot.SetParent(root);
            objectStack = new Stack<GameObject>();
            poolName = key;
            originGameObejct = firstGameObject;
            this.hideTemplate = hideTemplate;
            if (hideTemplate)
            {
                firstGameObject.SetActive(false);
            }
            firstGameObject.transform.SetParent(poolRoot);

            ResetUseTime();
        }

        public string RelateABPath
        {
            get
            {
                return relateABPath;
            }
            set
            {
                relateABPath = value;
            }
        }

        public GameObject Spawn()
        { 
            ResetUseTime();
            if (Num > 0)
            {
                GameObject spawnObj = objectStack.Pop();
                // Unparenting moves the instance out of the holder, so destroying the pool later
                // does not destroy objects in use.
                spawnObj.transform.SetParent(null);
                if (hideTemplate)
                {
                    spawnObj.SetActive(true);
                }
                return spawnObj;
            }
            else if (originGameObejct)
            {
                GameObject spawnObj = GameObject.Instantiate(originGameObejct);
                // Copies are renamed to the pool name, which drops Unity's (Clone) suffix, so
                // AssetPool.Despawn, which looks pools up by object name, returns them here.
                spawnObj.name = poolName;
                CountManager.Instance.InitBundleMark(spawnObj, string.Empty);
                if (hideTemplate)
                {
                    spawnObj.SetActive(true);
                }
                return spawnObj;
            }
            else
            {
                Util.LogError("spawn error : no this spawn origin game object :" + poolName);
                return null;
            }
        }

        /// <summary>
        /// Stores a returned object, or destroys it when a positive maxNum has already been
        /// reached; a maxNum of 0 means no limit.
        /// </summary>
        public void AddGameObjectToPool(GameObject go)
        {
            if (maxNum > 0 && objectStack.Count >= maxNum)
            {
                GameObject.Destroy(go);
                return;
            }
            objectStack.Push(go);
            if (hideTemplate)
            {
                go.SetActive(false);
            }
            go.transform.SetParent(poolRoot);
            ResetUseTime();
        }

        public bool RemoveWhenOverTime
        {
            set
            {
                removeWhenOverTime = value;
            }
            get
            {
                return removeWhenOverTime;
            }
        }

        public int Num
        {
            get
            {
                return objectStack.Count;
            }
        }

        public int MaxNum
        {
            get
            {
                return maxNum;
            }
            // Shrinking the limit pops and destroys the excess, for example 8 pooled with a new
            // limit of 5 destroys 3; a limit of 0 or less (none) keeps them all. Spawn also resets
            // the use time.
            set
            {
                maxNum = value;
                int num = Num;
                for (int i = num; maxNum > 0 && i > maxNum; i--)
                {
                    GameObject go = Spawn();
                    if (go)
                    {
                        GameObject.Destroy(go);
                    }
                }
            }
        }

        public void Despawn(GameObject go)
        {
            AddGameObjectToPool(go);
        }

        /// <summary>
        /// Destroys the holder together with the template and every spare; spawned instances are
        /// outside the holder and survive.
        /// </summary>
        public void OnRemove()
        {
            GameObject.Destroy(poolRoot.gameObject);
        }

        public bool HasOriginObject()
        {
            if (originGameObejct)
            {
                return true;
            }
            return false;
        }

        public void ResetUseTime()
        {
            lastUseTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// A pending delayed despawn with its due time as an absolute count of real seconds since
    /// startup.
    /// </summary>
    class DespawningObject
    {
        public float Despantime;
        public GameObject Obj;

        public DespawningObject(GameObject despawnObj, float time)
        {
            // Converts the relative delay into an absolute time, for example a 2-second delay
            // requested at 100 s is due at 102 s.
            Despantime = time + Time.realtimeSinceStartup;
            Obj = despawnObj;
        }
    }

    public class AssetPool
    {
        static AssetPool instance;
        public static AssetPool Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AssetPool();
                    instance.init();
                }
                return instance;
            }
        }

        Dictionary<string, RalraTo.goPool> assetPools = new Dictionary<string, goPool>();

        /// <summary>
        /// Separate cache of single objects by key, filled by SetGameObject and queried by Contain;
        /// it is unrelated to the pools.
        /// </summary>
        Dictionary<string, GameObject> gameobjectPool = new Dictionary<string, GameObject>();

        List<DespawningObject> lstDespawns;
        List<DespawningObject> lstDeleteDespawns;

        GameObject goAssetRoot;

        RalraTo.Manager.ResourceManager resMgr;

        /// <summary>
        /// Seconds a pool flagged RemoveWhenOverTime may stay unused before OnUpdate removes it.
        /// </summary>
        float needReleasePoolTime = 40f;

        List<string> bundleNameList = new List<string>();

        public AssetPool()
        {
        }

        void init()
        {
            goAssetRoot = new GameObject();
            goAssetRoot.name = "AssetPool";

            lstDespawns = new List<DespawningObject>();
            lstDeleteDespawns = new List<DespawningObject>();
            resMgr = AppFacade.Instance.GetManager<RalraTo.Manager.ResourceManager>(ManagerName.Resource);
            // The root survives scene loads, so pools and cached objects persist until they are
            // removed.
            Object.DontDestroyOnLoad(goAssetRoot);
        }

        /// <summary>
        /// AssetPool has no Unity callbacks, so delayed despawns and idle-pool cleanup run only
        /// when a caller invokes this. The work happens only on every 30th frame, so at 60 fps a
        /// delayed despawn can land up to half a second late.
        /// </summary>
        public void OnUpdate()
        {
            if (Time.frameCount % 30 == 0)
            {
                for (int i = 0; i < lstDespawns.Count; i++)
                {
                    if (lstDespawns[i].Despantime < Time.realtimeSinceStartup)
                    {
                        if (lstDespawns[i].Obj)
                        {
                            // Routes through Despawn by name, so an object whose pool no longer
                            // exists is destroyed instead.
                            Despawn(lstDespawns[i].Obj);
                            lstDeleteDespawns.Add(lstDespawns[i]);
                        }
                        else
                        {
                            // Unity reports destroyed objects as false, for example after a scene
                            // load; the stale entry is simply dropped.
                            Debug.Log("这个地方应该是GAMEOBJECT被异常流程删了，例如场景加载？ info :tmw ~");
                            lstDeleteDespawns.Add(lstDespawns[i]);
                        }
                    }
                }
                if (lstDeleteDespawns.Count > 0)
                {
                    for (int i = 0; i < lstDeleteDespawns.Count; i++)
                    {
                        lstDespawns.Remove(lstDeleteDespawns[i]);
                    }
                }
                lstDeleteDespawns.Clear();

                //检测资源池是否需要去清理
                float now = Time.realtimeSinceStartup;

                var enumerator = assetPools.GetEnumerator();
                List<string> removePools = new List<string>();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Value.RemoveWhenOverTime && now - enumerator.Current.Value.lastUseTime >= needReleasePoolTime)
                    {
                        removePools.Add(enumerator.Current.Key);
                    }
                }

                // Keys are collected first because removing from the dictionary while enumerating
                // it would throw.
                foreach (var item in removePools)
                {

                    removePool(item);
                }
            }

        }

        void addPool(string key, GameObject go, bool hideTemplate = true)
        {
            goPool newPool = new goPool(key, goAssetRoot.transform, go, hideTemplate);
            assetPools.Add(key, newPool);
        }

        void removePool(string key)
        {
            if (assetPools.ContainsKey(key))
            {
                assetPools[key].OnRemove();
                assetPools.Remove(key);
            }
        }

        public bool HasPool(string poolName)
        {
            return assetPools.ContainsKey(poolName);
        }

        /// <summary>
        /// True only when a spare is stored and the template still exists, and then it refreshes
        /// the pool's use time; an empty pool returns false even though Spawn could still
        /// instantiate.
        /// </summary>
        public bool CanSpawn(string poolName)
        {
            if (assetPools.ContainsKey(poolName) && assetPools[poolName].Num > 0 && assetPools[poolName].HasOriginObject())
            {
                assetPools[poolName].ResetUseTime();
                return true;
            }
            else
            {
                return false;
            }
        }

        public void SetRelativeAB(string poolName, string abPath)
        {
            if (assetPools.ContainsKey(poolName))
            {
                assetPools[poolName].RelateABPath = abPath;
            }
        }

        /// <summary>
        /// The first object with a given name becomes that pool's template, and later objects with
        /// the same name join the pool as spares. The pool is then filled by spawning and
        /// immediately despawning. The loop's inclusive bound spawns initialCount - Num + 1 times,
        /// so an empty pool with initialCount 3 and no limit ends with 4 spares. With maxCount 3,
        /// the fourth is destroyed on despawn, and with the defaults one spare is made.
        /// </summary>
        public void InitPool(GameObject go, int initialCount = 0, int maxCount = 0,bool hideTemplate = true, bool removeWhenOverTime = true)
        {
            if (false == HasPool(go.name))
            {
                addPool(go.name, go, hideTemplate);
            }
            else
            {
                assetPools[go.name].AddGameObjectToPool(go);
            }
            if (assetPools[go.name] != null)
            {
                assetPools[go.name].RemoveWhenOverTime = removeWhenOverTime;
                // initialCount is capped by a positive maxCount; the default maxCount of 0 sets
                // no limit.
                if (maxCount > 0 && initialCount > maxCount)
                {
                    initialCount = maxCount;
                }
                assetPools[go.name].MaxNum = maxCount;
                int num = assetPools[go.name].Num;
                List<GameObject> allDespawnObject = new List<GameObject>();
                for (int i = num; i <= initialCount; i++)
                {
                    GameObject go1 = assetPools[go.name].Spawn();
                    allDespawnObject.Add(go1);
                }
                for (int i = 0; i < allDespawnObject.Count; i++)
                {
                    GameObject go1 = allDespawnObject[i];
                    if (go1 != null)
                    {
                        assetPools[go.name].Despawn(go1);
                    }
                }
                allDespawnObject.Clear();
            }
        }

        public GameObject Spawn(string key)
        {
            if (assetPools.ContainsKey(key))
            {
                return assetPools[key].Spawn();
            }
            else
            {
                Util.LogError("no this pool :" + key + "  info tmw !");
                return null;
            }
        }

        /// <summary>
        /// Objects are matched to pools by their current name, so a renamed object is destroyed
        /// with a warning instead of being pooled.
        /// </summary>
        public void Despawn(GameObject go)
        {
            if (HasPool(go.name))
            {
                assetPools[go.name].Despawn(go);
            }
            else
            {
                Util.LogWarning("no this pool :" + go.name + "  info tmw !");
                GameObject.Destroy(go);
            }
        }

        //time为延时多久
        public void DelayDespawn(GameObject go, float time)
        {
            DespawningObject delayDespawn = new DespawningObject(go, time);
            lstDespawns.Add(delayDespawn);
        }

        public bool Contain(string key)
        {
            return gameobjectPool.ContainsKey(key);
        }

        public void CacheGameObjectFromAB(string bundlePath, string name)
        {
        }

        /// <summary>
        /// Stores newGo hidden under the asset root the first time a key is used; for a repeated
        /// key it logs and leaves newGo untouched.
        /// </summary>
        public void SetGameObject(string key, GameObject newGo)
        {
            if (false == gameobjectPool.ContainsKey(key))
            {
                newGo.SetActive(false);
                newGo.transform.SetParent(goAssetRoot.transform);
                gameobjectPool.Add(key, newGo);
            }
            else
            {
                Util.Log("AssetPool Already Contain Key:" + key);
            }
        }

        public void ReleaseAssets()
        {
        }

        void GetAsset(string key)
        {
        }
    }
}
