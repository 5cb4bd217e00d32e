/*
 * Passes TB platform SDK callbacks to the active TBSDK, logging through UnityNSLogger. Update,
 * init and login arguments are query-style strings, from which DRAVEVANHelper.ParseUrlParaByKey
 * extracts one value. Logout and leave-platform forward directly, order and purchase results are
 * only logged, and every forward is skipped when the active SDK is not a TBSDK.
 */
using UnityEngine;
using Assets.Core.PAL;

public class TBMessageReceiver : MonoBehaviour
{
    void Start()
    {
    }

    void appVersionUpdateDidFinish(string strUpdateNotify)
    {
        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if (sdk != null)
        {
            string updateResult = Assets.Core.Helper.DRAVEVANHelper.ParseUrlParaByKey(strUpdateNotify, "updateResult");
            sdk.OnSDKCheckUpdate(updateResult);
        }
        // Unlike the other handlers here, this one logs after forwarding.
        UnityNSLogger.Log("tb sdk appVersionUpdateDidFinish:" + strUpdateNotify);
    }
    
    void initDidFinish(string param)
    {
        UnityNSLogger.Log("initDidFinish " + param);
        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if (sdk != null) 
        {
            // Init reads the same "updateResult" key as the update check, so OnSDKInit gets that
            // one value rather than the whole argument.
            string updateResult = Assets.Core.Helper.DRAVEVANHelper.ParseUrlParaByKey(param, "updateResult");
            sdk.OnSDKInit(updateResult); 
        }
    }
    
    void loginResult(string param)
    {
		UnityNSLogger.Log("loginResult " + param);
		TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if (sdk != null) {
            // Only the "redefineRes" value reaches OnLoginRsp.
            string loginResult = Assets.Core.Helper.DRAVEVANHelper.ParseUrlParaByKey(param, "redefineRes");
            sdk.OnLoginRsp(loginResult); 
        }
        
    }
    
    void logoutResult(string param)
    {
		UnityNSLogger.Log("logoutResult " + param);
        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        if (sdk != null) { sdk.OnLogout(); }
    }

    void leavePlatform(string param)
    {
        UnityNSLogger.Log("leavePlatform " + param);
        TBSDK sdk = PlatformAbstractLayer.Instance.SDK as TBSDK;
        // The whole argument is passed unparsed, unlike loginResult.
        if (sdk != null) { sdk.OnLeavePlatform(param); }
    }
    
    void checkOrderSuccess(string param)
    {
		UnityNSLogger.Log("checkOrderSuccess " + param);
    }
    
    void checkOrderFail(string param)
    {
		UnityNSLogger.Log("checkOrderFail " + param);
    }
    
    void TBBuyGoodsDidCancelByUser(string param)
    {
		UnityNSLogger.Log("TBBuyGoodsDidCancelByUser " + param);
    }
    
    void TBBuyGoodsDidStartRechargeWithOrder(string param)
    {
		UnityNSLogger.Log("TBBuyGoodsDidStartRechargeWithOrder " + param);
    }
    
    void TBBuyGoodsDidFailedWithOrder(string param)
    {
		UnityNSLogger.Log("TBBuyGoodsDidFailedWithOrder " + param);
    }
    
    void TBBuyGoodsDidSuccessWithOrder(string param)
    {
		UnityNSLogger.Log("TBBuyGoodsDidSuccessWithOrder " + param);
    }
}
