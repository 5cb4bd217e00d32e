/*
 * Plain records filled from rob replies: one per opponent the player can fight and one per record
 * of a piece taken. The enum tells refresh listeners which kind of cached data was replaced.
 */
using Assets.GameLogic.GameModules.InlayModule;

namespace Assets.GameLogic.GameModules.SnatchingModule
{
    public enum SnatchingRefreshReason
    {
        SnatchingInfo,
        CompetitorList,
        RecordList
    }

    // 对手：假玩家的 RoleID 是怪物组 id
    public class SnatchingCompetitorInfo
    {
        public bool IsFakePlayer;
        public uint RoleID;
        public string Name;
        public int Level;
        public int CombatAbility;
        public int ArmyRank;
        public int BaseID;
        public int SuRate;
    }

    // 被夺记录
    public class SnatchingRecordInfo
    {
        public uint RoleID;
        public DiamondType PieceType;
        public string Name;
    }
}
