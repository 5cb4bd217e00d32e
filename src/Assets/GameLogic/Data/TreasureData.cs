/*
 * Treasure row keyed by a short id, with field 1 kept as the prefab path string without any
 * checking.
 */
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    // 宝箱表：id、外形预制体路径
    public class TreasureData : DataBase
    {
        public short id;
        public string resPath;

        public override object Key()
        {
            return id;
        }

        protected override void Decode(string[] fields)
        {
            id = short.Parse(fields[0]);
            resPath = fields[1];
        }
    }
}
