namespace Assets.Core.PAL
{
    // 同步推登录适配器：消息与 91 相同
    public class TBSDK : Nd91SDK
    {
    }
}
