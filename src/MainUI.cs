/*
 * Main screen holder that exposes the last woken instance and its button controller.
 */
using UnityEngine;

/// <summary>
/// 主界面
/// </summary>
public class MainUI : MonoBehaviour
{
	public static MainUI Instance = null;

	public MainUIButtonController ButtonController;

	void Awake()
	{
		Instance = this;
	}
}
