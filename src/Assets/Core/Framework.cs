/*
 * Gathers screen setup and the scene and state managers into one lifecycle: Initialize once,
 * Update every frame, Dispose at shutdown.
 */
using UnityEngine;
using Assets.Core.DataManager;

namespace Assets.Core
{
    // 框架类
    public class Framework
    {
        // 构造函数
        public Framework()
        {

        }

        ///////////////////////////公共函数成员////////////////////////////////

        // 框架初始化
        public void Initialize()
        {
            // 约定的参数
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
			// Enabling landscape rotation, setting landscape-left, then disabling all rotation
			// locks the screen to landscape left.
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown  = false;
            // 状态管理器
            StateManager.Instance.Intialize();

        }

		/// <summary>
		/// Scenes update before states each frame.
		/// </summary>
		public void Update()
		{
			//场景管理器管理
			SceneManager.Instance.Update();
			// 状态管理器更新
			StateManager.Instance.Update();
		}
        // 销毁框架
        public void Dispose()
        {
            // Only the state manager is torn down here.
            StateManager.Instance.Dispose();
        }
    }
}
