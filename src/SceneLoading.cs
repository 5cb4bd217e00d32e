/*
 * Show switches the panel and a flag together, so IsLoading reports the argument of the last call
 * to Show.
 */
using UnityEngine;

/// <summary>
/// 场景加载界面，SceneManager 切换场景时显示。
/// </summary>
public class SceneLoading : MonoBehaviour
{
	public static SceneLoading Instance = null;

	public GameObject Panel;

	private bool _loading = false;

	void Awake()
	{
		Instance = this;
	}

	public void Show(bool show)
	{
		_loading = show;
		Panel.SetActive(show);
	}

	public bool IsLoading()
	{
		return _loading;
	}
}
