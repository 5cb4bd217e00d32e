/*
 * UserPayInfo holds three payment strings. YingYongBaoSDK implements SDKInterface on top of native
 * calls through YingYongBaoInterface. When not logged in, LoginSDKAccount starts either the SDK
 * login view or a login without a view, depending on isReLoginSDk. When already logged in, it
 * reports success at once. OnLonginRsp stores every login field, sets LoginStatus, and makes the
 * matching account current while keeping the current server. If the game or role-creation state is
 * active, it reports a login-status change. Logout calls the native logout, installs a blank
 * account and returns to the login UI.
 */
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using UnityEngine;

namespace Assets.Core.PAL
{
    public class UserPayInfo
    {
        public string extend;
        public string amt;
        public string price;

        public override string ToString()
        {
            // Pairs are joined with no separator between them; for example extend "a", amt "1",
            // price "6" gives "extend=aamt=1price=6".
            return "extend=" + extend + "amt=" + amt + "price=" + price;
        }
    }

    public class YingYongBaoSDK : SDKInterface
    {
        protected SDKInitCallBack _initCallBack;
        protected SDKLoginBack _loginCallBack;
        public bool LoginStatus = false;
        public bool isReLoginSDk = false;
        /// <summary>
        /// Only the log line is guarded; Init still calls the callback with success on every call.
        /// </summary>
        private bool AlreadyInited = false; //防止多次初始化 

        //YingYongBao Member Info
        public string openId_;
        public string userId_;
        public string pf_;
        public string pfKey_;
        public string accessToken_;
        public string payToken_;
        public string gameAccessTicket_;
        public string nickName_;
        public UserPayInfo userpayInfo;

        public void Init(SDKInitCallBack initcallback)
        {
            if (!AlreadyInited)
            {
                AlreadyInited = true;
                Debug.Log("YingYongBaoSDK Init");
            }
            _initCallBack = initcallback;
            _initCallBack(true, string.Empty);
        }

        public void PreLoginUI(SDKPreLoginUICallBack callback)
        {
            // Reports success immediately with a single-space message.
            callback(true, " ");
        }

        public void SetUIState(LoginUI.LoginUIState state)
        {
            Debug.Log("YingYongBaoSDK SetUIState=" + state);
            LoginUI.Instance.MainLogin.ShowUI(false);
            LoginUI.Instance.ServerList.ShowUI(false);
            LoginUI.Instance.AccountList.ShowUI(false);
            LoginUI.Instance.AccountLogin.ShowUI(false);
            LoginUI.Instance.LoginState.ShowUI(false);

            switch (state)
            {
                case LoginUI.LoginUIState.Login:
                    LoginUI.Instance.MainLogin.ShowUI(true);
                    break;
                case LoginUI.LoginUIState.ServerList:
                    LoginUI.Instance.ServerList.ShowUI(true);
                    break;
                // AccountList opens the logout prompt, or the SDK login when not logged in,
                // instead of showing a panel.
                case LoginUI.LoginUIState.AccountList:
                    ShowSwitchAccount();
                    break;
                case LoginUI.LoginUIState.AccountLogin:
                    LoginUI.Instance.AccountLogin.ShowUI(true);
                    break;
                case LoginUI.LoginUIState.ShowState:
                    LoginUI.Instance.LoginState.ShowUI(true);
                    break;
            }
        }

        public string GetSDKName()
        {
            return "YingYongBao";
        }

        /// <summary>
        /// When not logged in, only nType is set to -1. When logged in, the name comes from openId_
        /// and the display name from nickName_.
        /// </summary>
        public void GetGameAccount(ref GameAccount account)
        {
            if (LoginStatus)
            {
                account.AccountName = openId_;
                account.DisplayName = nickName_;
                account.Temp = false;
                account.nType = 42;
                account.RememberPW = true;
                Debug.Log("YingYongBaoSDK " + account.AccountName);
            }
            else
                account.nType = -1;
        }

        public string GetUIN()
        {
            return openId_;
        }

        public void LoginGameAccount(ref GameAccount account)
        {
            account.State = GameAccount.NetState.Done;
            account.LastResult = GameAccount.NetResult.Success;
            account.Ticket = "1";
            // The ticket ends up as gameAccessTicket_, because the "1" is overwritten.
            account.Ticket = gameAccessTicket_;
        }

        public void ShowSDKLogin()
        {
            YingYongBaoInterface.U3DYingYongBaoLogin();
        }

        public void LoginSDKAccount(SDKLoginBack loginCallBack)
        {
            _loginCallBack = loginCallBack;
            if (LoginStatus)
            {
                if (_loginCallBack != null)
                {
                    _loginCallBack(true, string.Empty);
                }
                _loginCallBack = null;
            }
            else
            {
                // isReLoginSDk chooses between the login with the SDK's view and the login without
                // a view.
                if (isReLoginSDk)
                {
                    ShowSDKLogin();
                }
                else
                {
                    YingYongBaoInterface.U3DYingYongBaoLoginWithoutView();
                }
            }
        }

        public void OnLonginRsp(string openId, string userId, string pf, string pfKey, string accessToken,
            string payToken, string gameAccessTicket, string nickName)
        {
            Debug.Log("YingYongBaoSDK OnLoginRsp: ");
            openId_ = openId;
            userId_ = userId;
            pf_ = pf;
            pfKey_ = pfKey;
            accessToken_ = accessToken;
            payToken_ = payToken;
            gameAccessTicket_ = gameAccessTicket;
            nickName_ = nickName;

            // LoginStatus is set before GetGameAccount, so the account is filled from the fields
            // stored just above.
            LoginStatus = true;
            if (GameOnlineManager.Instance != null)
            {
                string UserName = openId_;
                var ac = GameOnlineManager.Instance.AccountManager.GetAccountByName(UserName);
                if (ac == null)
                {
                    ac = new GameAccount();
                }
                GetGameAccount(ref ac);

                // The placeholder with an empty IP is replaced by the current server. When that
                // server has a non-empty IP, its ID is recorded as the account's recent server and
                // it is set as current again.
                GameServer RecentServer = new GameServer();
                RecentServer.IP = string.Empty;
                if (GameOnlineManager.Instance != null)
                {
                    RecentServer = GameOnlineManager.Instance.ServerManager.CurrentServer;
                }
                GameOnlineManager.Instance.AccountManager.CurrentAccount = ac;
                if (GameOnlineManager.Instance != null && RecentServer.IP != string.Empty)
                {
                    GameOnlineManager.Instance.AccountManager.CurrentAccount.RecentServer = RecentServer.ID;
                    GameOnlineManager.Instance.ServerManager.CurrentServer = RecentServer;
                }
                // If the player is already in the game or creating a role, a fresh login response
                // is reported through NotifyLoginOut with the "sdk_loginstatuschange" key.
                if (StateManager.Instance.ContainState("InGameState") ||
                    StateManager.Instance.ContainState("CreateRoleState"))
                {
                    GameOnlineManager.Instance.NotifyLoginOut("sdk_loginstatuschange", true);
                }
            }
            LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
            _loginCallBack = null;
        }

        private void ShowSwitchAccount()
        {
            UIMsgCenter.Instance.MessageBox.BoxHideType = UIMsgBox.HideType.Manual;
            UIMsgBox.ButtonType type = UIMsgBox.ButtonType.YESNO;
            if (!LoginStatus)
            {
                ShowSDKLogin();
                return;
            }
            // The prompt's buttons are labelled from the "no" and "yes" strings, and ReLoginSdk
            // handles the result.
            UIMsgCenter.Instance.MessageBox.Show(
                Localization.GetString("preload_iflogout"),
                type,
                OnSwitchAcc,
                null,
                Localization.GetString("no"),
                Localization.GetString("yes"),
                string.Empty);
        }

        private void OnSwitchAcc(UIMsgBox.Result result)
        {
            ReLoginSdk(result);
        }

        public void ReLoginSdk(UIMsgBox.Result result)
        {
            Debug.Log("-->ReLoginSdk");
            // A NO result logs out and reopens the SDK login view; any other result returns to the
            // login UI.
            if (result.ResultID == UIMsgBox.ResultID.NO)
            {
                Logout();
                ShowSDKLogin();
                return;
            }
            else
            {
                LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
                return;
            }
        }

        public void Logout()
        {
            // LoginStatus is cleared before GetGameAccount, so the new account only gets nType -1.
            // CurrentAccount must already be set, because its New flag is copied.
            LoginStatus = false;

            YingYongBaoInterface.U3DYingYongBaoLogout();
            GameAccount acc = new GameAccount();
            GetGameAccount(ref acc);
            if (GameOnlineManager.Instance != null)
            {
                acc.New = GameOnlineManager.Instance.AccountManager.CurrentAccount.New;
                GameOnlineManager.Instance.AccountManager.CurrentAccount = acc;
            }
            LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
        }
    }
}
