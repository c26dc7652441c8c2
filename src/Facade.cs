using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of AppFacade: each manager is a component on one shared GameObject, kept by the name
/// it was added under.
/// </summary>
public class Facade
{
    private GameObject m_GameManager;
    private Dictionary<string, object> m_Managers = new Dictionary<string, object>();

    protected Facade()
    {
        InitFramework();
    }

    protected virtual void InitFramework()
    {
    }

    private GameObject AppGameManager
    {
        get
        {
            if (m_GameManager == null)
            {
                m_GameManager = new GameObject("GameManager");
                Object.DontDestroyOnLoad(m_GameManager);
            }
            return m_GameManager;
        }
    }

    /// <summary>
    /// Adds the manager once; a second call with the same name returns the first one.
    /// </summary>
    public T AddManager<T>(string typeName) where T : Component
    {
        object result;
        if (m_Managers.TryGetValue(typeName, out result))
        {
            return (T)result;
        }
        T c = AppGameManager.AddComponent<T>();
        m_Managers.Add(typeName, c);
        return c;
    }

    public T GetManager<T>(string typeName) where T : class
    {
        object manager;
        if (!m_Managers.TryGetValue(typeName, out manager))
        {
            return default(T);
        }
        return manager as T;
    }
}
