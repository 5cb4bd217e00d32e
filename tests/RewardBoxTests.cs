/*
 * Tests of UIImageMsgBox, built by hand in the constructor with a child object for every label,
 * sprite and button, and with a Receiver that records each result ID it is sent. Each test shows
 * DailyReward entries, triggers clicks and presses with SendMessage, and checks the texts, which
 * parts are active, whether the box is shown, and where the TeachingManager prompt points and what
 * it says.
 */
using System;
using Assets.GameLogic.GameModules.BenefitModule;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.GameLogic.GameModules.VIPModule;
using UnityEngine;
using Xunit;
using RT = Assets.GameLogic.GameModules.BenefitModule.BenefitModule.RewardType;

public class RewardBoxTests : IDisposable
{
    public class Receiver : MonoBehaviour
    {
        public string Got = "";
        /// <summary>
        /// Each result ID is appended with a trailing space, so three confirmations read "YES YES
        /// YES ".
        /// </summary>
        void OnImageMsgBoxResult(UIImageMsgBox.Result r) => Got += r.ResultID + " ";
    }

    UIImageMsgBox box;
    Receiver rcv;
    TeachingManager teach;

    static GameObject Go(string name, Transform parent, float x = 0f)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, 0f, 0f);
        return g;
    }

    // The box's prefab; UIClose is the sign-in panel's close button, outside the box.
    public RewardBoxTests()
    {
        TestScene.Fresh<TeachingManager>();
        TestScene.Fresh<VIPManager>();
        teach = TeachingManager.Instance;
        rcv = TestScene.Add<Receiver>("Receiver");
        box = TestScene.Add<UIImageMsgBox>("ImageMsgBox", b =>
        {
            Transform t = b.transform;
            b.MsgLabel = Go("Msg", t).AddComponent<UILabel>();
            b.NameLabel = Go("Name", t).AddComponent<UILabel>();
            b.Icon = Go("Icon", t).AddComponent<UISprite>();
            b.Give = Go("Give", t);
            b.GoldLabel = Go("Gold", b.Give.transform).AddComponent<UILabel>();
            b.Gain = Go("Gain", t);
            b.CoinIcon = Go("CoinIcon", b.Gain.transform).AddComponent<UISprite>();
            b.CoinLabel = Go("Coin", b.Gain.transform).AddComponent<UILabel>();
            b.Vip = Go("Vip", t);
            b.Times = Go("Times", b.Vip.transform).AddComponent<UILabel>();
            b.BtnYes = Go("BtnYes", t, 10f);
            b.BtnClose = Go("BtnClose", t, 20f);
            b.UIClose = Go("UIClose", null, 300f);
            b._eventReceiver = rcv.gameObject;
        });
        Engine.RunFrames(1, 0.05f);
    }

    public void Dispose() => Engine.Quit();

    /// <summary>
    /// Every reward costs 20 gold, and its icon and name are the type's name with i or n in front,
    /// which gives iSalary and nSalary below.
    /// </summary>
    static DailyReward R(RT type, int coin = 0, int times = 0) =>
        new DailyReward { Type = type, CoinGain = coin, CurrentTimes = times, ConsumeGold = 20, icon = "i" + type, name = "n" + type };

    void Parts(bool give, bool vip)
    {
        // Gain and the box itself are always expected to be visible; only Give and Vip vary.
        Assert.Equal(new[] { give, true, vip, true }, new[] { box.Give.active, box.Gain.active, box.Vip.active, box.Shown() });
    }

    void Prompt(GameObject at, float x, string text)
    {
        Assert.Same(at, teach.PromptTarget);
        Assert.Equal(x, teach.PromptPosition.x);
        Assert.Equal(text, teach.HorizonText);
    }

    [Fact]
    public void ShowsAndConfirmsRewardsInARow()
    {
        teach.Prompt = PromptType._salary;
        box.Show(R(RT.Salary, 123456));
        Parts(false, false);
        // 123456 coins are shown as 12 with the ten-thousand unit, and the icon and name come from
        // R.
        Assert.Equal(new[] { "领取今日俸禄", "12万", "iSalary", "nSalary" },
            new[] { box.MsgLabel.text, box.CoinLabel.text, box.Icon.spriteName, box.NameLabel.text });
        Prompt(box.BtnYes, 160f, "点击这里领取俸禄");

        // The click is delivered by SendMessage; after the confirmation the box closes and the
        // prompt moves to the sign-in panel's close button.
        box.SendMessage("OnButton1Click");
        Assert.Equal("YES ", rcv.Got);
        Assert.False(box.Shown());
        Prompt(box.UIClose, 180f, "点击这里关闭");

        box.Show(R(RT.Recharge, 5));
        Parts(false, false);
        // With a coin of 5, the recharge reward shows a fixed label and the item0003 icon, not its
        // coin count.
        Assert.Equal(new[] { "领取充值礼包", "充值礼包", "item0003", "nRecharge" },
            new[] { box.MsgLabel.text, box.CoinLabel.text, box.CoinIcon.spriteName, box.NameLabel.text });
        box.SendMessage("OnButton1Click");

        box.Show(R(RT.GangSalary, 99999));
        Parts(false, false);
        // The gang salary of 99999 stays in plain digits, while the message matches the salary
        // one.
        Assert.Equal(new[] { "领取今日俸禄", "99999", "iGangSalary" }, new[] { box.MsgLabel.text, box.CoinLabel.text, box.Icon.spriteName });
        box.SendMessage("OnButton1Click");
        Assert.Equal("YES YES YES ", rcv.Got);
        Assert.False(box.Shown());
    }

    [Fact]
    public void WelfareStaysOpenAndPromptFollowsTimes()
    {
        teach.Prompt = PromptType._welfare;
        // The VIP's welfareTimes of 3 matches the reward's CurrentTimes of 3 here; with 2 further
        // down, the prompt moves from BtnYes to BtnClose.
        VIPManager.Instance.CurrentVipInfo.BasData.welfareTimes = 3;
        box.Show(R(RT.Welfare, 100000000, 3));
        Parts(true, true);
        Assert.Equal(new[] { "花费金块领取福利", "20", "3", "1亿" },
            new[] { box.MsgLabel.text, box.GoldLabel.text, box.Times.text, box.CoinLabel.text });
        Prompt(box.BtnYes, 160f, "点击这里领取福利");

        // Confirming a welfare claim keeps the box open in LoseFocus mode, with the prompt still
        // on BtnYes.
        box.SendMessage("OnButton1Click");
        Assert.True(box.Shown());
        Assert.Same(box.BtnYes, teach.PromptTarget);
        Assert.Equal(UIImageMsgBox.HideType.LoseFocus, box.BoxHideType);

        box.Show(R(RT.Welfare, 10, 2));
        Prompt(box.BtnClose, 140f, "点击这里关闭");

        box.SendMessage("OnButton2Click");
        Assert.Equal("YES NO ", rcv.Got);
        Assert.False(box.Shown());
        Prompt(box.UIClose, 180f, "点击这里关闭");
    }

    [Fact]
    public void PromptOnlyAtItsOwnStep()
    {
        // At every Show the prompt type is either unset or belongs to the other reward, so no
        // prompt target is ever set.
        VIPManager.Instance.CurrentVipInfo.BasData.welfareTimes = 1;
        box.Show(R(RT.Salary));
        box.Show(R(RT.Welfare, 0, 1));
        box.SendMessage("OnButton2Click");
        teach.Prompt = PromptType._salary;
        box.Show(R(RT.Welfare, 0, 1));
        box.SendMessage("OnButton2Click");
        teach.Prompt = PromptType._welfare;
        box.Show(R(RT.Salary));
        box.SendMessage("OnButton1Click");
        Assert.Null(teach.PromptTarget);
    }

    [Fact]
    public void PressClosesOnlyInLoseFocusMode()
    {
        // Right after this first Show a press leaves the box open; after it is hidden and shown
        // again, a release sends nothing and a press closes it and reports CLOSE.
        box.Show(R(RT.Salary));
        box.SendMessage("OnPress", true);
        Assert.True(box.Shown());
        box.Show(false);
        box.Show(R(RT.Salary));
        box.SendMessage("OnPress", false);
        Assert.Equal("", rcv.Got);
        box.SendMessage("OnPress", true);
        Assert.False(box.Shown());
        Assert.Equal("CLOSE ", rcv.Got);
    }
}
