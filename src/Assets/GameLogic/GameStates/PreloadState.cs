/*
 * On entry it installs the fetched-data callback, then starts a coroutine that waits for UrlMgr to
 * initialize and only afterwards asks BundleOnlineLoader to fetch game data.
 */
using System.Collections;
using UnityEngine;
using Assets.Core.ResMgr;

namespace Assets.GameLogic.GameStates
{
    /// <summary>
    /// 预加载状态：进入时读取更新服务器的版本页（动态数据开关），再检查游戏数据。
    /// </summary>
    public class PreloadState : GameBaseState
    {
        public override void Enter()
        {
            base.Enter();
            // Set before the fetch starts, so no reply can arrive while no callback is in place.
            BundleOnlineLoader.Instance.onGameDataFetched = OnGameDataFetched;
            // The state is not a MonoBehaviour, so the coroutine runs on ResourceMgr.
            ResourceMgr.Instance.RunTask(FetchGameData());
        }

        private IEnumerator FetchGameData()
        {
            yield return ResourceMgr.Instance.StartCoroutine(UrlMgr.Instance.Init());
            BundleOnlineLoader.Instance.FetchGameData();
        }

        private void OnGameDataFetched(GameDataFetchState nState)
        {
            // The outcome is only logged.
            Debug.Log("PreloadState game data " + nState);
        }
    }
}
