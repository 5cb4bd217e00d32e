namespace Assets.Core.PAL
{
    // NGame 登录适配器
    public class NGameSDK : XiaoMiSDK
    {
        /// <summary>
        /// loginRsp 是 "令牌|用户信息"，用户信息为 "uid=..&amp;nickName=.."，令牌作为会话。
        /// </summary>
        public new void OnLoginRsp(string loginRsp)
        {
            int split = loginRsp.IndexOf('|');
            base.OnLoginRsp(loginRsp.Substring(split + 1) + "&session=" + loginRsp.Substring(0, split));
        }
    }
}
