using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// The scene camera, the main player, and the messages for the entities.
    /// </summary>
    public class EntityManager : MonoBehaviour
    {
        public Camera MainCamera;
        public MonoEntity MainPlayer;

        public void OnMessage(Message message)
        {
            if (MainPlayer != null)
            {
                MainPlayer.OnMessage(message);
            }
        }
    }
}
