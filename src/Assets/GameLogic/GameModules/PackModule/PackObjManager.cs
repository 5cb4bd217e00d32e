/*
 * Loads all five tables once, in the constructor, so every file is read as soon as the module is
 * created. Later lookups only query the loaded managers, and only item data has a typed getter
 * here.
 */
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.PackModule
{
    /// <summary>
    /// 背包物品管理：创建时加载物品、装备、纹身、礼包、药品表。
    /// </summary>
    public class PackObjManager : Module<PackObjManager>
    {
        public DataManager<ItemData> _itemData = new DataManager<ItemData>();
        public DataManager<EquipData> _equipData = new DataManager<EquipData>();
        public DataManager<TattooData> _tattooData = new DataManager<TattooData>();
        public DataManager<GiftItemData> _giftItemData = new DataManager<GiftItemData>();
        public DataManager<DrugData> _drugData = new DataManager<DrugData>();

        public PackObjManager()
        {
            _itemData.Load("Data/ItemData");
            _equipData.Load("Data/EquipData");
            _tattooData.Load("Data/TattooData");
            _giftItemData.Load("Data/GiftItemData");
            _drugData.Load("Data/drugData");
        }

        public ItemData GetItemData(short id)
        {
            // The result is cast with as, so the caller gets null rather than a cast exception
            // when what GetData returns is not an ItemData.
            return _itemData.GetData(id) as ItemData;
        }
    }
}
