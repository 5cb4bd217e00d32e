/*
 * Singleton holding the one buddy team shared by all callers.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.BuddyModule
{
    // 同伴模块
    public class BuddyManager : Module<BuddyManager>
    {
        public BuddyTeam BuddyTeam = new BuddyTeam();
    }
}
