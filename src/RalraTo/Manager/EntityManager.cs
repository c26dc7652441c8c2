using UnityEngine;
using LuaInterface;

namespace RalraTo.Manager
{
    /// <summary>
    /// The scene camera, the main player, and the messages for the entities. Each frame it runs
    /// the scene objects' distance culling.
    /// </summary>
    public class EntityManager : MonoBehaviour
    {
        private Camera m_MainCamera;
        public MonoEntity MainPlayer;

        /// <summary>
        /// The camera set here, else the scene's camera tagged MainCamera.
        /// </summary>
        public Camera MainCamera
        {
            get { return m_MainCamera != null ? m_MainCamera : Camera.main; }
            set { m_MainCamera = value; }
        }

        /// <summary>
        /// CAMERA_SHAKE_DATA_INIT fills the shake table from its Lua table of CameraShakeData;
        /// every other message goes to the main player.
        /// </summary>
        public void OnMessage(Message message)
        {
            if (message.Name == EntityMessageName.CAMERA_SHAKE_DATA_INIT)
            {
                CameraShakeData.initShakeData(message.Body as LuaTable);
            }
            else if (MainPlayer != null)
            {
                MainPlayer.OnMessage(message);
            }
        }

        void Update()
        {
            SceneMgr.Instance.OnUpdate();
        }
    }
}
