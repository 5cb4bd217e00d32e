/*
 * Gives the module one pet manager, created together with the module and reached through its
 * public field.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.MiracleModule
{
    // 奇迹（宠物）模块
    public class MiracleMgr : Module<MiracleMgr>
    {
        public MiraclePetMgr PetMgr = new MiraclePetMgr();
    }
}
