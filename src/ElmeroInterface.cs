/*
 * Static bridge from Unity to methods of the current Android activity, covering store payments,
 * social sharing and purchase tracking. Each method logs its name, fetches the activity through
 * UnityPlayer's static currentActivity field, and calls one named Java method with its arguments
 * in order. The Java side must therefore define a method of that name with matching parameter
 * types. Nothing is cached, so every call builds new Java wrappers. Both TStore calls send
 * TStoreID ahead of their own arguments.
 */
using UnityEngine;

public class ElmeroInterface
{
	private static string ElmeroID = "30001";
	/// <summary>
	/// Sent as the first argument of both TStore requests.
	/// </summary>
	private static string TStoreID = "YOUR_TSTORE_APP_ID";

	static public void U3DPayTStore(string productID ,string productName,string orderID,string cpInfo)
	{
		Debug.Log("U3DPayTStore ");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Call<int> requires the Java PaymentRequest method to return an int.
		int nReturn=androidObj.Call<int>("PaymentRequest", TStoreID, productID, productName, orderID, cpInfo);
	}

	static public void U3DCommondTStore(string productID ,string methodName,int cancelFlag)
	{
		Debug.Log("U3DCommondTStore ");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// cancelFlag goes across as a Java int.
		int nReturn=androidObj.Call<int>("CommandRequest", TStoreID, productID, methodName,cancelFlag);
	}

	static public void U3DNaverPay(string productID,int price,string extraInfo)
	{
		Debug.Log("U3DNaverPay productID "+productID+" price "+price +" extraInfo "+extraInfo);
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Plain Call expects no return value, and price goes as a Java int.
		androidObj.Call("requestPayment", productID ,price ,extraInfo);
	}
	
	static public void U3DElmeroAndr_kakao_link(string roleName, string inviteCode)
	{
		Debug.Log("U3DElmero_kakao_link ");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Role name and invite code are passed in that order.
		androidObj.Call("AndroidKakaoLink", roleName, inviteCode);
	}

	static public void U3DElmeroAndr_facebook_request(string roleName)
	{
		Debug.Log("U3DElmeroAndr_facebook_request ");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		androidObj.Call("FacebookRequest", roleName);
	}
	
	static public void U3DElmeroAndr_PartyTrack_Payment(string itemName,float itemPrice,string itemPriceCurrency,int itemNum)
	{
		Debug.Log("U3UElmeroAndr_PartyTrack_Payment ");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// itemPrice passes as a Java float and itemNum as a Java int.
		androidObj.Call("PartyTrack_Payment",itemName,itemPrice,itemPriceCurrency,itemNum);
	}
	
	static public void U3DElmeroAndr_AdBrixTrack_Payment(string itemName)
	{
		Debug.Log("U3UElmeroAndr_AdBrixTrack_Payment ");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		androidObj.Call("AdBrixTrack_Payment", itemName);
	}
	
	static public void U3DKTPay(string productID,string cpinfo)
	{
		Debug.Log("U3DKTPay productID "+productID);
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// The KT and LG payments take the same product and cp-info pair and differ only in the
		// Java method name.
		androidObj.Call("ElmeroKtPay",productID,cpinfo);
	}
	
	static public void U3DLGPay(string productID,string cpinfo)
	{
		Debug.Log("U3DLGPay productID "+productID);
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidObj=unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		androidObj.Call("ElmeroLgPay",productID,cpinfo);
	}
}
