/*
 * Builds an entity from parts kept in one dictionary with at most one part per PartName. Each
 * removal runs the part's OnRemove, whether it comes from AddPart replacing a part, from
 * RemovePart or from OnDestroy. OnMessage turns the ENTITY_ADD messages into parts and routes the
 * other known names to the part that handles them; a message for a part that is missing is
 * dropped. Subclasses hook in through Init, which runs in Awake before the main-player check,
 * EntityUpdate, which runs before the parts each frame, and OnMessageExt for unrouted names.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using RalraTo.Manager;

namespace RalraTo
{
    /// <summary>
    /// Base of the game's entities: adds and updates the entity's parts by name, hands the part
    /// messages to their parts and every other message to OnMessageExt. A main player registers
    /// itself with EntityManager and SceneMgr when it wakes.
    /// </summary>
    public class MonoEntity : MonoBehaviour
    {
        protected Dictionary<PartName, Part> m_dicParts = new Dictionary<PartName, Part>();

        /// <summary>
        /// Set only by ENTITY_OTER_PLAYER_TEAM_STATE and read by IsTeamPlayer, so it stays false
        /// until that message arrives.
        /// </summary>
        private bool m_bTeamPlayer;

        public bool visible = true;

        void Awake()
        {
            // Runs first, so a subclass has finished its setup before it is registered as the main
            // player.
            Init();
            if (IsMainPlayer())
            {
                EntityManager entityManager = AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);
                // GetManager returns null when no Entity manager is registered; in that case only
                // SceneMgr is told about the player.
                if (entityManager != null)
                {
                    entityManager.MainPlayer = this;
                }
                SceneMgr.Instance.InitMainPlayer(this);
            }
        }

        public virtual void Init()
        {
        }

        void Update()
        {
            EntityUpdate();
            // Iterates a copy, so a part's OnUpdate may add or remove parts without breaking the
            // enumeration.
            foreach (Part part in new List<Part>(m_dicParts.Values))
            {
                part.OnUpdate();
            }
        }

        protected virtual void EntityUpdate()
        {
        }

        /// <summary>
        /// Unity's trigger enter reaches the trigger part with the other GameObject.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            OnMessage(new Message(EntityMessageName.ENTITY_TRIGGERPART_TRIGGER_ENTER, other.gameObject));
        }

        public void OnMessage(Message message)
        {
            switch (message.Name)
            {
                case EntityMessageName.ENTITY_ADD_RENDER_PART:
                    // Body is the ShaderType (or its number from Lua); the old part gives its
                    // renderers back first, so the new one copies the original materials.
                    RemovePart(PartName.SkinRender);
                    AddPart(PartName.SkinRender, new SkinRenderPart(this, message.Body == null ? ShaderType.AlphaTest : (ShaderType)System.Convert.ToInt32(message.Body)));
                    break;
                case EntityMessageName.ENTITY_ADD_GHOST_PART:
                    AddPart(PartName.Ghost, new GhostPart(this));
                    break;
                case EntityMessageName.ENTITY_ADD_TRIGGER_PART:
                    // The body is the Lua callback; a body of any other type becomes null.
                    AddPart(PartName.Trigger, new TriggerPart(gameObject, message.Body as LuaFunction, this));
                    break;
                case EntityMessageName.ENTITY_OTER_PLAYER_TEAM_STATE:
                    // Anything but a boxed true clears the flag, including a nil from Lua or the
                    // number 1.
                    m_bTeamPlayer = message.Body is bool && (bool)message.Body;
                    break;
                case EntityMessageName.ENTITY_CREATE_GHOST:
                case EntityMessageName.ENTITY_UPDATE_GHOST_PART:
                    // These messages are dropped until ENTITY_ADD_GHOST_PART has added the ghost
                    // part.
                    SendMessageToPart(PartName.Ghost, message);
                    break;
                case EntityMessageName.ENTITY_TRIGGERPART_TRIGGER_ENTER:
                    SendMessageToPart(PartName.Trigger, message);
                    break;
                case EntityMessageName.ENTITY_BEING_HIT:
                case EntityMessageName.ENTITY_RENDERPART_FADE_IN:
                case EntityMessageName.ENTITY_RENDERPART_FADE_OUT:
                case EntityMessageName.ENTITY_RENDERPART_UPDATE_VISIBLE_EFFECT:
                case EntityMessageName.ENTITY_UPDATE_RENDERER_PART:
                case EntityMessageName.ENTITY_SET_MOUNT_EFFECT_SHADER:
                case EntityMessageName.ENTITY_UPDATE_FAKE_SHADOW:
                case EntityMessageName.ENTITY_SET_FAKE_SHADOW_SIZE:
                    // Dropped when no SkinRender part exists, for example before
                    // ENTITY_ADD_RENDER_PART has been sent.
                    SendMessageToPart(PartName.SkinRender, message);
                    break;
                default:
                    OnMessageExt(message);
                    break;
            }
        }

        public virtual void OnMessageExt(Message message)
        {
        }

        /// <summary>
        /// A part already under this name is removed first.
        /// </summary>
        public void AddPart(PartName name, Part part)
        {
            // Removing first lets the old part run OnRemove; writing straight into the dictionary
            // would replace it silently.
            RemovePart(name);
            m_dicParts[name] = part;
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
                // The part is taken out before OnRemove, so if OnRemove calls RemovePart again for
                // the same name, nothing is left to remove.
                m_dicParts.Remove(name);
                part.OnRemove();
            }
        }

        public MusicManager musicManager
        {
            // Looked up on every read, and null when no Music manager is registered.
            get { return AppFacade.Instance.GetManager<MusicManager>(ManagerName.Music); }
        }

        /// <summary>
        /// These checks test the concrete subclass, so overriding them changes how EntityManager
        /// and SceneMgr registration in Awake treat the entity.
        /// </summary>
        public virtual bool IsMainPlayer() { return this is MainPlayerController; }
        public virtual bool IsOtherPlayer() { return this is OtherPlayerController; }
        public virtual bool IsMonster() { return this is MonsterController; }
        public virtual bool IsNPC() { return false; }
        public virtual bool IsPet() { return false; }
        public virtual bool IsTeamPlayer() { return m_bTeamPlayer; }
        public virtual bool IsColletion() { return false; }
        public virtual bool isGuildWarMaster() { return false; }
        public virtual bool IsUIModel() { return false; }

        /// <summary>
        /// Every part is removed, so render parts give their renderers the original materials back.
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Walks a copy of the keys, because RemovePart changes the dictionary during the loop.
            foreach (PartName name in new List<PartName>(m_dicParts.Keys))
            {
                RemovePart(name);
            }
        }
    }
}
