/*
 * Singleton holding the current dungeon's traversal state and a plain dungeon type number.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.DungeonModule
{
    /// <summary>
    /// 副本模块：当前副本的遍历状态和副本类型（2 为精英副本）。
    /// </summary>
    public class DungeonModule : Module<DungeonModule>
    {
        public LinkState State = new LinkState();
        public int DungeonType;
    }
}
