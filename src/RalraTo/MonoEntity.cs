using System.Collections.Generic;
using UnityEngine;
using RalraTo.Manager;

namespace RalraTo
{
    /// <summary>
    /// Base of the game's entities: routes messages to OnMessageExt and keeps the entity's parts
    /// by name.
    /// </summary>
    public class MonoEntity : MonoBehaviour
    {
        protected Dictionary<PartName, Part> m_dicParts = new Dictionary<PartName, Part>();

        public bool visible = true;

        public virtual void Init()
        {
        }

        protected virtual void EntityUpdate()
        {
        }

        public void OnMessage(Message message)
        {
            OnMessageExt(message);
        }

        public virtual void OnMessageExt(Message message)
        {
        }

        public void SendMessageToPart(PartName name, Message message)
        {
            Part part;
            if (m_dicParts.TryGetValue(name, out part))
            {
                part.OnMessage(message);
            }
        }

        public void RemovePart(PartName name)
        {
            Part part;
            if (m_dicParts.TryGetValue(name, out part))
            {
                m_dicParts.Remove(name);
                part.OnRemove();
            }
        }

        public MusicManager musicManager
        {
            get { return AppFacade.Instance.GetManager<MusicManager>(ManagerName.Music); }
        }

        public virtual bool IsMainPlayer() { return false; }
        public virtual bool IsOtherPlayer() { return false; }
        public virtual bool IsMonster() { return false; }
        public virtual bool IsNPC() { return false; }
        public virtual bool IsPet() { return false; }
        public virtual bool IsTeamPlayer() { return false; }
        public virtual bool IsColletion() { return false; }
        public virtual bool isGuildWarMaster() { return false; }
        public virtual bool IsUIModel() { return false; }

        protected virtual void OnDestroy()
        {
        }
    }
}
