/*
 * Sends its string argument as a skill-event message to the skill part of the assigned entity.
 */
using UnityEngine;
namespace RalraTo
{
    public class EntityAnimationHelper : MonoBehaviour
    {
        public MonoEntity myEntity = null;

        void callSkillEventTrigger(string args)
        {
            myEntity.SendMessageToPart(PartName.Skill, new Message(EntityMessageName.ENTITY_SKILL_EVENT, args));
        }
    }
}
