using System.Collections.Generic;
using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// Hands the game's interface messages to Lua's InterfaceManager.OnMessage(name, body). Those
    /// sent before the Lua side has started are kept, in order, until its Main() has run.
    /// </summary>
    public class InterfaceManager : MonoBehaviour
    {
        // The messages kept for Lua; null once the Lua side has started.
        private List<object[]> pending = new List<object[]>();

        public void OnMessage(Message message)
        {
            SendMessageToLua2(message.Name, message.Body);
        }

        public void SendMessageToLua(string name)
        {
            ToLua(name);
        }

        public void SendMessageToLua2(string name, object body)
        {
            ToLua(name, body);
        }

        /// <summary>
        /// Called once Lua's Main() has run: the kept messages go to Lua, later ones straight through.
        /// </summary>
        public void OnLuaStarted()
        {
            List<object[]> kept = pending ?? new List<object[]>();
            pending = null;
            kept.ForEach(ToLua);
        }

        void ToLua(params object[] args)
        {
            if (pending != null)
            {
                pending.Add(args);
                return;
            }
            Util.CallMethod("InterfaceManager", "OnMessage", args);
        }
    }
}
