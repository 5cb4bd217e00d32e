/*
 * Gift row: Decode reads just the first field as a short id, which Key returns boxed.
 */
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    // 礼包表
    public class GiftItemData : DataBase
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
