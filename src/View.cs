using UnityEngine;
using RalraTo;

/// <summary>
/// Base of the components that take messages and reach the Lua manager.
/// </summary>
public class View : MonoBehaviour
{
    private LuaManager m_LuaMgr;

    protected LuaManager LuaManager
    {
        get
        {
            if (m_LuaMgr == null)
            {
                m_LuaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
            }
            return m_LuaMgr;
        }
        set
        {
            m_LuaMgr = value;
        }
    }

    public virtual void OnMessage(Message message)
    {
    }
}
