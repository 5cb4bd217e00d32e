/*
 * Account and server records used during login. A fresh GameAccount has empty names, type -1, no
 * ticket and both network enums at None. A fresh GameServer has an empty IP and ID 0.
 */
namespace Assets.GameLogic.GameModules.GameOnlineModule
{
    /// <summary>
    /// 游戏账号：平台账号名、显示名、类型（平台标记，-1 为未登录），登录游戏服务器的状态和票据。
    /// </summary>
    public class GameAccount
    {
        public enum NetState
        {
            None,
            Done
        }

        public enum NetResult
        {
            None,
            Success
        }

        public string DisplayName = string.Empty;
        public string AccountName = string.Empty;
        public bool Temp = true;
        public int nType = -1;
        public bool RememberPW = false;
        public NetState State = NetState.None;
        public NetResult LastResult = NetResult.None;
        /// <summary>
        /// Ticket starts as null, unlike the name fields, which start empty.
        /// </summary>
        public string Ticket;
        public bool New = false;
        public int RecentServer;
    }

    // 游戏服务器
    public class GameServer
    {
        public string IP = string.Empty;
        public int ID;
    }
}
