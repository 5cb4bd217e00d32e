/*
 * Keeps buddies in a list; GetBuddyByRoleID returns the first buddy whose dynamic info has that
 * role id, or null.
 */
using System.Collections.Generic;
using Assets.GameLogic.GameModules.CharacterModule;

namespace Assets.GameLogic.GameModules.BuddyModule
{
    // 同伴队伍
    public class BuddyTeam
    {
        public List<Player> Buddies = new List<Player>();

        public Player GetBuddyByRoleID(uint roleID)
        {
            return Buddies.Find(buddy => buddy.RoleDynamicInfo.m_dwRoleID == roleID);
        }
    }
}
