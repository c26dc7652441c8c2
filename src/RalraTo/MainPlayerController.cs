/*
 * Routes the main player's messages to its Move, Skill and SkinRender parts, keeps a control lock
 * and sets up audio listening. The lock blocks only walk and virtual-stick movement; jumps, stops
 * and run-direction changes still go through, and CanControl reports the lock to callers.
 */
using UnityEngine;
namespace RalraTo
{
    public class MainPlayerController : MonoEntity
    {
		/// <summary>
		/// True between the lost-control message and the get-control message.
		/// </summary>
		private bool bControlLock;

        public override void OnMessageExt(Message message)
        {
            switch (message.Name)
            {

					//控制锁，不会改变任何数据
					case EntityMessageName.MAIN_PLAYER_LOST_CONTROL:
					bControlLock = true;
					break;

					case EntityMessageName.MAIN_PLAYER_GET_CONTROL:
					bControlLock = false;
					break;

	
                //移动相关
                case EntityMessageName.ENTITY_MOVE_TO:
                case EntityMessageName.VIRTURAL_STICK_CONTROL:
                    // Movement messages that arrive while locked are dropped, not queued, so
                    // nothing is replayed when control returns.
                    if (!bControlLock)
                    {
						SendMessageToPart(PartName.Move, message);
                    }
                    break;

                case EntityMessageName.ENTITY_JUMP_TO:
                    this.SendMessageToPart(PartName.Move, message);
                    break;

                case EntityMessageName.MOVE_PART_STOP_MOVING:
                    this.SendMessageToPart(PartName.Move, message);
                    break;

                case EntityMessageName.ENTITY_RUN_DIR_SET:
                    this.SendMessageToPart(PartName.Move, message);
                    break;

                case EntityMessageName.ENTITY_REALIVE:
                    break;

                //技能相关
                case EntityMessageName.STOP_CASTING_SKILL:
                    this.SendMessageToPart(PartName.Skill, message);
                    break;

                case EntityMessageName.MAIN_PLAYER_CASTING_SKILL:
                    this.SendMessageToPart(PartName.Skill, message);
                    break;

                //动作相关
                case EntityMessageName.PLAY_ANIMATION_FINISH:
                    // A finished animation asks the skill part to check whether a follow-up skill
                    // should continue.
                    SendMessageToPart(PartName.Skill, new Message(EntityMessageName.CHECK_CONTINUE_SKILL));
                    break;

            
                case EntityMessageName.MAIN_PLAYER_UNLOCK_MOVING:
                    break;
					
				case EntityMessageName.ENTITY_RESET_RENDER_QUALITY:
					// Qualities 0 and 1 both pick fake shadows, 2 picks real shadows, and any
					// other value sends nothing.
					switch(AppConst.RenderQuality){
						case 0:
						SendMessageToPart(PartName.SkinRender,new Message(EntityMessageName.ENTITY_RENDERPART_FAKE_SHADOW_MODE));
						break;
						case 1:
						SendMessageToPart(PartName.SkinRender,new Message(EntityMessageName.ENTITY_RENDERPART_FAKE_SHADOW_MODE));
						break;
						case 2:
						SendMessageToPart(PartName.SkinRender,new Message(EntityMessageName.ENTITY_RENDERPART_REAL_SHADOW_MODE));
						break;
					}
					break;
				case EntityMessageName.MAIN_PLAYER_ADD_AUDIO_LISTENER:
				{
					// Adds a listener only when the object has none, so repeated messages do not
					// stack components.
					AudioListener listener = gameObject.GetComponent<AudioListener>();
					if( null == listener )
					{
						gameObject.AddComponent<AudioListener>();
					}
					
					//取消背景音乐的听者
					musicManager.SetAudioListener(false);
					
					//设置场景音效的参数
					int maxDist = 5;
					// A null body keeps 5 and a numeric body sets the distance; for any other body
					// TryParse leaves 0, and the value falls back to 10.
					if( message.Body != null && !int.TryParse( message.Body.ToString() , out maxDist ) )
					{
						maxDist = 10;
					}
					
					//设置
					if(null != SceneAudioManager.Instance)
					{
						SceneAudioManager.Instance.SetMaxDistance(maxDist);
					}
				}
				break;
				
				default:
					break;
					
            }
        }
		
		
		public bool CanControl()
		{
			return !bControlLock;
		}
		
	}

}
