/*
 * Fighter with dynamic role info, which buddy lookups match by role id, and a head bar.
 */
using CProto;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    // 玩家角色（主角和同伴）
    public class Player : FightBase
    {
        public RoleDynamicInfo RoleDynamicInfo = new RoleDynamicInfo();
        public CharacterBar CharacterBar;
    }
}
