/*
 * Callback delegate types and the adapter contract that each login channel implements; every
 * callback reports a success flag and a message.
 */
using Assets.GameLogic.GameModules.GameOnlineModule;

namespace Assets.Core.PAL
{
    public delegate void SDKInitCallBack(bool success, string msg);
    public delegate void SDKLoginBack(bool success, string msg);
    public delegate void SDKPreLoginUICallBack(bool success, string msg);

    /// <summary>
    /// 渠道登录适配器的公共接口，登录界面通过它初始化、登录和切换面板。
    /// </summary>
    public interface SDKInterface
    {
        string GetSDKName();
        void Init(SDKInitCallBack initcallback);
        void PreLoginUI(SDKPreLoginUICallBack callback);
        /// <summary>
        /// ref lets an adapter replace the caller's GameAccount object, not only fill in its
        /// fields.
        /// </summary>
        void GetGameAccount(ref GameAccount account);
        void SetUIState(LoginUI.LoginUIState state);
        string GetUIN();
        void LoginSDKAccount(SDKLoginBack loginCallBack);
        void LoginGameAccount(ref GameAccount account);
        void ShowSDKLogin();
        void Logout();
    }
}
