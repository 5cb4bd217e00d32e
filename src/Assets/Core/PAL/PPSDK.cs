/*
 * Adds two callbacks: a passed update check opens login, and log-off is handled as a logout.
 */
namespace Assets.Core.PAL
{
    // PP 登录适配器
    public class PPSDK : XiaoMiSDK
    {
        // 更新检查通过后显示登录
        public void OnUpdatePass()
        {
            ShowSDKLogin();
        }

        public void OnLogOff()
        {
            OnLogout();
        }
    }
}
