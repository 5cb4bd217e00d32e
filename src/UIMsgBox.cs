/*
 * Show fills the message and button texts, sets how many buttons are visible, and keeps the
 * callback and custom data. A button or a focus-losing press then hides the box and hands one
 * result to that callback.
 */
using UnityEngine;

/// <summary>
/// 通用消息框：一个或两个按钮，结果交给 Show 时传入的回调。
/// </summary>
public class UIMsgBox : MonoBehaviour
{
	public enum ResultID
	{
		YES,
		NO,
		CANCEL
	}

	public enum HideType
	{
		Manual,
		LoseFocus,
		TimeOut
	}
	public HideType BoxHideType { get; set; }

	public enum ButtonType
	{
		OK,
		YESNO
	}

	public struct Result
	{
		public ResultID ResultID;
		public object CustomData;
	}

	public delegate void OnMsgBoxResult(Result result);

	public UILabel MsgLabel;
	public UILabel[] ButtonLabels;		// 按钮上的文字

	private OnMsgBoxResult _callback;
	private object _customData;

	public void Show(string text, ButtonType type, OnMsgBoxResult callback, object customData, string button1, string button2, string button3)
	{
		gameObject.SetActive(true);
		MsgLabel.text = text;
		// Only three texts exist, so more than three button labels would index past this array.
		string[] texts = { button1, button2, button3 };
		for (int i = 0; i < ButtonLabels.Length; ++i)
		{
			ButtonLabels[i].text = texts[i];
			// Label i is shown while i is at most the type: OK (0) shows only the first label and
			// YESNO (1) shows the first two, so the third is never shown.
			ButtonLabels[i].gameObject.SetActive(i <= (int)type);
		}
		_callback = callback;
		_customData = customData;
	}

	void OnPress(bool isDown)
	{
		// With LoseFocus, a press down counts as CANCEL.
		if (BoxHideType == HideType.LoseFocus && isDown)
		{
			SendResult(ResultID.CANCEL);
		}
	}

	private void OnButton1Click()
	{
		SendResult(ResultID.YES);
	}

	private void OnButton2Click()
	{
		SendResult(ResultID.NO);
	}

	// 先关闭再回调，回调里可以再次打开消息框
	private void SendResult(ResultID resultID)
	{
		gameObject.SetActive(false);
		// Every result resets the hide type to LoseFocus for the next box.
		BoxHideType = HideType.LoseFocus;
		// The callback is taken out and cleared first, so a second result does not call it again,
		// and a Show made inside the callback keeps its own callback.
		OnMsgBoxResult callback = _callback;
		_callback = null;
		if (callback != null)
		{
			Result result = new Result();
			result.ResultID = resultID;
			result.CustomData = _customData;
			callback(result);
		}
	}
}
