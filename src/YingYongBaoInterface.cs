/*
 * Forwards login, logout and payment requests to methods of the current Android activity, routing
 * each through CallSdkApi. That method logs the API name and invokes it with the given arguments.
 * Only the pay-check method reads a result, a bool from IsPayTokenExpire.
 */
using UnityEngine;

/// <summary>
/// Unlike the Elmero bridge, the Java objects here are disposed after each call through using
/// blocks.
/// </summary>
public class YingYongBaoInterface
{
    public static void U3DYingYongBaoLogin()
    {
        Debug.Log("U3DYingYongBaoLogin");
        CallSdkApi("SdkLogin");
    }
    public static void U3DYingYongBaoLogout()
    {
        Debug.Log("U3DYingYongBaoLogout");
        CallSdkApi("SdkLogout");
    }
    public static void U3DYingYongBaoPay(string userId, string userKey, string sessionId,
        string sessionType, string zoneId, string pf, string pfKey, string saveValue
        , bool isCanChange, byte[] gameCoinResData)
    {
        Debug.Log("U3DYingYongBaoPay");
        // Arguments keep their order, with the bool and byte array passed as a Java boolean and
        // byte array.
        CallSdkApi("SdkPay", userId, userKey, sessionId, sessionType, zoneId, pf, pfKey, saveValue, isCanChange, gameCoinResData);
    }
    public static bool U3DYingYongBaoPayIsCanPay()
    {
        Debug.Log("YingYongBao U3DYingYongBaoPayIsCanPay");
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidObj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The Java method's bool is returned unchanged.
                return androidObj.Call<bool>("IsPayTokenExpire");
            }
        }
    }
    public static void U3DYingYongBaoLoginWithoutView()
    {
        Debug.Log("U3DU3DYingYongBaoLoginWithView");
        CallSdkApi("SdkLoginWithoutView");
    }

    /// <summary>
    /// The params array becomes the Java argument list, so a call with no extra arguments sends
    /// none.
    /// </summary>
    public static void CallSdkApi(string apiName, params object[] args)
    {
        Debug.Log("YingYongBao " + apiName + " calling...");
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject androidObj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                androidObj.Call(apiName, args);
            }
        }
    }

}
