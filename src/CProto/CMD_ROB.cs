/*
 * Rob messages. Client requests, whose names end in CS, carry no id here. Each reply, ending in
 * SC, has an id from 14001 to 14004 that SnatchingManager registers its handlers under. Gem types
 * in these messages use the server numbering, one below DiamondType.
 */
using System.Collections.Generic;
using Assets.GameLogic.GameModules.SnatchingModule;

namespace CProto
{
    // 请求夺宝记录
    public class CMD_ROB_RECORDLISTCS
    {
    }

    // 请求某种宝石的对手列表
    public class CMD_ROB_ENEMYLISTCS
    {
        /// <summary>
        /// Green diamond is sent as 0.
        /// </summary>
        public uint m_dwGemType;
    }

    // 请求夺宝战斗（复仇时对手是记录里的玩家）
    public class CMD_ROB_FIGHTCS
    {
        public bool m_bFakePlayer;
        public int m_dwRoleID;
        public bool m_bRevenge;
        public uint m_dwGemType;
    }

    // 夺宝次数
    public class CMD_ROB_INFOSC
    {
        public const int ID = 14001;

        public uint m_dwMaxCnt;
        public uint m_dwRobCnt;
        public uint m_dwRecoverTime;
    }

    public class CMD_ROB_ENEMYLISTSC
    {
        public const int ID = 14002;

        /// <summary>
        /// Starts empty rather than null, and SnatchingManager keeps this very list object as its
        /// cache.
        /// </summary>
        public List<SnatchingCompetitorInfo> m_enemyList = new List<SnatchingCompetitorInfo>();
    }

    public class CMD_ROB_RECORDLISTSC
    {
        public const int ID = 14003;

        public List<SnatchingRecordInfo> m_recordList = new List<SnatchingRecordInfo>();
    }

    // 夺宝战斗结果：是否胜利、宝石类型（服务器编号）、抢到的碎片数
    public class CMD_ROB_FIGHT_RESULTSC
    {
        public const int ID = 14004;

        public int m_dwWin;
        /// <summary>
        /// Server numbering: add 1 to get the DiamondType.
        /// </summary>
        public uint m_dwGemType;
        public int m_dwRobCnt;
    }
}
