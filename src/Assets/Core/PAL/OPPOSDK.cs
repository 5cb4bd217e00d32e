namespace Assets.Core.PAL
{
    // OPPO 登录适配器：登录回包（uid、session、nickName）与登出同小米
    public class OPPOSDK : XiaoMiSDK
    {
    }
}
