/*
 * Role row: a short id key from field 0 and an integer icon id from field 1; a row with one field
 * throws on fields[1].
 */
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    // 角色基础参数表：id、头像
    public class RoleBaseParam : DataBase
    {
        public short id;
        public int iconID;

        public override object Key()
        {
            return id;
        }

        protected override void Decode(string[] fields)
        {
            id = short.Parse(fields[0]);
            iconID = int.Parse(fields[1]);
        }
    }
}
