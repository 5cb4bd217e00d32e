/*
 * Shows or hides the button row and the chat table. Folding plays FoldTween forward, and unfolding
 * plays it backward.
 */
using UnityEngine;

/// <summary>
/// 主界面底部按钮和聊天窗口；折叠按钮时播放按钮栏的位移动画。
/// </summary>
public class MainUIButtonController : MonoBehaviour
{
	public GameObject Buttons;
	public GameObject ChatTable;
	public UITweener FoldTween;

	public void ShowButtons(bool show)
	{
		Buttons.SetActive(show);
	}

	public void ShowChatTable(bool show)
	{
		ChatTable.SetActive(show);
	}

	public void FoldButtons(bool fold)
	{
		FoldTween.Play(fold);
	}
}
