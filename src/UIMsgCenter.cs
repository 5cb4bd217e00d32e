/*
 * Static entry points for feedback. Notify and SystemNotify always log, and write to labels only
 * when an instance exists. WaitForNetMsg arms a single static wait, and a new call replaces the
 * one in progress. OnNetMsg clears the wait when the matching id arrives, while Update shows the
 * mask after the delay or reports the timeout.
 */
using UnityEngine;

/// <summary>
/// 消息中心：飘字提示、系统频道消息、通用消息框，以及等待服务器回包时的遮罩。
/// </summary>
public class UIMsgCenter : MonoBehaviour
{
	public static UIMsgCenter Instance = null;

	public UIMsgBox MessageBox;
	public UILabel NoticeLabel;		// 飘字
	public UILabel SystemLabel;		// 系统频道
	public GameObject WaitBlock;	// 等待回包的遮罩

	/// <summary>
	/// -1 means nothing is awaited.
	/// </summary>
	private static int _waitMsgID = -1;
	private static float _waitStart;
	private static float _waitDelay;
	private static float _waitTimeout;

	void Awake()
	{
		Instance = this;
	}

	public static void Notify(string msg)
	{
		Notify(msg, false);
	}

	// warning 时用红字
	public static void Notify(string msg, bool warning)
	{
		Debug.Log("Notify: " + msg);
		if (Instance != null)
		{
			Instance.NoticeLabel.text = msg;
			Instance.NoticeLabel.color = warning ? new Color(1f, 0f, 0f) : new Color(1f, 1f, 1f);
		}
	}

	public static void SystemNotify(string msg)
	{
		SystemNotify(msg, false);
	}

	public static void SystemNotify(string msg, bool warning)
	{
		Debug.Log("SystemNotify: " + msg);
		if (Instance != null)
		{
			// Text is appended, so the channel grows with every message, and a warning is wrapped
			// in NGUI's red colour tags.
			Instance.SystemLabel.text += (warning ? "[ff0000]" + msg + "[-]" : msg) + "\n";
		}
	}

	/// <summary>
	/// 等待 id 的回包：delay 秒后显示遮罩，timeout 秒仍未收到则提示超时。
	/// </summary>
	public static void WaitForNetMsg(int id, float delay, float timeout)
	{
		_waitMsgID = id;
		_waitStart = Time.time;
		_waitDelay = delay;
		_waitTimeout = timeout;
	}

	// 收到回包
	public static void OnNetMsg(int id)
	{
		// A reply with any other id leaves the wait running.
		if (id == _waitMsgID)
		{
			StopWait();
		}
	}

	void Update()
	{
		// Update is an instance method, so with no instance the timeout never fires.
		if (_waitMsgID < 0)
		{
			return;
		}
		float waited = Time.time - _waitStart;
		// The timeout is checked first. With delay 0.5 and timeout 10, the mask shows at 0.5 s and
		// the timeout notice appears at 10 s. If the timeout is not above the delay, the mask
		// never shows.
		if (waited >= _waitTimeout)
		{
			StopWait();
			Notify(Localization.GetString("net_timeout"), true);
		}
		else if (waited >= _waitDelay && !WaitBlock.activeSelf)
		{
			WaitBlock.SetActive(true);
		}
	}

	private static void StopWait()
	{
		_waitMsgID = -1;
		// Static, so the wait is cleared even when no instance exists.
		if (Instance != null)
		{
			Instance.WaitBlock.SetActive(false);
		}
	}
}
