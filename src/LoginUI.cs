/*
 * A login chain driven by callbacks. Start initializes the platform SDK; success opens its
 * pre-login step; success there runs the login; and a successful login builds the game account and
 * switches to the server list. Init and pre-login failures stop the chain silently, and only a
 * login failure shows its message. UI state changes are handed to the SDK.
 */
using UnityEngine;
using Assets.Core.PAL;
using Assets.GameLogic.GameModules.GameOnlineModule;

/// <summary>
/// 登录界面：初始化当前渠道的 SDK 并登录，各个面板由 SDK 按状态显示。
/// </summary>
public class LoginUI : MonoBehaviour
{
	public enum LoginUIState
	{
		Login,
		ServerList,
		AccountList,
		AccountLogin,
		ShowState
	}

	public static LoginUI Instance = null;

	public UIBlock MainLogin;
	public UIBlock ServerList;
	public UIBlock AccountList;
	public UIBlock AccountLogin;
	public UIBlock LoginState;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		PlatformAbstractLayer.Instance.SDK.Init(OnSDKInit);
	}

	public void SetUIState(LoginUIState state)
	{
		PlatformAbstractLayer.Instance.SDK.SetUIState(state);
	}

	// 登录按钮
	void OnLoginClick()
	{
		PlatformAbstractLayer.Instance.SDK.LoginSDKAccount(OnSDKLogin);
	}

	// 切换账号按钮
	void OnSwitchAccountClick()
	{
		SetUIState(LoginUIState.AccountList);
	}

	private void OnSDKInit(bool success, string msg)
	{
		Debug.Log("LoginUI SDK " + PlatformAbstractLayer.Instance.SDK.GetSDKName() + " init " + success);
		if (success)
		{
			PlatformAbstractLayer.Instance.SDK.PreLoginUI(OnPreLoginUI);
		}
	}

	private void OnPreLoginUI(bool success, string msg)
	{
		if (success)
		{
			OnLoginClick();
		}
	}

	// 平台账号登录后用它登录游戏，再选服务器；小米类适配器先回复登录再换当前账号，所以按平台账号名取账号并设为当前
	private void OnSDKLogin(bool success, string msg)
	{
		if (success)
		{
			SDKInterface sdk = PlatformAbstractLayer.Instance.SDK;
			// An account already saved under the platform UIN is reused; otherwise a blank one is
			// filled.
			GameAccount account = GameOnlineManager.Instance.AccountManager.GetAccountByName(sdk.GetUIN()) ?? new GameAccount();
			// Both calls take the account by ref, so the SDK may fill in or replace the object
			// before it becomes current.
			sdk.GetGameAccount(ref account);
			sdk.LoginGameAccount(ref account);
			// Set only after both SDK calls, so the current account carries what the SDK filled
			// in.
			GameOnlineManager.Instance.AccountManager.CurrentAccount = account;
			Debug.Log("LoginUI game account " + account.AccountName + " ticket " + account.Ticket);
			SetUIState(LoginUIState.ServerList);
		}
		else
		{
			UIMsgCenter.Notify(msg);
		}
	}
}
