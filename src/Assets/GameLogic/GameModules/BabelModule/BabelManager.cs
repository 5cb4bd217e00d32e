/*
 * Loads its own copy of Data/RoleBaseParam when the singleton is first created, separate from the
 * table CharacterManager loads.
 */
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.BabelModule
{
    // 通天塔管理：创建时加载角色基础参数表
    public class BabelManager : Module<BabelManager>
    {
        public DataManager<RoleBaseParam> _roleData = new DataManager<RoleBaseParam>();

        public BabelManager()
        {
            _roleData.Load("Data/RoleBaseParam");
        }
    }
}
