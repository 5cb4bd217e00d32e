/*
 * Loads Data/TreasureData when the singleton is first created and looks up rows by short id,
 * matching the boxed key that TreasureData returns.
 */
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.DataModule
{
    // 宝箱表
    public class TreasureDataManager : Module<TreasureDataManager>
    {
        private DataManager<TreasureData> _data = new DataManager<TreasureData>();

        public TreasureDataManager()
        {
            _data.Load("Data/TreasureData");
        }

        public TreasureData GetTreasureData(short id)
        {
            return _data.GetData(id) as TreasureData;
        }
    }
}
