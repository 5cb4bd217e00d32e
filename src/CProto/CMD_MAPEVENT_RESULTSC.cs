/*
 * Data classes for the map event reply. The treasure result spreads its up to four items over
 * numbered field pairs, so slot 2 is m_wBaseID2 with m_bCount2, and each count is a byte, at most
 * 255.
 */
namespace CProto
{
    // 宝箱事件结果：消耗物品、最多四种物品、各类货币和奖励、怪物组或玩家战斗
    public class TreasureEventResult
    {
        public uint m_dwCostItem;
        public ushort m_wBaseID0;
        public byte m_bCount0;
        public ushort m_wBaseID1;
        public byte m_bCount1;
        public ushort m_wBaseID2;
        public byte m_bCount2;
        public ushort m_wBaseID3;
        public byte m_bCount3;
        public uint m_dwCopper;
        public uint m_dwGold;
        public uint m_dwExp;
        public uint m_dwContribution;
        public uint m_dwReputation;
        public uint m_dwClover;
        public uint m_dwMonsterGroupID;
        public uint m_dwPlayerRank;
    }

    // 地图事件交互结果，1 为成功，6 为缺少消耗物品
    public class CMD_MAPEVENT_RESULTSC
    {
        /// <summary>
        /// The id under which this reply is registered and matched.
        /// </summary>
        public const int ID = 13019;

        public byte m_bResult;
        /// <summary>
        /// Created together with the message, so the treasure result is never null on a fresh
        /// instance.
        /// </summary>
        public TreasureEventResult m_treasureEventResult = new TreasureEventResult();
    }

    // 地图事件的自动刷新
    public class MapEventUpdate
    {
    }
}
