namespace RalraTo
{
    /// <summary>
    /// A piece of an entity's behaviour that receives the entity's messages.
    /// </summary>
    public class Part
    {
        protected MonoEntity m_MyEntity;

        public void SetEntity(MonoEntity entity)
        {
            m_MyEntity = entity;
        }

        public virtual void ResetPart()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnMessage(Message message)
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
