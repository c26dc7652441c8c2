/*
 * Keeps a reference count per key and unloads that key's bundle through ResourceManager.UnloadAB
 * after the count falls to zero. RemoveOne queues a key with a timestamp when its count reaches
 * zero, and AddOne cancels that pending entry. Unloading happens only when ClearRemovingAsset is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;
using RalraTo;

public class CountManager
{
    private static CountManager instance;

    private Dictionary<string, int> assetCounts = new Dictionary<string, int>();


    private const float NO_REF_RELEASE_TIME = 0f;//0s

    private Dictionary<string, float> removingDict = new Dictionary<string, float>();

    public CountManager()
    {
    }

    public static CountManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CountManager();
            }
            return instance;
        }
    }

    public void AddOne(string key)
    {
        if (key != string.Empty)
        {
            if (assetCounts.ContainsKey(key))
            {
                assetCounts[key]++;
            }
            else
            {
                assetCounts.Add(key, 1);
            }

            if (removingDict.ContainsKey(key))
            {
                removingDict.Remove(key);
            }
        }
    }

    public void RemoveOne(string key)
    {
        if (key != string.Empty)
        {
            if (assetCounts.ContainsKey(key))
            {
                assetCounts[key]--;
                // Only the step from 1 to 0 queues the key, stamped with the current Time.time.
                if (assetCounts[key] == 0)
                {
                    removingDict.Add(key, Time.time);
                }
            }
            else
            {
                Debug.LogError("No thie key :" + key);

            }
        }
    }

    /// <summary>
    /// Ensures the object carries a BundleMark, adding one only if it is missing, and then
    /// initialises it with abPath, which defaults to empty.
    /// </summary>
    public void InitBundleMark(GameObject go, string abPath = "")
    {

        bool isMarked = go.GetComponent<BundleMark>() != null;

        if(false == isMarked)
        {
            go.AddComponent<BundleMark>();
        }
        BundleMark bm = go.GetComponent<BundleMark>();
        bm.Init(abPath);
    }

    public void ClearRemovingAsset()
    {
        if (removingDict.Count > 0)
        {
            // Keys are copied first because entries are removed during the loop, which a live
            // Dictionary enumeration would not allow.
            List<string> keys = new List<string>(removingDict.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                
                // Stamps are a past or current Time.time, so every queued key is due on the next
                // call.
                if (removingDict[ keys[i] ] <= Time.time)
                {
                    removingDict.Remove(keys[i]);
                    assetCounts.Remove(keys[i]);
                    RalraTo.Manager.ResourceManager mgr = AppFacade.Instance.GetManager<RalraTo.Manager.ResourceManager>(ManagerName.Resource);
                    mgr.UnloadAB(keys[i]);
                }
            }
            keys.Clear();
        }
    }

    public Dictionary<string,int> GetCurInfo()
    {
        // Returns the live dictionary rather than a copy, so callers see later changes.
        return assetCounts;
    }
}
