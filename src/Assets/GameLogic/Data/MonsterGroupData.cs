/*
 * Monster group row keyed by a short id; the remaining five columns are read in fixed order as a
 * name and four integers.
 */
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    // 怪物组表：id、名字、等级、战斗力、军衔、头像
    public class MonsterGroupData : DataBase
    {
        public short id;
        public string name;
        public int level;
        public int fightPower;
        public int rank;
        public int iconID;

        public override object Key()
        {
            return id;
        }

        protected override void Decode(string[] fields)
        {
            // Needs at least six fields, or fields[5] throws IndexOutOfRangeException. short.Parse
            // throws for ids above 32767.
            id = short.Parse(fields[0]);
            name = fields[1];
            level = int.Parse(fields[2]);
            fightPower = int.Parse(fields[3]);
            rank = int.Parse(fields[4]);
            iconID = int.Parse(fields[5]);
        }
    }
}
