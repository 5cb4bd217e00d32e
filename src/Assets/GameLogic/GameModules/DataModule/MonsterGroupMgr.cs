/*
 * Loads Data/MonsterGroupData once, when the singleton is first created, and returns rows by short
 * id cast to MonsterGroupData.
 */
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.DataModule
{
    // 怪物组表
    public class MonsterGroupMgr : Module<MonsterGroupMgr>
    {
        private DataManager<MonsterGroupData> _data = new DataManager<MonsterGroupData>();

        public MonsterGroupMgr()
        {
            _data.Load("Data/MonsterGroupData");
        }

        public MonsterGroupData GetMonsterGroupData(short id)
        {
            return _data.GetData(id) as MonsterGroupData;
        }
    }
}
