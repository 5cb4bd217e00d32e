/*
 * A fighter that can switch every bar under it on or off in one call.
 */
using Assets.GameLogic.GameModules.CharacterModule;

namespace Assets.GameLogic.GameModules.MiracleModule
{
    // 宠物
    public class Pet : FightBase
    {
        // 显示或隐藏宠物身上所有的条
        public void showAllBar(bool show)
        {
            // Passing true also collects bars on inactive children, so bars hidden earlier can be
            // shown again.
            foreach (CharacterBar bar in GetComponentsInChildren<CharacterBar>(true))
            {
                bar.ShowBar(show);
            }
        }
    }
}
