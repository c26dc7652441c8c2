/*
 * Keeps inactive GameObjects as children of the pool's own object, lends them out through Get and
 * takes them back through Back. Create builds a host object that survives scene loads, adds the
 * component and calls Init, which prefills the cache through the supplied factory. On a cache
 * miss, Get hands its callback straight to the factory. While children exceed maxCacheCount,
 * Update destroys the first child, at most one per timeIntervalToDelete seconds of real time.
 */
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
	private void Start()
	{
		lastCheckTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		if (transform.childCount > maxCacheCount)
		{
			curTime = Time.realtimeSinceStartup;
			// With interval 1, maxCacheCount 10 and 15 cached, it takes about five seconds to trim
			// down to 10.
			if (curTime - lastCheckTime > timeIntervalToDelete)
			{
				lastCheckTime = curTime;
				
				Transform child = transform.GetChild(0);
				if (child)
				{
					// Unparenting first lowers childCount at once, because Destroy only takes
					// effect at the end of the frame.
					child.parent = null;
					child.gameObject.SetActive(false);
					Destroy(child.gameObject);
				}
			}
		}
	}

	public static GameObjectPool Create(string poolName, CreateNewFunc createNewFunc, int initialCount, int maxCacheCount, float timeIntervalToDelete, bool keepGoTransParent)
	{
		GameObject go = new GameObject();
		if (go != null)
		{
			DontDestroyOnLoad(go);
			
			GameObjectPool goPool = go.AddComponent<GameObjectPool>();
			if (goPool != null)
			{
				goPool.Init(poolName, createNewFunc, initialCount, maxCacheCount, timeIntervalToDelete, keepGoTransParent);
				return goPool;
			}
			else
			{
				Destroy(go);
			}
		}
		
		return null;
	}

	public void Init(string poolName, CreateNewFunc createNewFunc, int initialCount, int maxCacheCount, float timeIntervalToDelete, bool keepGoTransParent)
	{
		gameObject.name = poolName;
		this.createNewFunc = createNewFunc;
		this.keepGoTransParent = keepGoTransParent;
		this.timeIntervalToDelete = timeIntervalToDelete;
		this.maxCacheCount = maxCacheCount;
		
		if (initialCount > 0)
		{
			for (int i = 0; i < initialCount; ++i)
			{
				createNewFunc.Invoke(delegate(GameObject go, string errorMsg)
				                     {
					// If the pool was destroyed before the factory answered, Unity's overloaded
					// null check is true, so the object is destroyed rather than cached.
					if (this == null)
					{
						Destroy(go);
						return;
					}
					
					Back(go);
				});
			}
		}
	}

	public void Get(CreateCallback createCallback)
	{
		if (transform.childCount > 0)
		{
			Transform child = transform.GetChild(0);
			if (child != null)
			{
				// goTransParent stays null unless keepGoTransParent is set, and then the object
				// goes to the scene root.
				child.SetParent(goTransParent, true);
				child.gameObject.SetActive(true);
				
				createCallback(child.gameObject, string.Empty);
			}
		}
		else if (createNewFunc != null)
		{
			createNewFunc(createCallback);
		}
	}

	public void Back(GameObject go)
	{
		if (go != null)
		{
			go.SetActive(false);
			if (keepGoTransParent)
			{
				// This is one shared field, so the parent of the most recently returned object is
				// used for every later Get.
				goTransParent = go.transform.parent;
			}
			go.transform.SetParent(transform, true);
		}
	}

	public delegate void CreateCallback(GameObject go, string errorMsg);

	public delegate void CreateNewFunc(CreateCallback createCallback);

	private CreateNewFunc createNewFunc;
	private float timeIntervalToDelete = 1;
	private int maxCacheCount = 10;
	private bool keepGoTransParent;
	private Transform goTransParent;

	private float lastCheckTime;
	private float curTime;
}
