// Stand-in for the Java side of the Android bridge: the platform SDKs' activity
// (com.unity3d.player.UnityPlayer.currentActivity). It records each call with its arguments;
// billing answers unpaid and no native SDK is reached.
using System;
using System.Collections.Generic;

namespace com.unity3d.player
{
    /// <summary>
    /// currentActivity here is a plain object created when the class is first used, not the running
    /// Android activity that Unity's own player class holds, so no call leaves this process.
    /// </summary>
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        public readonly List<string> Calls = new List<string>();

        private void Record(string method, params object[] args)
        {
            string call = method + "(" + string.Join(",", args) + ")";
            Calls.Add(call);
            Console.WriteLine("[Java activity] " + call);
        }

        // TStore billing: -1, no purchase is made
        public int PaymentRequest(string appId, string productId, string productName, string orderId, string cpInfo) { Record("PaymentRequest", appId, productId, productName, orderId, cpInfo); return -1; }
        public int CommandRequest(string appId, string productId, string methodName, int cancelFlag) { Record("CommandRequest", appId, productId, methodName, cancelFlag); return -1; }
        public void requestPayment(string productId, int price, string extraInfo) { Record("requestPayment", productId, price, extraInfo); }
        public void AndroidKakaoLink(string roleName, string inviteCode) { Record("AndroidKakaoLink", roleName, inviteCode); }
        public void FacebookRequest(string roleName) { Record("FacebookRequest", roleName); }
        public void PartyTrack_Payment(string itemName, float itemPrice, string currency, int itemNum) { Record("PartyTrack_Payment", itemName, itemPrice, currency, itemNum); }
        public void AdBrixTrack_Payment(string itemName) { Record("AdBrixTrack_Payment", itemName); }
        public void ElmeroKtPay(string productId, string cpInfo) { Record("ElmeroKtPay", productId, cpInfo); }
        public void ElmeroLgPay(string productId, string cpInfo) { Record("ElmeroLgPay", productId, cpInfo); }
        public void SdkLogin() { Record("SdkLogin"); }
        public void SdkLogout() { Record("SdkLogout"); }
        public void SdkLoginWithoutView() { Record("SdkLoginWithoutView"); }
        public void SdkPay(string userId, string userKey, string sessionId, string sessionType, string zoneId, string pf, string pfKey, string saveValue, bool isCanChange, byte[] gameCoinResData) { Record("SdkPay", userId, userKey, sessionId, sessionType, zoneId, pf, pfKey, saveValue, isCanChange, gameCoinResData == null ? 0 : gameCoinResData.Length); }
        // the pay token always counts as expired, so no payment can be made
        public bool IsPayTokenExpire() { Record("IsPayTokenExpire"); return true; }
    }
}
