namespace Game.Const
{
    /// <summary>
    /// PlayerPrefs keys; each string equals its constant's name.
    /// </summary>
    public class PlayerPrefsConst
    {

        #region  YYSDK 使用的Setting -------------
        public const string IXSAREN2_LOGIN_ENTER = "IXSAREN2_LOGIN_ENTER"; //进入是否选择角色 值为 0  null 为进入登录界面 不然是进入大厅界面
        #endregion
    }
}
