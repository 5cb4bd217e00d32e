/*
 * Joins two login messages into one "token|userinfo" string for an NGameSDK. The token and user
 * info may arrive in either order. Both are then cleared so the next pair starts fresh.
 */
using System;
using UnityEngine;
using Assets.Core.PAL;

public class NGameMessageReceiver : MonoBehaviour
{
    private string _token;
    private string _usrInfo;
    
    void Start()
    {
    }

    public void LOGINTOKEN( string noti )
    {
	    _token = noti;
		if (_token != null && _usrInfo != null) {
            NGameSDK sdk = PlatformAbstractLayer.Instance.SDK as NGameSDK;
	        if (sdk != null) {
                // User info is trimmed but the token is not; for example, "abc" and " u1\n" give
                // "abc|u1".
                sdk.OnLoginRsp(_token+"|"+_usrInfo.Trim());
	        }
		    _token = null;
		    _usrInfo = null;
		}
		Debug.Log("LOGINTOKEN " + noti);
    }

    public void LOGINUSERINFO( string noti )
    {
        _usrInfo = noti;
		if (_token != null && _usrInfo != null) {
            NGameSDK sdk = PlatformAbstractLayer.Instance.SDK as NGameSDK;
	        if (sdk != null) {
                sdk.OnLoginRsp(_token+"|"+_usrInfo.Trim());
	        }
		    _token = null;
		    _usrInfo = null;
		}

        Debug.Log("LOGINUSERINFO " + noti);
    }

}
