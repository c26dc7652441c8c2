/*
 * Gives Lua static access to C# types and managers; each getter asks AppFacade for the component
 * added under its ManagerName key and returns null when none was added.
 */
using System;
using LuaInterface;
using RalraTo.Manager;

namespace RalraTo
{
    /// <summary>
    /// Lua's way to the managers and to C# types.
    /// </summary>
    public static class LuaHelper
    {
        /// <summary>
        /// The type by its full name, from any loaded assembly; null when none has it.
        /// </summary>
        public static Type GetType(string classname)
        {
            // Without an assembly-qualified name, Type.GetType searches only the calling assembly
            // and the core library, so other types fall to the loop below.
            Type t = Type.GetType(classname);
            if (t != null)
            {
                return t;
            }
            // When several assemblies hold the full name, the first one listed wins.
            foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(classname);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        public static ResourceManager GetResManager()
        {
            // GetManager casts with as, so a manager added under this key as another type also
            // yields null.
            return AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource);
        }

        public static NetworkManager GetNetManager()
        {
            return AppFacade.Instance.GetManager<NetworkManager>(ManagerName.Network);
        }

        public static MusicManager GetMusicManager()
        {
            return AppFacade.Instance.GetManager<MusicManager>(ManagerName.Music);
        }

        public static HttpManager GetHttpManager()
        {
            return AppFacade.Instance.GetManager<HttpManager>(ManagerName.Http);
        }

        public static AssetManager GetAssetManager()
        {
            return AppFacade.Instance.GetManager<AssetManager>(ManagerName.Asset);
        }

        public static EntityManager GetEntityManager()
        {
            return AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);
        }

        public static InterfaceManager GetInterfaceManager()
        {
            return AppFacade.Instance.GetManager<InterfaceManager>(ManagerName.Interface);
        }

        /// <summary>
        /// Calls func with the json text.
        /// </summary>
        public static void OnJsonCallFunc(string data, LuaFunction func)
        {
            // A null callback makes the call a no-op.
            if (func != null)
            {
                func.Call(data);
            }
        }
    }
}
