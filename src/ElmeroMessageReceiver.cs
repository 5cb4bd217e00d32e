/*
 * Receives login, logout and payment callbacks as named string messages and logs each one. Only
 * login success and logout success are passed on, and only when the active SDK is an ElmeroSDK.
 * Several purchase handlers instead start an HTTP GET that is built from their argument.
 */
using UnityEngine;
using Assets.Core.PAL;

public class ElmeroMessageReceiver : MonoBehaviour
{
    void Start()
    {
    }
    /// <summary>
    /// Time of the last login success that was passed on, in realtimeSinceStartup seconds. It
    /// starts at 0, so a success within the first second after startup is also dropped.
    /// </summary>
    float preTime;
    void LOGINSUCCESS( string param )
    {
		Debug.Log("LOGINSUCCESS " + param);
        var curTime = Time.realtimeSinceStartup;
        // Drops a success that comes less than one second after the last one forwarded. For
        // example, 10.2 passes, 10.8 is dropped (0.6 later), and 11.3 passes (1.1 after 10.2).
        // Dropped calls are still logged above.
        if (curTime - preTime < 1) { return; }
        preTime = curTime;
        // The as-cast yields null when the active SDK is another type, so the callback is then
        // ignored.
        ElmeroSDK sdk = PlatformAbstractLayer.Instance.SDK as ElmeroSDK;
        if (sdk != null) { sdk.OnLoginRsp(param); }
    }
    
    void LOGINFAIL( string param )
    {
		Debug.Log("LOGINFAIL " + param);
    }
    
    void LOGINCANCEL( string param )
    {
		Debug.Log("LOGINCANCEL " + param);
    }
    
    void LOGINACTIONEXECUTED( string param )
    {
		Debug.Log("LOGINACTIONEXECUTED " + param);
    }
    
    void LOGINERROR( string param )
    {
		Debug.Log("LOGINERROR " + param);
    }

    void LOGOUTSUCCESS( string param )
    {
		Debug.Log("LOGOUTSUCCESS " + param);
        ElmeroSDK sdk = PlatformAbstractLayer.Instance.SDK as ElmeroSDK;
        if (sdk != null) { sdk.OnLogout(); }
    }
    
    void LOGOUTFAIL( string param )
    {
		Debug.Log("LOGOUTFAIL " + param);
    }
    
    void LOGOUTACTIONEXECUTED( string param )
    {
		Debug.Log("LOGOUTACTIONEXECUTED " + param);
    }
    
    void LOGOUTERROR( string param )
    {
		Debug.Log("LOGOUTERROR " + param);
    }

    void PAYSUCCESS( string param )
    {
		Debug.Log("PAYSUCCESS " + param);
    }
    
    void PAYCANCEL( string param )
    {
		Debug.Log("PAYCANCEL " + param);
    }
    
    void PAYFAIL( string param )
    {
		Debug.Log("PAYFAIL " + param);
    }
    
    void PAYACTIONEXECUTED( string param )
    {
		Debug.Log("PAYACTIONEXECUTED " + param);
    }
    
    void PAYERROR( string param )
    {
		Debug.Log("PAYERROR " + param);
    }

    void CommandComplete(string strParam)
    {
        Debug.Log("CommondComplete " + strParam);
    }

    void PurchaseComplete(string strParam)
    {
        Debug.Log("PurchaseComplete " + strParam);
    }

    void PurchaseCompleteNoti(string strParam)
    {
        Debug.Log("PurchaseCompleteNoti " + strParam);
        // The raw argument goes after "res=" without escaping.
        var strURL = "http://203.0.113.10/interface/elmero/lp_tstore.php?res=" + strParam;
        Debug.Log("PurchaseCompleteNoti url " + strURL);
        // Constructing the WWW object starts the request.
        var www = new WWW(strURL);
    }

    void NAVERPAYMENTCOMPLETE(string strParam)
    {
        Debug.Log("NAVERPAYMENTCOMPLETE " + strParam);
        // The argument becomes the whole query string.
        var strURL = "http://payments.example/interface/elmero/lp_naver.php?" + strParam;
        Debug.Log("NAVERPAYMENTCOMPLETE url " + strURL);
        var www = new WWW(strURL);
    }

    void KTPAYBACKCALL(string strParam)
    {
        // The argument itself is the full URL that is requested.
        var strURL = strParam;
        Debug.Log("KTPAYBACKCALL url: " + strURL);
        var www = new WWW(strURL);
    }

    void LGPAYCALLBACK(string strParam)
    {
        var strURL = strParam;
        Debug.Log("LGPAYCALLBACK url: " + strURL);
        var www = new WWW(strURL);
    }
}
