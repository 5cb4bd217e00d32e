/*
 * Turns 91 platform SDK callbacks into calls on the active Nd91SDK, and also flags low memory and
 * forwards application pause. Single values are pulled out of query-style argument strings with
 * DRAVEVANHelper.ParseUrlParaByKey. Every forward is skipped when the active SDK is not an
 * Nd91SDK.
 */
using UnityEngine;
using Assets.Core.PAL;

public class NdMessageReceiver : MonoBehaviour
{
    void Start()
    {
    }

    void appVersionUpdateDidFinish( string strUpdateNotify )
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            // Only the "updateResult" parameter is passed on; the rest of the notification reaches
            // the log alone.
            string updateResult = Assets.Core.Helper.DRAVEVANHelper.ParseUrlParaByKey(strUpdateNotify, "updateResult");
            sdk.OnSDKCheckUpdate(updateResult);
        }
        Debug.Log("91 sdk appVersionUpdateDidFinish:" + strUpdateNotify);
    }

    void kNdCPLoginNotification( string strLoginNotiy )
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            // The login result is read from the "redefineRes" parameter, not taken as the whole
            // string.
            string loginResult = Assets.Core.Helper.DRAVEVANHelper.ParseUrlParaByKey(strLoginNotiy, "redefineRes");
            sdk.OnLoginRsp(loginResult);
        }
        Debug.Log("91 sdk login:" + strLoginNotiy);
    }
    
    void kNdCPInitDidFinishNotification( string strInitNotify )
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            // The argument is ignored; init is always reported as "ok".
            sdk.OnSDKInit("ok");
        }
        Debug.Log("91 sdk kNdCPInitDidFinishNotification:");

    }
    
    void kNdCPLeavePlatformNotification( string strLeavePlatform )
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            // Reuses the "redefineRes" key for the leave-platform result.
            string loginResult = Assets.Core.Helper.DRAVEVANHelper.ParseUrlParaByKey(strLeavePlatform, "redefineRes");
            sdk.OnLeavePlatform(loginResult);
        }
        Debug.Log("91 sdk kNdCPLeavePlatformNotification:");
    }
    void kNdCPSessionInvalidNotification( string strResult )
    {
        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null)
        {
            sdk.OnSessionInvalid();
        }
        
        Debug.Log("91 sdk kNdCPSessionInvalidNotification:");
    }

    void LowMemoryWarning( string strResult )
    {
        // Sets a shared flag on DRAVEVANHelper; nothing in this receiver clears it.
        Assets.Core.Helper.DRAVEVANHelper.LowMemWaring = true;
        Debug.Log(" LowMemoryWarning:");
    }

    /// <summary>
    /// Unity calls this on pause and on resume, with bPause true or false respectively.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        Debug.Log(" OnApplicationPause:" + bPause);

        Nd91SDK sdk = PlatformAbstractLayer.Instance.SDK as Nd91SDK;
        if (sdk != null) { sdk.OnApplicationPause(bPause); }
    }
}
