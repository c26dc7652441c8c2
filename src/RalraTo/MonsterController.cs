/*
 * Routes a monster entity's messages to its parts. A skill stop goes to the skill part, a finished
 * animation asks the skill part whether to continue, and a render-quality reset picks a shadow
 * mode for the skin-render part.
 */
using UnityEngine;
using RalraTo;

namespace RalraTo
{
	public class MonsterController : MonoEntity
	{
		public MonsterController()
			:base()
		{

		}

		public override void OnMessageExt(Message message)
		{
			switch (message.Name)
			{
                case EntityMessageName.STOP_CASTING_SKILL:
                        SendMessageToPart(PartName.Skill, message);
                    break;
                case EntityMessageName.PLAY_ANIMATION_FINISH:
                        // The finished-animation message itself is not forwarded; a new
                        // CHECK_CONTINUE_SKILL message is sent instead.
                        SendMessageToPart(PartName.Skill, new Message(EntityMessageName.CHECK_CONTINUE_SKILL));
                    break;
                case EntityMessageName.ENTITY_RESET_RENDER_QUALITY://更改显示需要的一些参数
                    // Quality 0 and 1 select the fake-shadow mode and 2 the real one; any other
                    // value sends nothing.
                    switch (AppConst.RenderQuality)
                    {
                        case 0:
                            SendMessageToPart(PartName.SkinRender, new Message(EntityMessageName.ENTITY_RENDERPART_FAKE_SHADOW_MODE));
                            break;
                        case 1:
                            SendMessageToPart(PartName.SkinRender, new Message(EntityMessageName.ENTITY_RENDERPART_FAKE_SHADOW_MODE));
                            break;
                        case 2:
                            SendMessageToPart(PartName.SkinRender, new Message(EntityMessageName.ENTITY_RENDERPART_REAL_SHADOW_MODE));
                            break;
                    }
                    break;
            }
		}



	}
}
