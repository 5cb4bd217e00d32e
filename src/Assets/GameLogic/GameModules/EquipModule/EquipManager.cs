/*
 * Loads Data/ItemData into a public table the first time the EquipManager singleton is used.
 */
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.EquipModule
{
    // 装备管理：创建时加载物品表
    public class EquipManager : Module<EquipManager>
    {
        public DataManager<ItemData> _itemData = new DataManager<ItemData>();

        public EquipManager()
        {
            _itemData.Load("Data/ItemData");
        }
    }
}
