/*
 * Names the keys under which managers are added to and fetched from AppFacade; both calls must use
 * the same constant.
 */
namespace RalraTo
{
    public class ManagerName
    {
        /// <summary>
        /// Keys need not match class names: LuaManager is stored as LuaScriptMgr and TimerManager
        /// as TimeManager.
        /// </summary>
        public const string Lua = "LuaScriptMgr";
        public const string Game = "GameManager";
        public const string Timer = "TimeManager";
        public const string Music = "MusicManager";
        public const string Network = "NetworkManager";
        public const string Resource = "ResourceManager";
        public const string Thread = "ThreadManager";
        public const string Http = "HttpManager";
        public const string Asset = "AssetManager";
        public const string Entity = "EntityManager";
        public const string Interface = "InterfaceManager";
    }
}
