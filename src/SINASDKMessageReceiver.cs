/*
 * Forwards a Sina login callback's user info to a SINASDK, and a NearMe user-info callback to an
 * OPPOSDK. Each forward happens only when the active SDK has that type.
 */
using UnityEngine;
using Assets.Core.PAL;

public class SINASDKMessageReceiver : MonoBehaviour
{

    void onSinaLoginCallback(string userInfo)
    {
        Debug.Log("sina-callback");
        SINASDK sdk = PlatformAbstractLayer.Instance.SDK as SINASDK;
        if (sdk != null)
        {
            // The user info goes to OnLoginRsp unchanged.
            sdk.OnLoginRsp(userInfo);
            Debug.Log("userInfo" + userInfo);
        } 
    }

    void onNearMeGetUserInfoFailureCallback()
    {
    }

    void onNearMeGetUserInfoOKCallback(string userInfo)
    {
        Debug.Log("oppologin-callback");
        OPPOSDK sdk = PlatformAbstractLayer.Instance.SDK as OPPOSDK;
        if (sdk != null)
        {
            sdk.OnLoginRsp(userInfo);
            Debug.Log("userInfo" + userInfo);
        } 
    }

    void onSinaPaymentCallback()
    {
        Debug.Log("onNearMePaymentCallback");
    }
}
