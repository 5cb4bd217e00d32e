/*
 * LoadScene remembers the target and shows the loading panel. Update, when called each frame,
 * polls until Unity reports that scene as loaded, then hides the panel and clears the target.
 */
using UnityEngine;

namespace Assets.Core
{
    /// <summary>
    /// 场景管理器：切换场景时显示加载界面，场景加载完成后关闭。
    /// </summary>
    public class SceneManager : Module<SceneManager>
    {
        private string _loadingScene;

        public void LoadScene(string name)
        {
            _loadingScene = name;
            if (SceneLoading.Instance != null)
            {
                SceneLoading.Instance.Show(true);
            }
            Application.LoadLevel(name);
        }

        public void Update()
        {
            // Loading the scene that is already current hides the panel on the next Update.
            if (_loadingScene != null && Application.loadedLevelName == _loadingScene)
            {
                Debug.Log("Scene loaded: " + _loadingScene);
                _loadingScene = null;
                if (SceneLoading.Instance != null)
                {
                    SceneLoading.Instance.Show(false);
                }
            }
        }
    }
}
