using UnityEngine;
using Assets.Core.ResMgr;

namespace Assets.GameLogic.GameStates
{
    /// <summary>
    /// 预加载状态：进入时向更新服务器检查游戏数据。
    /// </summary>
    public class PreloadState : GameBaseState
    {
        public override void Enter()
        {
            base.Enter();
            BundleOnlineLoader.Instance.onGameDataFetched = OnGameDataFetched;
            BundleOnlineLoader.Instance.FetchGameData();
        }

        private void OnGameDataFetched(GameDataFetchState nState)
        {
            Debug.Log("PreloadState game data " + nState);
        }
    }
}
