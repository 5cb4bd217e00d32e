/*
 * Drives the sign-in path of each platform adapter end to end. A test builds the login scene with
 * a chosen SDKInterface, then sends native callbacks as messages to a receiver GameObject. It then
 * checks the current GameAccount, the open login panel and the message box that follow. Java
 * bridge calls and device helper calls are recorded in shared lists, so tests clear them before
 * asserting on their order. Dispose quits the engine, restores the editor platform and replaces
 * the singletons the tests touch, so no adapter, account or pushed state carries into the next
 * test.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.Helper;
using Assets.Core.PAL;
using Assets.GameLogic.GameModules.GameOnlineModule;
using UnityEngine;
using Xunit;
using Device = cn.lordabex.fod.device.DeviceHelper;

public class SignInTests : IDisposable
{
    /// <summary>
    /// Login panel host; Scene fills its UIBlock fields, so it is null until Scene has run.
    /// </summary>
    LoginUI ui;
    /// <summary>
    /// Message box wired into UIMsgCenter by Scene; tests read its label and button labels to tell
    /// the switch-account prompts apart.
    /// </summary>
    UIMsgBox box;
    /// <summary>
    /// Read through the singletons on every access, so it always gives whatever account the manager
    /// holds at that moment.
    /// </summary>
    static GameAccount Current => GameOnlineManager.Instance.AccountManager.CurrentAccount;
    /// <summary>
    /// Calls made through the Java bridge, in order; the list outlives a test, so tests that check
    /// it clear it first.
    /// </summary>
    static List<string> Java => com.unity3d.player.UnityPlayer.currentActivity.Calls;

    public void Dispose()
    {
        Engine.Quit();
        // Some tests switch Engine.Platform to Android; resetting it puts later tests back on the
        // editor paths.
        Engine.Platform = RuntimePlatform.WindowsEditor;
        // Fresh instances drop the adapter, the accounts and any pushed state left by the test.
        TestScene.Fresh<PlatformAbstractLayer>();
        TestScene.Fresh<GameOnlineManager>();
        TestScene.Fresh<StateManager>();
    }

    // The login scene (login panels, message hub and box); Start runs the adapter's Init.
    void Scene(SDKInterface sdk)
    {
        // Some tests call Scene once per adapter in a loop; quitting first ends the previous pass
        // before the new scene is built.
        Engine.Quit();
        // A fresh manager means no current account carries over from the previous adapter.
        TestScene.Fresh<GameOnlineManager>();
        // Set before Engine.Frame, so the Init that Start runs sees this adapter.
        PlatformAbstractLayer.Instance.SDK = sdk;
        // Panels start inactive, so Opened reflects only what the login flow opens later.
        UIBlock Panel(string name) { var p = TestScene.Add<UIBlock>(name); p.gameObject.SetActive(false); return p; }
        UILabel Label() => new GameObject("Label").AddComponent<UILabel>();
        // Three button labels, because tests read ButtonLabels[1] to check the confirm text of
        // each prompt.
        box = TestScene.Add<UIMsgBox>("MsgBox", b => { b.MsgLabel = Label(); b.ButtonLabels = new[] { Label(), Label(), Label() }; });
        box.gameObject.SetActive(false);
        TestScene.Add<UIMsgCenter>("UIMsgCenter", c => { c.MessageBox = box; c.NoticeLabel = Label(); c.WaitBlock = new GameObject("Wait"); });
        // Every UIBlock field of LoginUI, found by reflection, gets its own inactive panel named
        // after the field, so MainLogin and ServerList exist without being listed.
        ui = TestScene.Add<LoginUI>("LoginUI", l => { foreach (var f in typeof(LoginUI).GetFields()) if (f.FieldType == typeof(UIBlock)) f.SetValue(l, Panel(f.Name)); });
        // One frame runs Start on the components just added.
        Engine.Frame(1f);
    }

    /// <summary>
    /// Button handlers are invoked by name with SendMessage, as a click on the UI would invoke
    /// them.
    /// </summary>
    void Ui(string message) => ui.gameObject.SendMessage(message);
    void Box(string message) => box.gameObject.SendMessage(message);
    /// <summary>
    /// Each call makes a new GameObject named after the type, holding one component of that type.
    /// </summary>
    static GameObject Receiver(Type type) => new GameObject(type.Name).AddComponent(type).gameObject;

    /// <summary>
    /// Login through XiaoMiMessageReceiver creates an account from the query string, and a login
    /// without a session leaves the ticket empty. Logging in again as an earlier uid reuses that
    /// account object with its new session.
    /// </summary>
    [Fact]
    public void XiaoMiLoginThroughReceiverMakesTheAccountCurrent()
    {
        // A fresh layer's default adapter is asserted to be XiaoMiSDK before the scene is built
        // with it.
        TestScene.Fresh<PlatformAbstractLayer>();
        Scene(Assert.IsType<XiaoMiSDK>(PlatformAbstractLayer.Instance.SDK));
        var mi = Receiver(typeof(XiaoMiMessageReceiver));
        Ui("OnLoginClick");
        Assert.True(ui.MainLogin.Opened);

        // The payload is a query string: uid becomes AccountName, nickName becomes DisplayName and
        // session becomes Ticket, while nType is set to 10 and LastResult to Success.
        mi.SendMessage("LOGINSUCCESS", "uid=1&session=s1&nickName=a");
        GameAccount first = Current;
        Assert.Equal(("1", "a", 10, "s1", GameAccount.NetResult.Success), (first.AccountName, first.DisplayName, first.nType, first.Ticket, first.LastResult));
        // A successful login moves the UI from the main login panel to the server list.
        Assert.True(ui.ServerList.Opened && !ui.MainLogin.Opened);

        mi.SendMessage("LOGOUTSUCCESS", "");
        Ui("OnLoginClick");
        // No session key, so the ticket comes out as an empty string rather than the earlier one.
        mi.SendMessage("LOGINSUCCESS", "uid=2&nickName=b");
        Assert.Equal(("2", 10, ""), (Current.AccountName, Current.nType, Current.Ticket));

        mi.SendMessage("LOGOUTSUCCESS", "");
        Ui("OnLoginClick");
        mi.SendMessage("LOGINSUCCESS", "uid=1&session=s3&nickName=a");
        // uid 1 again returns the same account object as the first login, and only its ticket
        // changes to s3.
        Assert.Same(first, Current);
        Assert.Equal("s3", first.Ticket);
    }

    /// <summary>
    /// One login callback answers a pending LoginSDKAccount only once, and a later request answers
    /// at once when already logged in. The switch-account box reopens the login panel, and logout
    /// keeps the account's New flag.
    /// </summary>
    [Fact]
    public void XiaoMiAnswersOnceKeepsNewOnLogoutAndSwitchBoxReopensLogin()
    {
        var sdk = new XiaoMiSDK();
        Scene(sdk);
        var mi = Receiver(typeof(XiaoMiMessageReceiver));
        int answers = 0;
        // The callback stays pending until the receiver reports a login.
        sdk.LoginSDKAccount((ok, msg) => answers++);
        mi.SendMessage("LOGINSUCCESS", "uid=1&session=s&nickName=a");
        // A duplicate LOGINSUCCESS must not call the pending callback a second time.
        mi.SendMessage("LOGINSUCCESS", "uid=1&session=s&nickName=a");
        Assert.Equal(1, answers);
        // Already logged in, so the callback runs at once with ok true: answers goes from 1 to 1 +
        // 10 = 11, whereas a false result would have given 101.
        sdk.LoginSDKAccount((ok, msg) => answers += ok ? 10 : 100);
        Assert.Equal(11, answers);

        // While logged in, the switch button opens a confirm box and leaves the main login panel
        // open.
        Ui("OnSwitchAccountClick");
        Assert.True(box.gameObject.activeSelf && ui.MainLogin.Opened);
        Assert.Equal(("当前账号已登录，是否切换账号？", "注销"), (box.MsgLabel.text, box.ButtonLabels[1].text));
        // Moving to the server list first shows that button 1 both reopens the main login panel
        // and closes the box.
        ui.SetUIState(LoginUI.LoginUIState.ServerList);
        Box("OnButton1Click");
        Assert.True(ui.MainLogin.Opened && !box.gameObject.activeSelf);
        Ui("OnSwitchAccountClick");
        // Button 2 only closes the box.
        Box("OnButton2Click");
        Assert.False(box.gameObject.activeSelf);

        // New is set before logout to show that logout resets nType to -1 and clears the name but
        // leaves New as it was.
        Current.New = true;
        mi.SendMessage("LOGOUTSUCCESS", "");
        Assert.Equal((-1, true, ""), (Current.nType, Current.New, Current.AccountName));
    }

    /// <summary>
    /// YingYongBaoSDK is driven through OnLonginRsp directly, with its bridge calls recorded in
    /// Java. The response fills the account and its recent server, and the login click sets the
    /// ticket. The switch box logs out and back in through the bridge, and a response arriving in
    /// game replaces the account and shows a one-button notice.
    /// </summary>
    [Fact]
    public void YingYongBaoLogsInAndReLogsInThroughTheBridge()
    {
        var sdk = new YingYongBaoSDK();
        // Cleared before Scene, because the adapter's Init already calls the bridge:
        // SdkLoginWithoutView is the first recorded call.
        Java.Clear();
        Scene(sdk);
        // RecentServer is taken from the current server's ID, so the server is set before the
        // response arrives.
        GameOnlineManager.Instance.ServerManager.CurrentServer = new GameServer { IP = "10.0.0.1", ID = 5 };
        sdk.OnLonginRsp("o1", "u", "p", "k", "a", "t", "gat1", "nick1");
        // This adapter gives nType 42 and takes the account name from the first argument; the UI
        // stays on the main login panel until the login click.
        Assert.Equal(("o1", "nick1", 42, 5), (Current.AccountName, Current.DisplayName, Current.nType, Current.RecentServer));
        Assert.True(ui.MainLogin.Opened);
        Ui("OnLoginClick");
        // After the login click the seventh response argument is the account's ticket.
        Assert.Equal("gat1", Current.Ticket);
        Assert.True(ui.ServerList.Opened);

        Ui("OnSwitchAccountClick");
        Assert.Equal(("确定要注销当前账号吗？", "是"), (box.MsgLabel.text, box.ButtonLabels[1].text));
        // Button 1 of this box reopens the main login panel and leaves the SDK logged in.
        Box("OnButton1Click");
        Assert.True(ui.MainLogin.Opened && sdk.LoginStatus);
        Current.New = true;
        Ui("OnSwitchAccountClick");
        // Button 2 logs out and then calls login again through the bridge, recording SdkLogout
        // then SdkLogin and leaving LoginStatus false.
        Box("OnButton2Click");
        Assert.Equal(new[] { "SdkLoginWithoutView()", "SdkLogout()", "SdkLogin()" }, Java);
        Assert.Equal((-1, true, false), (Current.nType, Current.New, sdk.LoginStatus));
        // With isReLoginSDk set, the login click calls SdkLogin again as the fourth recorded call.
        sdk.isReLoginSDk = true;
        Ui("OnLoginClick");
        Assert.Equal("SdkLogin()", Java[3]);

        // States are looked up under this namespace; pushing InGameState means the next response
        // arrives while in game.
        StateManager.Instance.StatesRoot = "Assets.GameLogic.GameStates";
        StateManager.Instance.PushState("InGameState");
        sdk.OnLonginRsp("o2", "u", "p", "k", "a", "t", "gat2", "nick2");
        Assert.Equal(("o2", 5), (Current.AccountName, Current.RecentServer));
        // In game, the account is swapped and a notice box shows with its second button hidden.
        Assert.Equal("账号登录状态已改变，请重新登录", box.MsgLabel.text);
        Assert.False(box.ButtonLabels[1].gameObject.activeSelf);
    }

    /// <summary>
    /// Every receiver is run with its adapter through two logins, and through a logout where it has
    /// one, using the message names each receiver listens for.
    /// </summary>
    [Fact]
    public void EachReceiverLogsInAndOutThroughItsAdapter()
    {
        // A null logout name marks the receivers that this table only logs in.
        foreach (var (type, sdk, login, logout) in new (Type, SDKInterface, string, string)[]
        {
            (typeof(ElmeroMessageReceiver), new ElmeroSDK(), "LOGINSUCCESS", "LOGOUTSUCCESS"),
            (typeof(NineoneMessageReceiver), new NineoneSDK(), "LOGINSUCCESS", "LOGOUTSUCCESS"),
            (typeof(RuigaoMessageReceiver), new RuigaoSDK(), "LOGINSUCCESS", "LOGOUTSUCCESS"),
            (typeof(WandoujiaMessageReceiver), new WandoujiaSDK(), "LOGINSUCCESS", "LOGOUTSUCCESS"),
            (typeof(NdMessageReceiver), new Nd91SDK(), "kNdCPLoginNotification", "kNdCPSessionInvalidNotification"),
            (typeof(TBMessageReceiver), new TBSDK(), "loginResult", "logoutResult"),
            (typeof(PPMessageReceiver), new PPSDK(), "PPClientLoginNotificationStr", "PPClientLogOffNotification"),
            (typeof(QH360SDKMessageReceiver), new QH360SDK(), "QH360SDKsetUserInfo", null),
            (typeof(OPPOSDKMessageReceiver), new OPPOSDK(), "onNearMeGetUserInfoOKCallback", null),
            (typeof(SINASDKMessageReceiver), new SINASDK(), "onSinaLoginCallback", null),
        })
        {
            Scene(sdk);
            var r = Receiver(type);
            foreach (string uid in new[] { "a", "b" })
            {
                // 1.5 seconds pass before each login, more than the one second within which
                // ElmeroSDK ignores a second login.
                Engine.Frame(1.5f);
                string info = "uid=" + uid + "&session=s&nickName=n";
                // The check also matches TBSDK, which converts to Nd91SDK in a later test; both
                // get the query string URL-escaped inside a redefineRes parameter, while the rest
                // take it as is.
                r.SendMessage(login, sdk is Nd91SDK ? "redefineRes=" + Uri.EscapeDataString(info) : info);
                Assert.Equal((uid, 10), (Current.AccountName, Current.nType));
                if (logout != null)
                {
                    r.SendMessage(logout, "");
                    // Logout sets nType back to -1.
                    Assert.Equal(-1, Current.nType);
                }
            }
        }
    }

    /// <summary>
    /// NGameSDK logs in only once both LOGINTOKEN and LOGINUSERINFO have arrived. A later user info
    /// waits for a new token, and LoginGameAccount then applies both.
    /// </summary>
    [Fact]
    public void NGameJoinsTokenAndUserInfoInEitherOrder()
    {
        var sdk = new NGameSDK();
        Scene(sdk);
        var r = Receiver(typeof(NGameMessageReceiver));
        r.SendMessage("LOGINTOKEN", "t1");
        // A token alone does not log in.
        Assert.Equal(-1, Current.nType);
        // The trailing newline does not end up in the display name, which is plain x.
        r.SendMessage("LOGINUSERINFO", "uid=a&nickName=x\n");
        Assert.Equal(("a", "x", 10), (Current.AccountName, Current.DisplayName, Current.nType));
        r.SendMessage("LOGINUSERINFO", "uid=b&nickName=y");
        // A second user info without a new token leaves the current account as it is.
        Assert.Equal("a", Current.AccountName);
        r.SendMessage("LOGINTOKEN", "t2");
        var account = Current;
        // Once token t2 has arrived, LoginGameAccount applies the pending uid b and the new
        // ticket.
        sdk.LoginGameAccount(ref account);
        Assert.Equal(("b", "t2"), (Current.AccountName, Current.Ticket));
    }

    /// <summary>
    /// A second ElmeroSDK login 0.5 s after the first is ignored. A further 0.6 s later, 1.1 s
    /// after the first login, the same login is taken.
    /// </summary>
    [Fact]
    public void ElmeroIgnoresASecondLoginWithinOneSecond()
    {
        Scene(new ElmeroSDK());
        var r = Receiver(typeof(ElmeroMessageReceiver));
        r.SendMessage("LOGINSUCCESS", "uid=a&session=s&nickName=n");
        Engine.Frame(0.5f);
        r.SendMessage("LOGINSUCCESS", "uid=b&session=s&nickName=n");
        Assert.Equal("a", Current.AccountName);
        Engine.Frame(0.6f);
        r.SendMessage("LOGINSUCCESS", "uid=b&session=s&nickName=n");
        Assert.Equal("b", Current.AccountName);
    }

    /// <summary>
    /// For TBSDK and Nd91SDK, Init is held back until the native init notice arrives, and the
    /// update notice stores its result. The leave notice returns to the main login panel, the Nd
    /// receiver flags low memory, and the adapter records an application pause.
    /// </summary>
    [Fact]
    public void Nd91AndTBWaitForNativeInitAndHandlePlatformNotices()
    {
        foreach (var (sdk, type, init, leave) in new (Nd91SDK, Type, string, string)[]
        {
            (new TBSDK(), typeof(TBMessageReceiver), "initDidFinish", "leavePlatform"),
            (new Nd91SDK(), typeof(NdMessageReceiver), "kNdCPInitDidFinishNotification", "kNdCPLeavePlatformNotification"),
        })
        {
            // No "init True" is logged while the scene is built, because Init waits for the native
            // notice.
            Assert.DoesNotContain("init True", TestScene.Log(() => Scene(sdk)));
            var r = Receiver(type);
            // updateResult from the payload is kept as the string 2.
            r.SendMessage("appVersionUpdateDidFinish", "updateResult=2");
            Assert.Equal("2", sdk.UpdateResult);
            Assert.Contains("init True", TestScene.Log(() => r.SendMessage(init, "updateResult=0")));
            ui.SetUIState(LoginUI.LoginUIState.ServerList);
            r.SendMessage(leave, "");
            Assert.True(ui.MainLogin.Opened);
        }
        Receiver(typeof(NdMessageReceiver)).SendMessage("LowMemoryWarning", "");
        Assert.True(DRAVEVANHelper.LowMemWaring);
        // OnApplicationPause is broadcast to all objects; the adapter still set from the last loop
        // pass, Nd91SDK, records it in Paused.
        Engine.Broadcast("OnApplicationPause", true);
        Assert.True(((Nd91SDK)PlatformAbstractLayer.Instance.SDK).Paused);
    }

    /// <summary>
    /// The PP update-pass callback reopens the main login panel, and the QH360 token payload is
    /// parsed into TokenInfo. The OPPO payment callback shows a success or failure notice according
    /// to its true or false payload.
    /// </summary>
    [Fact]
    public void PPUpdatePassQH360TokenAndOPPOPaymentResult()
    {
        Scene(new PPSDK());
        Receiver(typeof(PPMessageReceiver)).SendMessage("ppVerifyingUpdatePassCallBack", "");
        Assert.True(ui.MainLogin.Opened);

        var qh = Receiver(typeof(QH360SDKMessageReceiver));
        qh.SendMessage("QH360SDKsetTokenInfo", "access_token=tk&expires_in=3600");
        Assert.Equal("tk", qh.GetComponent<QH360SDKMessageReceiver>().TokenInfo.AccessToken);

        var oppo = Receiver(typeof(OPPOSDKMessageReceiver));
        oppo.SendMessage("onNearMePaymentCallback", "true");
        Assert.Equal("购买成功", UIMsgCenter.Instance.NoticeLabel.text);
        oppo.SendMessage("onNearMePaymentCallback", "false");
        Assert.Equal("购买失败", UIMsgCenter.Instance.NoticeLabel.text);
    }

    /// <summary>
    /// Each Java bridge call is recorded with its arguments in call order, and YingYongBaoInterface
    /// answers the pay check true after calling IsPayTokenExpire. DeviceHelper reaches the device
    /// helper on Android and not in the editor.
    /// </summary>
    [Fact]
    public void JavaBridgesPassArgumentsAndBillingAnswersUnpaid()
    {
        Java.Clear();
        ElmeroInterface.U3DPayTStore("p", "n", "o", "c");
        ElmeroInterface.U3DCommondTStore("p", "m", 1);
        ElmeroInterface.U3DNaverPay("p", 1100, "x");
        ElmeroInterface.U3DElmeroAndr_kakao_link("r", "i");
        ElmeroInterface.U3DElmeroAndr_facebook_request("r");
        ElmeroInterface.U3DElmeroAndr_PartyTrack_Payment("g", 1.5f, "KRW", 2);
        ElmeroInterface.U3DElmeroAndr_AdBrixTrack_Payment("g");
        ElmeroInterface.U3DKTPay("k", "c");
        ElmeroInterface.U3DLGPay("l", "c");
        // The byte array is recorded by its length, 3, not by its contents.
        YingYongBaoInterface.U3DYingYongBaoPay("u", "k", "s", "t", "z", "p", "q", "6", true, new byte[3]);
        Assert.True(YingYongBaoInterface.U3DYingYongBaoPayIsCanPay());
        Assert.Equal(new[]
        {
            "PaymentRequest(YOUR_TSTORE_APP_ID,p,n,o,c)", "CommandRequest(YOUR_TSTORE_APP_ID,p,m,1)", "requestPayment(p,1100,x)",
            "AndroidKakaoLink(r,i)", "FacebookRequest(r)", "PartyTrack_Payment(g,1.5,KRW,2)", "AdBrixTrack_Payment(g)",
            "ElmeroKtPay(k,c)", "ElmeroLgPay(l,c)", "SdkPay(u,k,s,t,z,p,q,6,True,3)", "IsPayTokenExpire()",
        }, Java);

        Device.Calls.Clear();
        // Editor first, then Android; each helper name appears once in Device.Calls, so only one
        // of the two passes reaches it.
        foreach (var platform in new[] { RuntimePlatform.WindowsEditor, RuntimePlatform.Android })
        {
            Engine.Platform = platform;
            DeviceHelper.Init();
            // On Android the save path differs from persistentDataPath; in the editor it is
            // persistentDataPath.
            Assert.Equal(platform == RuntimePlatform.Android, DeviceHelper.GetSavePath() != Application.persistentDataPath);
            DeviceHelper.Chmod("a.apk");
            DeviceHelper.Install("a.apk");
        }
        Assert.Equal(new[] { "Init", "GetSavePath", "Chmod a.apk", "Install a.apk" }, Device.Calls);
        // The device helper is handed the current Unity activity.
        Assert.Same(com.unity3d.player.UnityPlayer.currentActivity, Device.Activity);
    }
}
