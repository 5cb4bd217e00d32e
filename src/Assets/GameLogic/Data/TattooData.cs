/*
 * Tattoo row: only the first field is decoded, as the short id that Key returns boxed.
 */
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    // 纹身表
    public class TattooData : DataBase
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
