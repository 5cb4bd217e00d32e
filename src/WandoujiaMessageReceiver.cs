/*
 * Handles Wandoujia SDK callbacks by name and logs each argument. Two of them are forwarded, and
 * only when the active SDK is a WandoujiaSDK: login success hands its raw argument to OnLoginRsp,
 * and logout success calls OnLogout. Login and logout failures, cancels and errors, and every
 * payment outcome, are logged only.
 */
using UnityEngine;
using Assets.Core.PAL;

public class WandoujiaMessageReceiver : MonoBehaviour
{
    void Start()
    {
    }
    
    void LOGINSUCCESS( string param )
    {
		Debug.Log("LOGINSUCCESS " + param);
        // The as-cast returns null for a different SDK type, so nothing is forwarded then.
        WandoujiaSDK sdk = PlatformAbstractLayer.Instance.SDK as WandoujiaSDK;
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
        // OnLogout takes no argument, so the logout text is only logged.
        WandoujiaSDK sdk = PlatformAbstractLayer.Instance.SDK as WandoujiaSDK;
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
    
}
