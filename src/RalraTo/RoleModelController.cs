/*
 * Routes messages for a controllable role entity and tracks a movement lock. Losing control sets
 * the lock, and regaining control, reviving, an explicit unlock or a skill stop clear it. Movement
 * commands reach the move part only while unlocked, except ENTITY_RUN_DIR_SET, which always
 * passes. Skill and render-quality messages are routed to the skill and skin-render parts.
 */
using UnityEngine;
using RalraTo;

namespace RalraTo
{
	public class RoleModelController : MonoEntity
	{
        /// <summary>
        /// True while movement commands are being dropped; it starts false.
        /// </summary>
        private bool bMovingLock;

		public RoleModelController()
			:base()
		{
            
		}

		public override void OnMessageExt(Message message)
		{


            switch (message.Name)
            {
                case EntityMessageName.MAIN_PLAYER_LOST_CONTROL://失去控制权
                    bMovingLock = true;
                    break;
                case EntityMessageName.MAIN_PLAYER_GET_CONTROL://获得控制权
                    bMovingLock = false;
                    break;
                case EntityMessageName.ENTITY_MOVE_TO:
                case EntityMessageName.ENTITY_JUMP_TO:
                case EntityMessageName.MOVE_PART_STOP_MOVING:
                case EntityMessageName.VIRTURAL_STICK_CONTROL:
                    if (!bMovingLock)//没被锁定
                    {
                        SendMessageToPart(PartName.Move, message);
                    }
                    break;
                // Not gated by the lock, so run-direction updates still reach the move part while
                // other movement is blocked.
                case EntityMessageName.ENTITY_RUN_DIR_SET:
                    SendMessageToPart(PartName.Move, message);
                    break;
                case EntityMessageName.ENTITY_REALIVE://复活
                    bMovingLock = false;
                    break;
                // Clears the lock before forwarding, so movement resumes as soon as the skill
                // stops.
                case EntityMessageName.STOP_CASTING_SKILL:
                        bMovingLock = false; SendMessageToPart(PartName.Skill, message);

                    break;
                case EntityMessageName.MAIN_PLAYER_CASTING_SKILL:
                        SendMessageToPart(PartName.Skill, message);

                    break;

                case EntityMessageName.PLAY_ANIMATION_FINISH:
                        SendMessageToPart(PartName.Skill, new Message(EntityMessageName.CHECK_CONTINUE_SKILL));

                    break;
                case EntityMessageName.MAIN_PLAYER_UNLOCK_MOVING://取消主角锁定
                    bMovingLock = false;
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

            }



		}
         
	}
}
