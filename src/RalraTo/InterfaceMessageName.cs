/*
 * Gathers the string keys for settings, login, SDK, audio, weather and effect messages in one
 * static class of public const strings. Every value repeats its identifier and none repeats a
 * value from EntityMessageName. Const values are inlined into callers, so changing one needs every
 * referencing assembly rebuilt.
 */
namespace RalraTo
{
	public class InterfaceMessageName
	{
		public const string INIT_QUALITY_LEVEL					   = "INIT_QUALITY_LEVEL";
		public const string SET_QUALITY_LEVEL					   = "SET_QUALITY_LEVEL";
		public const string PLAY_CG								   = "PLAY_CG";
		public const string SET_UI_LOW_ROOT_ACTIVESTATUS		   = "SET_UI_LOW_ROOT_ACTIVESTATUS";
		public const string SET_LUA_MEMORY_COUNT				   = "SET_LUA_MEMORY_COUNT";
		public const string SET_BLOOM							   = "SET_BLOOM";
		public const string SET_AUTO_RENDER						   = "SET_AUTO_RENDER";
		public const string SET_DEBUG                              = "SET_DEBUG";
		public const string SET_PLAY_OTHERPLAYER_EFFECT            = "SET_PLAY_OTHERPLAYER_EFFECT";
		/// <summary>
		/// QUIT_GAME is a prefix of QUIT_GAME_SURE; only whole-string comparison keeps the two
		/// apart.
		/// </summary>
		public const string QUIT_GAME										= "QUIT_GAME";
		public const string QUIT_GAME_SURE									= "QUIT_GAME_SURE";
		public const string HIDE_OTHER_PLAYER					   = "HIDE_OTHER_PLAYER";

		public const string ADD_AI_TO_TEST							= "ADD_AI_TO_TEST";
		public const string GAMECENTER_LOGIN_CALLBACK				= "GAMECENTER_LOGIN_CALLBACK";
		public const string LOAD_LOGIN_FINISH						= "LOAD_LOGIN_FINISH";
		public const string LOGIN_TO_PLATFORM						= "LOGIN_TO_PLATFORM";
		public const string LOGIN_TO_SERVER							= "LOGIN_TO_SERVER";
		public const string LOGIN_CLEAR_TOKEN						= "LOGIN_CLEAR_TOKEN";
		public const string LOGIN_ACCOUNT_INFO						= "LOGIN_ACCOUNT_INFO";
		public const string ENTER_GAME_SUCCESS						= "ENTER_GAME_SUCCESS";
		public const string CHANGE_ENTITY_SHADER					= "CHANGE_ENTITY_SHADER";
		public const string CHANGE_OPTIMIZATION_STATUS				= "CHANGE_OPTIMIZATION_STATUS";
		
		public const string ADD_FIX_ROTATION_COMPONENT = "ADD_FIX_ROTATION_COMPONENT";

		//> new sdk messge
		public const string SDK_REQUEST_ORIDERID = "SDK_REQUEST_ORIDERID";
		public const string SDK_SET_GAME_ORDERID = "SDK_SET_GAME_ORDERID";
		public const string SDK_SET_ORDER_EXTENSION_INFO = "SDK_SET_ORDER_EXTENSION_INFO";
		public const string SDK_CREATE_ROLE = "SDK_CREATE_ROLE";
		public const string SDK_ROLE_ENTER_GAME = "SDK_ROLE_ENTER_GAME";
		public const string SDK_ROLE_LEVEL_UP = "SDK_ROLE_LEVEL_UP";
		public const string SDK_REQUEST_ORDER_RETURN = "SDK_REQUEST_ORDER_RETURN";
		public const string SDK_JUMP_TO_PAY = "SDK_JUMP_TO_PAY";
		public const string SDK_SHOW_USERCENTER = "SDK_SHOW_USERCENTER";
		public const string SDK_CHECK_CAN_SHOW_USERCENTER = "SDK_CHECK_CAN_SHOW_USERCENTER";
		public const string SDK_CHANGE_ACCOUNT = "SDK_CHANGE_ACCOUNT";
		public const string SDK_SET_IP							 = "SDK_SET_IP";
		/// <summary>
		/// CLOSE_ALL_TIPS and CLOSE_SELECT_MEDICINE sit under the sdk banner without the SDK_
		/// prefix; position in the class has no effect on a const.
		/// </summary>
		public const string CLOSE_ALL_TIPS = "CLOSE_ALL_TIPS";
		public const string CLOSE_SELECT_MEDICINE = "CLOSE_SELECT_MEDICINE";
		public const string SDK_VIP_UP_LEVEL = "SDK_VIP_UP_LEVEL";
		public const string SDK_GAME_GM_CENTER = "SDK_GAME_GM_CENTER";
		public const string SET_UI_TOUCH = "SET_UI_TOUCH";

		public const string SET_GAME_MANAGER_AUDIO_LISTENER = "SET_GAME_MANAGER_AUDIO_LISTENER";

		/// <summary>
		/// AUDIO_LISTNER is spelled this way in both name and value, while
		/// SET_GAME_MANAGER_AUDIO_LISTENER above spells LISTENER, so a search on one spelling
		/// misses the other.
		/// </summary>
		public const string AUDIO_LISTNER_CHANGE               = "AUDIO_LISTNER_CHANGE";
		public const string AUDIO_LISTNER_REMOVE                = "AUDIO_LISTNER_REMOVE";


		public const string SET_SCREEN_WEATHER_STATUS           =   "SET_SCREEN_WEATHER_STATUS"; 

		public const string SET_VISIBLE_OTHER_PLAYER = "SET_VISIBLE_OTHER_PLAYER";

		public const string SET_BGM = "SET_BGM";

        /// <summary>
        /// Show and hide are two keys with separate values; nothing in this class stops both being
        /// sent.
        /// </summary>
        public const string SHOW_GAMEOBJECT_EFFECT  = "SHOW_GAMEOBJECT_EFFECT";

        public const string HIDE_GAMEOBJECT_EFFECT = "HIDE_GAMEOBJECT_EFFECT";

        public const string CLEAR_IOS_RECHARGE_IPA = "CLEAR_IOS_RECHARGE_IPA";
	}
}
