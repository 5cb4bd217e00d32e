/*
 * Data record for one map event, including the server's most recent result message for it.
 */
using CProto;

namespace Assets.GameLogic.GameModules.DungeonModule
{
    /// <summary>
    /// 地图上的一个事件：类型、绑定的表 id、参数和服务器上次的结果。
    /// </summary>
    public class LinkEvent
    {
        public int EventType;
        public int BindId;
        public int Param0;
        public CMD_MAPEVENT_RESULTSC LastResult;
    }
}
