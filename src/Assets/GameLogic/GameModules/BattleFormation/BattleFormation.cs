/*
 * A formation holds its cells in an unordered list. GetCellsByOrder sorts a copy by ascending
 * Order and leaves Cells itself untouched.
 */
using System.Collections.Generic;

namespace Assets.GameLogic.GameModules.BattleFormation
{
    // 阵型格子：站位顺序和站在上面的角色
    public class BattleFormationCell
    {
        public int Order;
        public uint PlayerRoleID;
    }

    // 战斗阵型
    public class BattleFormation
    {
        public List<BattleFormationCell> Cells = new List<BattleFormationCell>();

        public BattleFormationCell[] GetCellsByOrder()
        {
            List<BattleFormationCell> cells = new List<BattleFormationCell>(Cells);
            // List.Sort is unstable, so cells sharing the same Order may come back in any order.
            cells.Sort((a, b) => a.Order.CompareTo(b.Order));
            return cells.ToArray();
        }
    }
}
