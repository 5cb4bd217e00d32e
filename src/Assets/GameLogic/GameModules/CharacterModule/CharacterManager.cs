/*
 * Loads the role base parameter table the first time the singleton is used and exposes it along
 * with the master GameObject and an icon-name helper.
 */
using UnityEngine;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    /// <summary>
    /// 角色管理：角色基础参数表和主角（服务器创建主角后设置 Master）。
    /// </summary>
    public class CharacterManager : Module<CharacterManager>
    {
        public DataManager<RoleBaseParam> _roleData = new DataManager<RoleBaseParam>();
        public GameObject Master = null;

        public CharacterManager()
        {
            _roleData.Load("Data/RoleBaseParam");
        }

        public Player MasterPlayer()
        {
            // Null while Master is unset or has no Player component.
            return Master != null ? Master.GetComponent<Player>() : null;
        }

        public RoleBaseParam GetPlayerData(short baseID)
        {
            return _roleData.GetData(baseID) as RoleBaseParam;
        }

        // 头像图集里的图名
        public static string GetCharacterIcon(int iconID)
        {
            // An iconID of 12 gives "head_12".
            return "head_" + iconID;
        }
    }
}
