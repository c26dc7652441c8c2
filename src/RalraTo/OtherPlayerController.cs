/*
 * Routes messages for another player's entity. Skill casting and stopping go to the skill part,
 * and a finished animation becomes a continue-skill check. Render-quality resets choose a shadow
 * mode, and movement commands reach the move part unless movement is locked. Messages not listed
 * here are ignored.
 */
using UnityEngine;
using RalraTo;

namespace RalraTo
{
	public class OtherPlayerController : MonoEntity
	{
        /// <summary>
        /// Movement gate: while it is true, the four movement messages are dropped. It starts
        /// false.
        /// </summary>
        private bool bMovingLock;

		public OtherPlayerController()
			:base()
		{
            
		}

		public override void OnMessageExt(Message message)
		{

			switch (message.Name)
			{
               
				case EntityMessageName.STOP_CASTING_SKILL://技能播放
                case EntityMessageName.MAIN_PLAYER_CASTING_SKILL:
                        SendMessageToPart(PartName.Skill, message);

					break;

				case EntityMessageName.PLAY_ANIMATION_FINISH:
                        SendMessageToPart(PartName.Skill, new Message(EntityMessageName.CHECK_CONTINUE_SKILL));

					break;
				// Accepted here with no effect.
				case EntityMessageName.MAIN_PLAYER_UNLOCK_MOVING://取消主角锁定
                    break;
                case EntityMessageName.ENTITY_RESET_RENDER_QUALITY://更改显示需要的一些参数
                    // Quality 0 and 1 map to fake shadows and 2 to real shadows; other values send
                    // nothing.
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
                case EntityMessageName.ENTITY_MOVE_TO:
                case EntityMessageName.ENTITY_JUMP_TO:
                case EntityMessageName.MOVE_PART_STOP_MOVING:
                case EntityMessageName.VIRTURAL_STICK_CONTROL:
                    // Movement messages are forwarded unchanged, and only while bMovingLock is
                    // false.
                    if (!bMovingLock)//没被锁定
                    {
                        SendMessageToPart(PartName.Move, message);
                    }

                    break;

            }
			
		}
         
	}
}
