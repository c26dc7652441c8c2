/*
 * Plain data records with public fields and no behavior. SDKRoleInfo is the argument of
 * QuickEventHandle's role callbacks, and SDKPayInfo carries a pay request that
 * QuickEventHandle.onPay and ZalrivanSdk.OnPay turn into store calls. RequestOrderResult holds a
 * result code and a message.
 */
namespace RalraTo.SDK
{
    /// <summary>
    /// Every field is a string initialized to empty, including numeric values such as RoleLevel and
    /// ServerId.
    /// </summary>
    public class SDKRoleInfo
    {
        public string Uid = string.Empty;
        public string RoleId = string.Empty;
        public string nowTime = string.Empty;
        public string roleSex = string.Empty;
        public string RoleCreateTime = string.Empty;
        public string RoleLevel = string.Empty;
        public string RoleVipLevel = string.Empty;
        public string ServerId = string.Empty;
        public string ZoneId = string.Empty;
        public string RoleName = string.Empty;
        public string ServerName = string.Empty;
        public string ZoneName = string.Empty;
        public string GuildName = string.Empty;
        public string GuildID = string.Empty;
        public string GameRolePower = string.Empty;

        public string ProfessionId = string.Empty;
        public string ProfessionName = string.Empty;
        public string partyRoleId = string.Empty;
        public string partyRoleName = string.Empty;
        public string friendlist = string.Empty;
    }

    public class SDKPayInfo
    {
        public string type = string.Empty;
        public string ProductId = string.Empty;//购买商品的ID
        public string ProductName = string.Empty;
        public string ProductDesc = string.Empty;
        public string ProductUnit = string.Empty;//物品计费单位
        /// <summary>
        /// Uid has no initializer, so unlike the other strings it stays null until set.
        /// </summary>
        public string Uid;
        /// <summary>
        /// QuickEventHandle.onPay sends 0 as 1, and ZalrivanSdk.OnPay ignores this field and always
        /// sends 1.
        /// </summary>
        public int ProductQuantity;//支付数量
        /// <summary>
        /// Both consumers shown divide these by 100 with integer division, so PayAmount 990 becomes
        /// 9.
        /// </summary>
        public int TotalAmount;//总计价格（除100）
        public int PayAmount;//支付价格（除100）
        public string RoleId = string.Empty;
        public string RoleName = string.Empty;
        public string RoleLevel = string.Empty;
        public string RoleVipLevel = string.Empty;
        public string RoleGuildName = string.Empty;
        public string RoleCreateTime = string.Empty;
        public string ServerId = string.Empty;
        public string ServerName = string.Empty;
        public string ZoneId = string.Empty;
        public string CustomInfo = string.Empty;
        public string GameCallBackURL = string.Empty;
        public string GameTradeNo = string.Empty;

        //SDK-net 用到的参数
        public string VirtualCurrencyBalance = string.Empty;
    }

    public class RequestOrderResult
    {
        public string code = string.Empty; //0 成功
        public string msg = string.Empty;
    }
}
