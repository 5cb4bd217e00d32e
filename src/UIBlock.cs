/*
 * Shows or hides a UI block so that the OnUIToggle message is always sent while the object is
 * active: it is switched on before the message when showing, and off only after it when hiding.
 */
using UnityEngine;

/// <summary>
/// 界面块：ShowUI 显示或隐藏自己，并把自己作为参数发送 OnUIToggle 给同一物体上的脚本。
/// </summary>
public class UIBlock : MonoBehaviour
{
	public bool Opened = false;
	public bool KeepInStack = true;		// 打开别的界面时是否留在界面栈里

	public void ShowUI(bool show)
	{
		Opened = show;
		if (show)
		{
			gameObject.SetActive(true);
		}
		// Unity does not deliver SendMessage to inactive objects, so this order lets receivers
		// hear both opening and closing.
		SendMessage("OnUIToggle", this, SendMessageOptions.DontRequireReceiver);
		if (!show)
		{
			gameObject.SetActive(false);
		}
	}
}
