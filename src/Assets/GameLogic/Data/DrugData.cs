/*
 * Row of a table keyed by a short id parsed from the first tab-separated field; any further
 * columns are ignored.
 */
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    // 药品表
    public class DrugData : DataBase
    {
        public short id;

        public override object Key()
        {
            return id;
        }

        protected override void Decode(string[] fields)
        {
            id = short.Parse(fields[0]);
        }
    }
}
