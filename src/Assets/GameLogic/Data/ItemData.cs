/*
 * Item row keyed by a short id in field 0, with the name taken verbatim from field 1.
 */
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    // 物品表：id、名字
    public class ItemData : DataBase
    {
        public short id;
        public string name;

        public override object Key()
        {
            return id;
        }

        protected override void Decode(string[] fields)
        {
            id = short.Parse(fields[0]);
            name = fields[1];
        }
    }
}
