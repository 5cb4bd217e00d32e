/*
 * Outcome codes for a game data update: finished, still downloading, or failed.
 */
namespace Assets.Core.ResMgr
{
    // 游戏数据更新结果
    public enum GameDataFetchState
    {
        GDS_OK,
        GDS_DOWNLOADING,
        GDS_ERR
    }
}
