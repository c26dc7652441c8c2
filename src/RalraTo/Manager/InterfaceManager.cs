using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// Hands the game's interface messages to Lua's InterfaceManager.OnMessage(name, body).
    /// </summary>
    public class InterfaceManager : MonoBehaviour
    {
        public void OnMessage(Message message)
        {
            SendMessageToLua2(message.Name, message.Body);
        }

        public void SendMessageToLua(string name)
        {
            Util.CallMethod("InterfaceManager", "OnMessage", name);
        }

        public void SendMessageToLua2(string name, object body)
        {
            Util.CallMethod("InterfaceManager", "OnMessage", name, body);
        }
    }
}
