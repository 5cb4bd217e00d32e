/*
 * Neither switch keeps a field of its own: every get reads PlayerPrefs and every set writes it at
 * once, so a change is seen by the next read anywhere in the game.
 */
using UnityEngine;
using Assets.Core;

namespace Assets.GameLogic.GameModules.GameSettingModule
{
    /// <summary>
    /// 游戏设置：音效、音乐开关，保存在 PlayerPrefs，默认打开。
    /// </summary>
    public class GameSettingModule : Module<GameSettingModule>
    {
        public bool Effect
        {
            // Only a stored 1 reads as on, and any other stored number reads as off.
            get { return PlayerPrefs.GetInt("setting_effect", 1) == 1; }
            set { PlayerPrefs.SetInt("setting_effect", value ? 1 : 0); }
        }

        public bool Music
        {
            get { return PlayerPrefs.GetInt("setting_music", 1) == 1; }
            set { PlayerPrefs.SetInt("setting_music", value ? 1 : 0); }
        }
    }
}
