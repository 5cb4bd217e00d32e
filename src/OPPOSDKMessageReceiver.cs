/*
 * Handles OPPO NearMe callbacks. A successful user-info fetch is treated as a login and forwarded
 * to an OPPOSDK. A payment result shows a localized buy success or failure message.
 */
using System;
using UnityEngine;
using Assets.Core.PAL;


public class OPPOSDKMessageReceiver : MonoBehaviour
{
    void onNearMeLoginCallback(string userInfo)
    {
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

    void onNearMePaymentCallback(string result)
    {
        Debug.Log("onNearMePaymentCallback");
        // Only the exact, case-sensitive string "true" counts as success; any other text shows the
        // failure message, and a null result throws here.
        if (result.Equals("true"))
        {
            UIMsgCenter.Notify(Localization.GetString("buy_success"), false);
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("buy_false"), false);
        }
    }

    void onNearMeShowChargeCallback()
    {
        Debug.Log("onNearMeShowChargeCallback");
    }

}
