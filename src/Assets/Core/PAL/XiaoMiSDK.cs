/*
 * Implements SDKInterface for a login SDK whose login response arrives as a URL-parameter-style
 * string. LoginSDKAccount stores a callback, then either reports success at once when already
 * logged in or shows the login UI. OnLoginRsp parses uid, session and nickName, sets LoginStatus,
 * fires and clears the callback, and makes a matching or new GameAccount current. GetGameAccount
 * and LoginGameAccount copy the parsed fields into an account: the uid becomes the name and the
 * session becomes the ticket. OnLogout clears LoginStatus and installs a blank account that keeps
 * the previous New flag.
 */
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.GameOnlineModule;
using UnityEngine;

namespace Assets.Core.PAL
{
    public class XiaoMiSDK : SDKInterface
    {
        protected SDKInitCallBack _initCallBack;
        protected SDKLoginBack _loginCallBack;
        public bool LoginStatus = false;
        /// <summary>
        /// Set on the first Init; Init reports success on every call, whether or not it was already
        /// set.
        /// </summary>
        protected bool _bAlreadyInited;

        private string _uid;
        private string _nickName;
        private string _session;

        public string GetSDKName()
        {
            return "xiaomi";
        }

        public void Init(SDKInitCallBack initcallback)
        {
            _initCallBack = initcallback;
            if (!_bAlreadyInited)
            {
                _bAlreadyInited = true;
            }
            _initCallBack(true, string.Empty);
        }

        public void PreLoginUI(SDKPreLoginUICallBack callback)
        {
        }

        /// <summary>
        /// When not logged in, only nType is set to -1 and the other fields keep their values.
        /// </summary>
        public void GetGameAccount(ref GameAccount account)
        {
            if (LoginStatus)
            {
                var accName = _uid;
                var nickName = _nickName;
                account.DisplayName = nickName;
                account.AccountName = accName;
                account.Temp = false;
                account.nType = 10;
                Debug.Log("XiaoMiSDK accName" + account.AccountName + " nickName " + nickName);
                account.RememberPW = true;
            }
            else
                account.nType = -1;
        }

        /// <summary>
        /// All five panels are hidden first, so exactly one panel, or none, is visible after the
        /// switch.
        /// </summary>
        public void SetUIState(LoginUI.LoginUIState state)
        {
            Debug.Log("xiaomi SetUIState" + state);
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
                case LoginUI.LoginUIState.AccountList:
                    // AccountList shows no panel of its own: it opens the switch-account prompt,
                    // then asks LoginUI to go to the Login state.
                    ShowSwitchAccount();
                    LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
                    break;
                case LoginUI.LoginUIState.AccountLogin:
                    LoginUI.Instance.AccountLogin.ShowUI(true);
                    break;
                case LoginUI.LoginUIState.ShowState:
                    LoginUI.Instance.LoginState.ShowUI(true);
                    break;
            }
        }

        public string GetUIN()
        {
            return _uid;
        }

        /// <summary>
        /// Each field is looked up by key in the response string, and the results are stored for
        /// GetGameAccount, GetUIN and LoginGameAccount.
        /// </summary>
        private void SetMemberInfo(string infoStr)
        {
            _uid = DRAVEVANHelper.ParseUrlParaByKey(infoStr, "uid");
            _session = DRAVEVANHelper.ParseUrlParaByKey(infoStr, "session");
            _nickName = DRAVEVANHelper.ParseUrlParaByKey(infoStr, "nickName");
            Debug.Log("SetMemberInfo uid " + _uid + " nickName " + _nickName);
        }

        public void OnLoginRsp(string loginRsp)
        {
            SetMemberInfo(loginRsp);
            LoginStatus = true;
            if (_loginCallBack != null)
            {
                if (LoginStatus)
                {
                    _loginCallBack(true, string.Empty);
                }
                else
                {
                    _loginCallBack(false, Localization.GetString("preload_retry"));
                }
            }

            if (GameOnlineManager.Instance != null)
            {
                string UserName = _uid;
                // The saved account whose name equals the uid is reused if one exists; otherwise a
                // new one is made. Either way it is filled from the parsed fields.
                var ac = GameOnlineManager.Instance.AccountManager.GetAccountByName(UserName);
                if (ac == null)
                {
                    ac = new GameAccount();
                }
                GetGameAccount(ref ac);
                GameOnlineManager.Instance.AccountManager.CurrentAccount = ac;
            }
            // Cleared so that a later response does not invoke the same callback again.
            _loginCallBack = null;
        }

        public void LoginSDKAccount(SDKLoginBack loginCallBack)
        {
            _loginCallBack = loginCallBack;
            // When already logged in, the callback gets success immediately and is dropped.
            // Otherwise it stays stored until OnLoginRsp fires it.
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
                ShowSDKLogin();
            }
        }

        public void LoginGameAccount(ref GameAccount account)
        {
            account.State = GameAccount.NetState.Done;
            account.LastResult = GameAccount.NetResult.Success;
            account.Ticket = "1";
            // The ticket ends up as the session from the login response, because the "1" is
            // overwritten.
            account.Ticket = _session;
        }

        public void ShowSDKLogin()
        {
            if (LoginUI.Instance != null)
            {
                Debug.Log("LoginUI.Instance not null");
                LoginUI.Instance.SetUIState(LoginUI.LoginUIState.Login);
            }
            else
            {
                Debug.Log("LoginUI.Instance null");
            }
        }

        private void ShowSwitchAccount()
        {
            UIMsgCenter.Instance.MessageBox.BoxHideType = UIMsgBox.HideType.Manual;
            UIMsgBox.ButtonType type = UIMsgBox.ButtonType.YESNO;
            // When not logged in, the login UI is shown instead of the prompt.
            if (!LoginStatus)
            {
                ShowSDKLogin();
                return;
            }
            UIMsgCenter.Instance.MessageBox.Show(
                Localization.GetString("preload_account_default"),
                type,
                OnSwitchAcc,
                null,
                Localization.GetString("preload_switchacc"),
                Localization.GetString("preload_logout"),
                string.Empty);
        }

        private void OnSwitchAcc(UIMsgBox.Result result)
        {
            // A NO result calls Logout; any other result returns to the login UI.
            if (result.ResultID == UIMsgBox.ResultID.NO)
            {
                Logout();
            }
            else
            {
                ShowSDKLogin();
            }
        }

        public void Logout()
        {
        }

        public void OnLogout()
        {
            // LoginStatus is cleared first, so GetGameAccount only marks the new account with
            // nType -1. CurrentAccount must already be set, because its New flag is copied.
            LoginStatus = false;
            GameAccount acc = new GameAccount();
            GetGameAccount(ref acc);
            if (GameOnlineManager.Instance != null)
            {
                acc.New = GameOnlineManager.Instance.AccountManager.CurrentAccount.New;
                GameOnlineManager.Instance.AccountManager.CurrentAccount = acc;
            }
        }
    }
}
