/*
 * Gathers the string keys for entity, camera, CG, animation, movement, HUD and render messages in
 * one static class, grouped by banner comments. Every member is a public const string whose value
 * repeats its own identifier, except ENTITY_RESET_RENDER_QUALITY, whose value is
 * "ENTITY_SET_RENDER_QUALITY". C# inlines const values into each referencing assembly, so changing
 * a value here needs those callers rebuilt before they agree on it. The class holds no state and
 * has no methods, so the order of declarations carries no meaning.
 */
namespace RalraTo
{
	public class EntityMessageName
	{

		/// <summary>
		/// The value copies the identifier character for character, so any string written by hand
		/// in place of this constant must match it exactly.
		/// </summary>
		public const string TEST_MEPTY= "TEST_MEPTY";
		///////////////////////////////////////////////////////////////////
		//Model Factory and Base
		public const string CREATE_ROLE_MODEL				   = "CREATE_ROLE_MODEL";
		///////////////////////////////////////////////////////////////////
		//角色
		public const string CREATE_MAIN_PLAYER				   = "CREATE_MAIN_PLAYER";
		/// <summary>
		/// Its value differs from CREATE_MAIN_PLAYER, so creating and setting the main player are
		/// separate keys despite the shared MAIN_PLAYER wording.
		/// </summary>
		public const string SET_MAIN_PLAYER					   = "SET_MAIN_PLAYER";
		///////////////////////////////////////////////////////////////////
		//Camera
		public const string CREATE_MAIN_CAMERA				= "CREATE_MAIN_CAMERA";
		public const string CHANGE_CAMERA_TARGET			= "CHANGE_CAMERA_TARGET";
		/// <summary>
		/// The value repeats the name's CLIPLANCE spelling, so a hand-written key has to reproduce
		/// it.
		/// </summary>
		public const string CHANGE_MAIN_CAMERA_CLIPLANCE    = "CHANGE_MAIN_CAMERA_CLIPLANCE";

		public const string CAMERA_NEED_CALLBACK_LUA_IN_GUIDE = "CAMERA_NEED_CALLBACK_LUA_IN_GUIDE";

		public const string ENTITY_ADD_FOLLOW_PART			= "ENTITY_ADD_FOLLOW_PART";
		public const string FOLLOW_PART_CHANGE_RELATIVE_POS = "FOLLOW_PART_CHANGE_RELATIVE_POS";
		public const string FOLLOW_PART_CHANGE_TARGET		= "FOLLOW_PART_CHANGE_TARGET";

		//给摇一摇准备的震动回调，因为摇一摇是在sharemanager.cs里面写的，会确定程序的运行，所以只将luaFunc交给mainengine
		public const string ADD_SHAKE_CAMERA_LUA_CALLBACK = "ADD_SHAKE_CAMERA_LUA_CALLBACK";
		public const string CAMERA_SHAKE_BY_SKILLEVENT    = "CAMERA_SHAKE_BY_SKILLEVENT";
		public const string CAMERA_SHAKE_DATA_INIT = "CAMERA_SHAKE_DATA_INIT";

		//参数类型暂时为CameraParameterFactory.cs文件中的类型,该通知通过该通知下的相机参数数据Stack出栈原有数据并替换
		public const string CAMERA_SET_VIEW_PARAMETER          = "CAMERA_SET_VIEW_PARAMETER";
		public const string CAMERA_SET_CAN_OPERATE             = "CAMERA_SET_CAN_OPERATE";
		//根据配置的CameraAutoStruct 进入和离开后进行旋转，表现为扣人物头顶
		public const string CAMERA_SET_AUTO_ROTATE			   = "CAMERA_SET_AUTO_ROTATE";//进入指定区域时自动转镜头，如有联动，请勿手动操作镜头。不用CAMERA设置None模式

		//CG镜头
		public const string CREATE_CG_CAMERA				   = "CREATE_CG_CAMERA";//创建CG所需Camera
		public const string CG_CAMERA_CHANGE_MASK			   = "CG_CAMERA_CHANGE_MASK";//创建黑边效果
		public const string CG_CAMERA_SHAKE_BY_ID			   = "CG_CAMERA_SHAKE_BY_ID"; //CG摇一摇
		public const string CG_CAMERA_VALUE_TO				   = "CG_CAMERA_VALUE_TO";//CG运镜TO
		public const string CG_CAMERA_VALUE_OFFSET			   = "CG_CAMERA_VALUE_OFFSET"; //CG运镜Offset
		public const string CG_CAMERA_BIND					   = "CG_CAMERA_BIND";//CG镜头绑定EntityID,相机需要转换Parent--暂时未使用

		public const string CG_END							   = "CG_END";//Camera模式启用时可禁止技能释放管理--和战斗有关放在Camera部分。同时视角状态同向恢复

		public const string CAMERA_SET_USE_DELAY = "CAMERA_SET_USE_DELAY";
		//CG备份，恢复
		public const string CAMERA_BACKUP_DATA = "CAMERA_BACKUP_DATA";
		/// <summary>
		/// Named as the counterpart of CAMERA_BACKUP_DATA, but nothing in this class ties the two
		/// together or requires a backup to be sent before a recover.
		/// </summary>
		public const string CAMERA_RECOVER_DATA = "CAMERA_RECOVER_DATA";

		///////////////////////////////////////////////////////////////////
		//A*
		public const string  CREATE_ASTAR				= "CREATE_ASTAR";
		///////////////////////////////////////////////////////////////////
		//通用创建
		public const string CREATE_MONSTER					= "CREATE_MONSTER";
		public const string CREATE_OTHER_PLAYER				= "CREATE_OTHER_PLAYER";
		public const string CREATE_NPC						= "CREATE_NPC";
		public const string CREATE_COLLECT					= "CREATE_COLLECT";
		public const string CREATE_PET						= "CREATE_PET";
		public const string CREATE_UI_MODEL					= "CREATE_UI_MODEL";

		///////////////////////////////////////////////////////////////////
		//MainPlayer
		public const string MAIN_PLAYER_LOST_CONTROL		= "MAIN_PLAYER_LOST_CONTROL";
		/// <summary>
		/// Paired by name with MAIN_PLAYER_LOST_CONTROL; the strings differ, so each is a separate
		/// key.
		/// </summary>
		public const string MAIN_PLAYER_GET_CONTROL			= "MAIN_PLAYER_GET_CONTROL";

        public const string MAIN_PLAYER_ADD_AUDIO_LISTENER    = "MAIN_PLAYER_ADD_AUDIO_LISTENER";

		/// <summary>
		/// VIRTURAL_STICK_CONTROL is a prefix of VIRTURAL_STICK_CONTROL_STOP; an exact string
		/// comparison keeps them apart, while a lookup by prefix or StartsWith would treat the stop
		/// key as a match for both.
		/// </summary>
		public const string VIRTURAL_STICK_CONTROL			= "VIRTURAL_STICK_CONTROL";
		public const string VIRTURAL_STICK_CONTROL_STOP		= "VIRTURAL_STICK_CONTROL_STOP";
		public const string MAIN_PLAYER_CASTING_SKILL		= "MAIN_PLAYER_CASTING_SKILL";
		///////////////////////////////////////////////////////////////////
		//SkillTest
		public const string STOP_CASTING_SKILL              = "STOP_CASTING_SKILL";

		///////////////////////////////////////////////////////////////////
		//AnimationEvent
		public const string ANIMATION_STATE                 = "ANIMATION_STATE";
		public const string CHECK_CONTINUE_SKILL            = "CHECK_CONTINUE_SKILL";
		public const string MOVE_PART_STOP_MOVING           = "MOVE_PART_STOP_MOVING";

		///////////////////////////////////////////////////////////////////
		//AnimationPart
		public const string PLAY_ANIMATION                  = "PLAY_ANIMATION";
		public const string STOP_ANIMATION                  = "STOP_ANIMATION";
		public const string PLAY_SKILL_ANIMATION            = "PLAY_SKILL_ANIMATION";
		/// <summary>
		/// The mixed case belongs to the value, and default C# string equality is case-sensitive,
		/// so "SET_ANIMATE" would be a different key from this one.
		/// </summary>
		public const string Set_ANIMATE           = "Set_ANIMATE";
		public const string SET_ANIMATE_SOUND           = "SET_ANIMATE_SOUND";
		public const string SET_MOUNT_ANIMATE				= "SET_MOUNT_ANIMATE";
		public const string SET_MOUNT_SOUND					= "SET_MOUNT_SOUND";

		/// <summary>
		/// PLAY_ANIMATION, declared above, is a prefix of this value, as ADD_ANIMATE_CALLBACK is of
		/// ADD_ANIMATE_CALLBACK_BY_ACTION below; only whole-string matching separates such pairs.
		/// </summary>
		public const string PLAY_ANIMATION_FINISH			= "PLAY_ANIMATION_FINISH";
		public const string ANIMATION_ENABLE_STATUS			= "ANIMATION_ENABLE_STATUS";
		public const string ADD_ANIMATION_FINISH_CALLBACK	= "ADD_ANIMATION_FINISH_CALLBACK";
		public const string ADD_ANIMATE_CALLBACK			= "ADD_ANIMATE_CALLBACK";
		public const string ADD_ANIMATE_CALLBACK_BY_ACTION	= "ADD_ANIMATE_CALLBACK_BY_ACTION";
		public const string MAIN_PLAYER_UNLOCK_MOVING = "MAIN_PLAYER_UNLOCK_MOVING";
		public const string ANIMATE_AUTO_CHANGE_IDLE = "ANIMATE_AUTO_CHANGE_IDLE";
		public const string ANIMATE_STOP_CURRENT_ANIMATION = "ANIMATE_STOP_CURRENT_ANIMATION";
		public const string PLAY_REST_ANIMATION				= "PLAY_REST_ANIMATION";

		///////////////////////////////////////////////////////////////////
		//Entity
		public const string ENTITY_ADD_SKILL_PART           = "ENTITY_ADD_SKILL_PART";
		public const string ENTITY_ADD_ANIMATE_PART         = "ENTITY_ADD_ANIMATE_PART";
		public const string ENTITY_ADD_MOVE_PART            = "ENTITY_ADD_MOVE_PART";
		public const string ENTITY_ADD_FINISH_CALLBACK_LUAFUNC = "ENTITY_ADD_FINISH_CALLBACK_LUAFUNC";

		public const string ENTITY_ADD_FINDPATH_PART        = "ENTITY_ADD_FINDPATH_PART";
		public const string ENTITY_ADD_GHOST_PART			= "ENTITY_ADD_GHOST_PART";

		/// <summary>
		/// Both name and value read ENITTY, and ENTITY_CHANGE_SPEED further down is a separate key
		/// with a separate value.
		/// </summary>
		public const string ENITTY_CHANGE_MOVING_SPEED      = "ENITTY_CHANGE_MOVING_SPEED";
		public const string ENTITY_MOVE_TO                  = "ENTITY_MOVE_TO";
		public const string ENTITY_JUMP_TO                  = "ENTITY_JUMP_TO";
		public const string ENTITY_SET_POSITION                  = "ENTITY_SET_POSITION";
		public const string ENTITY_MOVE_CALLBACK                  = "ENTITY_MOVE_CALLBACK";
		public const string ENTITY_MOVE_OVER_CALLBACK                  = "ENTITY_MOVE_OVER_CALLBACK";
		public const string ENTITY_MOVE_RUSH_TO_TARGET = "ENTITY_MOVE_RUSH_TO_TARGET";
		public const string ENTITY_HIT_BACK_TO_TARGET = "ENTITY_HIT_BACK_TO_TARGET";

		/// <summary>
		/// These three carry a triple L in both name and value; referencing a name spelled
		/// otherwise fails to compile, but a literal string spelled otherwise just won't equal
		/// these values.
		/// </summary>
		public const string ENTITY_MOVE_ADD_MOVEOVER_CALLLBACK      = "ENTITY_MOVE_ADD_MOVEOVER_CALLLBACK";
		public const string ENTITY_MOVE_ADD_JUMPOVER_CALLLBACK      = "ENTITY_MOVE_ADD_JUMPOVER_CALLLBACK";
		public const string ENTITY_MOVE_ADD_BITBACKOVER_CALLLBACK   = "ENTITY_MOVE_ADD_BITBACKOVER_CALLLBACK";

		public const string ENTITY_MOVING_CALLBACK          = "ENTITY_MOVING_CALLBACK";
		public const string ENTITY_JUMPING_CALLBACK         = "ENTITY_JUMPING_CALLBACK";
		public const string ENTITY_RUSHING_CALLBACK         = "ENTITY_RUSHING_CALLBACK";

		public const string ENTITY_AUTO_MOVETO              = "ENTITY_AUTO_MOVETO";
		public const string ENTITY_COMPLETE_FINDPATH        = "ENTITY_COMPLETE_FINDPATH";
		public const string ENTITY_CANCEL_AUTO_MOVETO       = "ENTITY_CANCEL_AUTO_MOVETO";
		public const string ENTITY_CANCEL_RUN_ANIMATE_START = "ENTITY_CANCEL_RUN_ANIMATE_START";
		public const string ENTITY_CANCEL_RUN_ANIMATE_STOP  = "ENTITY_CANCEL_RUN_ANIMATE_STOP";
		public const string ENTITY_RUN_DIR_SET              = "ENTITY_RUN_DIR_SET";
		public const string ENTITY_CHANGE_SPEED             = "ENTITY_CHANGE_SPEED";
		public const string ENTITY_BEING_HIT                = "ENTITY_BEING_HIT";

		/// <summary>
		/// ENTITY_ADD_SKILL is a prefix of ENTITY_ADD_SKILL_PART declared earlier; they stay
		/// distinct only under whole-string comparison.
		/// </summary>
		public const string ENTITY_ADD_SKILL                = "ENTITY_ADD_SKILL";
		public const string ENTITY_CAST_SKILL               = "ENTITY_CAST_SKILL";
		public const string ENTITY_DEAD                     = "ENTITY_DEAD";
		public const string ENTITY_REALIVE					= "ENTITY_REALIVE";

		public const string ENTITY_SET_DEFAULT_ANIMATION_NAME = "ENTITY_SET_DEFAULT_ANIMATION_NAME";
		public const string ENTITY_SKILL_EVENT      = "ENTITY_SKILL_EVENT";
		public const string ENTITY_LOOKAT_TARGET    = "ENTITY_LOOKAT_TARGET";
		public const string ENTITY_SET_ACTIVE       = "ENTITY_SET_ACTIVE";
		public const string ENTITY_SET_CAN_BE_QTE = "ENTITY_SET_CAN_BE_QTE";

		/// <summary>
		/// Three separate keys mention the ghost: ENTITY_ADD_GHOST_PART above, this one and
		/// ENTITY_UPDATE_GHOST_PART; none shares a value with another.
		/// </summary>
		public const string ENTITY_CREATE_GHOST				= "ENTITY_CREATE_GHOST";
		public const string ENTITY_UPDATE_GHOST_PART 		= "ENTITY_UPDATE_GHOST_PART";

		/// <summary>
		/// ENTITY_ADD_HUD_NAME, ENTITY_SET_HUD_NAME and ENTITY_CHANGE_HUD are three distinct
		/// strings, and so three separate keys.
		/// </summary>
		public const string ENTITY_ADD_HUD_NAME             = "ENTITY_ADD_HUD_NAME";
		public const string ENTITY_SET_HUD_NAME             = "ENTITY_SET_HUD_NAME";
		public const string ENTITY_CHANGE_HUD               = "ENTITY_CHANGE_HUD";
		public const string ENTITY_ADD_CHECK_VISIBLE_PART = "ENTITY_ADD_CHECK_VISIBLE_PART";
		public const string ENTITY_CHECK_VISIBLE_PART_REFRESH_EFFECT = "ENTITY_CHECK_VISIBLE_PART_REFRESH_EFFECT";
		public const string ENTITY_ADD_HUD_BEGIN_HIT        = "ENTITY_ADD_HUD_BEGIN_HIT";
		public const string ENTITY_UPDATE_HP_BLOODBAR       = "ENTITY_UPDATE_HP_BLOODBAR";
		public const string ENTITY_ADD_HUD_ATTACK_INFO      = "ENTITY_ADD_HUD_ATTACK_INFO";
		public const string ENTITY_ADD_HUD_CRIT_INFO        = "ENTITY_ADD_HUD_CRIT_INFO";
		public const string ENTITY_ADD_HUD_SKILL_INFO       = "ENTITY_ADD_HUD_SKILL_INFO";
		public const string ENTITY_ADD_HUD_CONTINUE_KILL_INFO  = "ENTITY_ADD_HUD_CONTINUE_KILL_INFO";
		public const string ENTITY_SET_HUD_DISPLAY          = "ENTITY_SET_HUD_DISPLAY";
		public const string ENTITY_SET_HUD_COLLECT_DISPLAY  = "ENTITY_SET_HUD_COLLECT_DISPLAY";
		/// <summary>
		/// Named opposite ENTITY_ADD_HUD_ATTACK_INFO above; the values differ, and this class pairs
		/// them in no way beyond the name.
		/// </summary>
		public const string ENTITY_CLEAR_HUD_ATTACK_INFO    = "ENTITY_CLEAR_HUD_ATTACK_INFO";
		public const string ENTITY_SET_HUD_HEIGHT			= "ENTITY_SET_HUD_HEIGHT";

		public const string ENTITY_ADD_HUD_TALK_PART        = "ENTITY_ADD_HUD_TALK_PART";
		public const string ENTITY_SET_HUD_TALK_CONTENT     = "ENTITY_SET_HUD_TALK_CONTENT";
		public const string ENTITY_REMOVE_TALK_HUD          = "ENTITY_REMOVE_TALK_HUD";

		public const string ENTITY_ADD_BILLBOARD_PART       = "ENTITY_ADD_BILLBOARD_PART";


		public const string ENTITY_ADD_TRIGGER_PART = "ENTITY_ADD_TRIGGER_PART";
		public const string ENTITY_TRIGGERPART_TRIGGER_ENTER = "ENTITY_TRIGGERPART_TRIGGER_ENTER";

		public const string REMOVE_ENTITY					= "REMOVE_ENTITY";

		// render part
		public const string ENTITY_ADD_RENDER_PART             = "ENTITY_ADD_RENDER_PART";
		/// <summary>
		/// The identifier reads RESET but the value is "ENTITY_SET_RENDER_QUALITY", the only member
		/// here whose value differs from its name; code that compares strings sees SET, and a text
		/// search for the identifier won't find that literal.
		/// </summary>
		public const string ENTITY_RESET_RENDER_QUALITY		   = "ENTITY_SET_RENDER_QUALITY";

		/// <summary>
		/// The fake and real shadow mode keys are two separate strings; nothing here makes them
		/// exclusive of each other.
		/// </summary>
		public const string ENTITY_RENDERPART_FAKE_SHADOW_MODE = "ENTITY_RENDERPART_FAKE_SHADOW_MODE";
		public const string ENTITY_RENDERPART_REAL_SHADOW_MODE = "ENTITY_RENDERPART_REAL_SHADOW_MODE";
		public const string ENTITY_UPDATE_RENDERER_PART        = "ENTITY_UPDATE_RENDERER_PART";
		public const string ENTITY_SET_MOUNT_EFFECT_SHADER     = "ENTITY_SET_MOUNT_EFFECT_SHADER";
		public const string ENTITY_UPDATE_FAKE_SHADOW		   = "ENTITY_UPDATE_FAKE_SHADOW";
		public const string ENTITY_SET_FAKE_SHADOW_SIZE		   = "ENTITY_SET_FAKE_SHADOW_SIZE";
		public const string ENTITY_RESET_BLOOM				   = "ENTITY_RESET_BLOOM";

		/// <summary>
		/// Fade in and fade out are separate keys; the order in which they are sent is not set by
		/// this class.
		/// </summary>
		public const string ENTITY_RENDERPART_FADE_IN          = "ENTITY_RENDERPART_FADE_IN";
		public const string ENTITY_RENDERPART_FADE_OUT         = "ENTITY_RENDERPART_FADE_OUT";

		public const string ENTITY_RENDERPART_UPDATE_VISIBLE_EFFECT	= "ENTITY_RENDERPART_UPDATE_VISIBLE_EFFECT";

		public const string ENTITY_ADD_CAN_BEING_TOUCH_PART   = "ENTITY_ADD_CAN_BEING_TOUCH_PART";
		public const string ENTITY_BEING_TOUCH                = "ENTITY_BEING_TOUCH";

		/// <summary>
		/// ENTITY_RESET_RENDER is a different string from "ENTITY_SET_RENDER_QUALITY", the value of
		/// ENTITY_RESET_RENDER_QUALITY, despite the similar names.
		/// </summary>
		public const string ENTITY_RESET_RENDER				  = "ENTITY_RESET_RENDER";

		public const string ENTITY_SET_DROP_ITEM_IMG = "ENTITY_SET_DROP_ITEM_IMG";

		public const string ENTITY_TEST_CHANGE_SHADER = "ENTITY_TEST_CHANGE_SHADER";

        /// <summary>
        /// The value repeats OTER as in the name, so a literal must match that spelling.
        /// </summary>
        public const string ENTITY_OTER_PLAYER_TEAM_STATE = "ENTITY_OTER_PLAYER_TEAM_STATE";

        /// <summary>
        /// These two keys sit in the entity class, while CLEAR_IOS_RECHARGE_IPA, with similar
        /// wording, is in InterfaceMessageName; the values of all three are distinct.
        /// </summary>
        public const string IOS_RECHARGE_SUCCESS = "IOS_RECHARGE_SUCCESS";
        public const string IOS_CIRCLEPANEL_STATE = "IOS_CIRCLEPANEL_STATE";

	}
}
