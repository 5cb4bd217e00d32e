/*
 * Maps PP SDK notifications onto a PPSDK. Both login variants pass their argument to OnLoginRsp,
 * update-pass and log-off call argument-free handlers, and the rest only log. Each forward is
 * skipped when the active SDK is not a PPSDK, and logging happens after the forward.
 */
using UnityEngine;
using Assets.Core.PAL;

public class PPMessageReceiver : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
    
    void PPClientLoginNotificationStr( string noti )
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        if (sdk != null) { sdk.OnLoginRsp(noti); }
        Debug.Log("PPSDK PPClientLoginNotificationStr: " + noti);
    }

    /// <summary>
    /// Forwarded exactly like the Str variant, with no conversion of the argument here.
    /// </summary>
    void PPClientLoginNotificationHex( string noti )
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        if (sdk != null) { sdk.OnLoginRsp(noti); }
        Debug.Log("PPSDK PPClientLoginNotificationHex: " + noti);
    }

    void ppVerifyingUpdatePassCallBack( string noti )
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        // The argument is logged but not given to OnUpdatePass.
        if (sdk != null) { sdk.OnUpdatePass(); }
        Debug.Log("PPSDK ppVerifyingUpdatePassCallBack: " + noti);
    }
    
    void PPClientLogOffNotification( string noti )
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        // OnLogOff receives no argument; the notification text only reaches the log.
        if (sdk != null) { sdk.OnLogOff(); }
        Debug.Log("PPSDK PPClientLogOffNotification: " + noti);
    }
    
    void PPClientPostBillNoListNotification( string noti )
    {
        Debug.Log("PPSDK PPClientPostBillNoListNotification: " + noti);
    }
    
    void PPClientExchangeNotification( string noti )
    {
        Debug.Log("PPSDK PPClientExchangeNotification: " + noti);
    }

    void PPClientClosePageViewNotification(string noti)
    {
        PPSDK sdk = PlatformAbstractLayer.Instance.SDK as PPSDK;
        if (sdk != null) { }
        Debug.Log("PPSDK PPClientClosePageVIewNotification: " + noti);
    }
    
    void PPClientCloseWebViewNotification( string noti )
    {
        Debug.Log("PPSDK PPClientCloseWebViewNotification: " + noti);
    }
}
