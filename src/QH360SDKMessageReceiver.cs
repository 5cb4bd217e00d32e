/*
 * Receives 360 SDK callbacks. A token-info message is parsed into a QH360TokenInfo, kept on the
 * receiver and read through TokenInfo. A user-info message is forwarded as the login response to a
 * QH360SDK. Awake registers the first instance as the static Instance so other code can reach the
 * stored token.
 */
using UnityEngine;
using Assets.Core.PAL;

public class QH360SDKMessageReceiver : MonoBehaviour
{
    /// <summary>
    /// Set by the first receiver to wake; later receivers leave it unchanged.
    /// </summary>
    static public QH360SDKMessageReceiver Instance;
    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }
    void Start()
    {
    }
    /// <summary>
    /// Stays null until a non-empty token message arrives; an empty or null message keeps the
    /// previous value.
    /// </summary>
    QH360TokenInfo _tokenInfo;
    public QH360TokenInfo TokenInfo
    {
        get
        {
            return _tokenInfo;
        }
    }
    void QH360SDKsetTokenInfo(string result)
    {
        Debug.Log("360sdk call back TokenInfo");
        Debug.Log(result);
        if (!string.IsNullOrEmpty(result))
        {
            Debug.Log("360sdk call back TokenInfo");
            // Each non-empty message replaces the stored token as a whole.
            _tokenInfo = new QH360TokenInfo(result);
        }
    }
    void QH360SDKsetUserInfo(string result) {
        Debug.Log("360sdk call back useinfo");
        Debug.Log(result);
        // Empty or null user info is dropped before the SDK lookup, so OnLoginRsp never sees it.
        if (!string.IsNullOrEmpty(result))
        {
            QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
            if (sdk != null)
            {
                sdk.OnLoginRsp(result);
                Debug.Log(result);
            }
             
        }
    }

    void QH360SDKClear()
    {
        
    }

    // 自动注册回调
    void kDJPlatformRegResultNotification(string noti)
    {
        Debug.Log("kDJPlatformRegResultNotification");
    }

    // 登录回调
    void kDJPlatformLoginResultNotification(string noti)
    {
        Debug.Log("kDJPlatformLoginResultNotification");
    }

    void kDJPlatformLoginGiveupNotification(string noti)
    {
        QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
        if (sdk != null) { }
        Debug.Log("kDJPlatformLoginGiveupNotification");
    }

    // 退出回调
    void kDJPlatformLogotResultNotification(string noti)
    {
        QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
        if (sdk != null) { }
    }

    //游戏内能够获得用户信息
    void kDJPlatformReadMemberInfoResultNotification(string noti)
    {
        QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
        if (sdk != null) { }
        Debug.Log("kDJPlatformReadMemberInfoResultNotification");
    }

    //个人中心关闭调用
    void kDJPlatformMemberCenterCloseNotification(string noti)
    {
        QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
        if (sdk != null) { }
        Debug.Log("kDJPlatformMemberCenterCloseNotification");
    }
    //支付结果回调
    void kDJPlatformPaymentResultNotification(string noti) { 
    
    }
    //取消支付
    void kdjPlatformPaymentGiveupNotification(string noti) {
        Debug.Log("kdjPlatformPaymentGiveupNotification");
    }

    
}
