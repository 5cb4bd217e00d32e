/*
 * Keeps the current map and the name of the battle scene to enter. Returning to the main city
 * loads the scene named by MainCityScene through SceneManager.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.Worldmap
{
    // 一张大地图
    public class WorldMap
    {
        public bool PvpScene;
    }

    /// <summary>
    /// 世界地图模块：当前地图、要进入的战斗场景、回主城。
    /// </summary>
    public class WorldmapModule : Module<WorldmapModule>
    {
        public const string MainCityScene = "MainCity";

        public WorldMap CurrentMap = new WorldMap();
        /// <summary>
        /// Null until something assigns it.
        /// </summary>
        public string BattleScene;

        public void WarpMainCity()
        {
            SceneManager.Instance.LoadScene(MainCityScene);
        }
    }
}
