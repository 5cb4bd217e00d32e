/*
 * Tests the snatching screen by reading back the messages the UI sends and feeding it server
 * replies. BuildScene assembles SnatchingUI with its competitor and record lists, gem tabs,
 * message hub, loading screen and icon flyer. Each test opens the screen, or clicks rows and tabs,
 * or delivers a fight result, then checks what was sent and shown. Got is static and is cleared by
 * BuildScene, so every test builds the scene before counting messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.InlayModule;
using Assets.GameLogic.GameModules.SnatchingModule;
using CProto;
using UnityEngine;
using Xunit;

public class SnatchingTests : IDisposable
{
    SnatchingUI ui;
    /// <summary>
    /// The UIBlock on the SnatchingUI object; ShowUI on it opens and closes the screen.
    /// </summary>
    UIBlock block;
    /// <summary>
    /// Main button bar, kept so tests can check that the open screen hides it.
    /// </summary>
    GameObject bar;
    /// <summary>
    /// The SnatchingManager made fresh by BuildScene.
    /// </summary>
    SnatchingManager mgr;

    public void Dispose() => Engine.Quit();

    /// <summary>
    /// Makes a named child of parent carrying one component of the given type, and returns that
    /// component.
    /// </summary>
    static Component Child(GameObject parent, string name, Type type)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent(type);
    }
    static T Child<T>(GameObject parent, string name) where T : Component => (T)Child(parent, name, typeof(T));

    // A row prefab under an inactive holder, widget fields wired to children of their names.
    static GameObject Template<T>(GameObject holder) where T : MonoBehaviour
    {
        Component row = Child(holder, typeof(T).Name, typeof(T));
        // Only fields of UIWidget types are wired; each gets a child named after the field, so a
        // row's Name, Level and other widgets all exist.
        foreach (var f in typeof(T).GetFields().Where(f => typeof(UIWidget).IsAssignableFrom(f.FieldType)))
            f.SetValue(row, Child(row.gameObject, f.Name, f.FieldType));
        return row.gameObject;
    }

    /// <summary>
    /// Tab d is bound to DiamondType d, so tabs 1 to 3 cover three gem types; the background sprite
    /// shows whether the tab is selected.
    /// </summary>
    static SnatchingTab Tab(GameObject g, int d)
    {
        var t = Child<SnatchingTab>(g, "Tab" + d);
        t.Diamond = (DiamondType)d;
        t.Backround = t.gameObject.AddComponent<UISlicedSprite>();
        return t;
    }

    void BuildScene()
    {
        TestScene.Fresh<GameOnlineManager>();
        TestScene.Fresh<SnatchingManager>();
        mgr = SnatchingManager.Instance;
        // Drops messages from earlier tests, so Got[0] is the first message of this test.
        Got.Clear();
        GameObject prefabs = new GameObject("Prefabs");
        // Prefabs live under an inactive holder so they never show in the scene.
        prefabs.SetActive(false);
        TestScene.Add<UIMsgCenter>("UIMsgCenter", m => { m.NoticeLabel = Child<UILabel>(m.gameObject, "Notice"); m.WaitBlock = new GameObject("Wait"); });
        TestScene.Add<SceneLoading>("SceneLoading", s => s.Panel = new GameObject("Panel"));
        // An icon prefab and one target let fight-result icons fly and be counted under IconFlyin.
        TestScene.Add<IconFlyin>("IconFlyin", f => { f.IconPrefab = Child<UISprite>(prefabs, "Icon").gameObject; f.Targets = new[] { new GameObject("Forge").transform }; });
        // bar keeps the button object so tests can check that the screen hides it.
        var buttons = TestScene.Add<MainUIButtonController>("Buttons", b => { b.Buttons = bar = new GameObject("Bar"); b.ChatTable = new GameObject("Chat"); });
        TestScene.Add<MainUI>("MainUI", m => m.ButtonController = buttons);
        ui = TestScene.Add<SnatchingUI>("SnatchingUI", s =>
        {
            GameObject g = s.gameObject;
            block = g.AddComponent<UIBlock>();
            s.CachedCollider = g.AddComponent<BoxCollider>();
            s.SnatchingTimes = Child<UILabel>(g, "Times");
            s.SnatchedTimes = Child<UILabel>(g, "Snatched");
            s.Tip = Child<UILabel>(g, "Tip");
            s.CompetitorList = Child<SnatchingCompetitorList>(g, "Competitors");
            s.CompetitorList.CompetitorPrefab = Template<SnatchingCompetitor>(prefabs);
            s.RecordList = Child<SnatchingRecordList>(g, "Records");
            s.RecordList.RecordPrefab = Template<SnatchingRecord>(prefabs);
            s.Tabs = new[] { Tab(g, 1), Tab(g, 2), Tab(g, 3) };
        });
    }

    /// <summary>
    /// The last message of type T that the UI sent.
    /// </summary>
    static T Sent<T>() => Got.OfType<T>().Last();
    static string Notice => UIMsgCenter.Instance.NoticeLabel.text;
    /// <summary>
    /// Fields of the last fight request: fake player, role id, revenge and gem type.
    /// </summary>
    static (bool, int, bool, uint) Fight() { var f = Sent<CMD_ROB_FIGHTCS>(); return (f.m_bFakePlayer, f.m_dwRoleID, f.m_bRevenge, f.m_dwGemType); }
    static string[] Row(SnatchingCompetitor c) => new[] { c.Name.text, c.Level.text, c.FightAbility.text, c.Prob.text, c.Armyrank.spriteName, c.HeadIcon.spriteName, c.Diamond.spriteName };
    static List<object> Got => GameServerStandIn.Received;
    /// <summary>
    /// Tab backgrounds with the shared sprite prefix removed, for example hl,normal,normal when the
    /// first tab is selected.
    /// </summary>
    string TabSprites => string.Join(",", ui.Tabs.Select(t => t.Backround.spriteName.Replace("autobattle_time", "")));

    /// <summary>
    /// Opening the screen sends the record and enemy list requests and hides the bar and chat;
    /// three replies fill the counters and two rows each in the competitor and record lists. The
    /// test then checks refresh, fighting from a row and revenge from a record, and that the
    /// collider follows the loading screen.
    /// </summary>
    [Fact]
    public void OpeningAsksTheServerAndRepliesFillTheRows()
    {
        BuildScene();
        var reasons = new List<SnatchingRefreshReason>();
        mgr.RefreshEvent += reasons.Add;
        block.ShowUI(true);

        // Order matters: the record list request comes first, then the enemy list request for gem
        // type 0.
        Assert.IsType<CMD_ROB_RECORDLISTCS>(Got[0]);
        Assert.Equal(0u, Assert.IsType<CMD_ROB_ENEMYLISTCS>(Got[1]).m_dwGemType);
        Assert.False(bar.activeSelf || MainUI.Instance.ButtonController.ChatTable.activeSelf || block.KeepInStack);
        // The first tab is highlighted on opening.
        Assert.Equal("hl,normal,normal", TabSprites);
        Assert.Equal("今日夺宝：0/0", ui.SnatchingTimes.text);
        Assert.Equal("", Notice);

        // m_dwRobCnt 2 of m_dwMaxCnt 5 shows as 2/5 in the counter.
        GameServerStandIn.Reply(CMD_ROB_INFOSC.ID, new CMD_ROB_INFOSC { m_dwMaxCnt = 5, m_dwRobCnt = 2 });
        GameServerStandIn.Reply(CMD_ROB_ENEMYLISTSC.ID, new CMD_ROB_ENEMYLISTSC { m_enemyList = {
            new SnatchingCompetitorInfo { IsFakePlayer = true, RoleID = 5001, SuRate = 60 },
            new SnatchingCompetitorInfo { RoleID = 123456, Name = "李四", Level = 30, CombatAbility = 8000, ArmyRank = 3, BaseID = 2, SuRate = 40 } } });
        GameServerStandIn.Reply(CMD_ROB_RECORDLISTSC.ID, new CMD_ROB_RECORDLISTSC { m_recordList = {
            new SnatchingRecordInfo { RoleID = 77, PieceType = DiamondType.BlueDiamond, Name = "王五" },
            new SnatchingRecordInfo { RoleID = 88, PieceType = DiamondType.PurpleDiamond, Name = "赵六" } } });

        // Each refresh reason is raised once, in enum order, across the three replies.
        Assert.Equal(Enum.GetValues<SnatchingRefreshReason>(), reasons);
        Assert.Equal("今日夺宝：2/5", ui.SnatchingTimes.text);
        Assert.Equal("每天最多夺宝5次", ui.Tip.text);
        Assert.False(ui.SnatchedTimes.enabled);
        var c = ui.CompetitorList.GetComponentsInChildren<SnatchingCompetitor>(true);
        Assert.Equal(2, c.Length);
        // Competitor rows are spaced 120 apart downward, so the second row sits at y -120.
        Assert.Equal(-120f, c[1].transform.localPosition.y);
        // The fake player row takes its name, level, power and icons from elsewhere than the
        // reply; only SuRate 60 comes through. Both rows show the piece of the current gem type.
        Assert.Equal(new[] { "山贼头目", "Lv.20", "战斗力：5000", "成功率：60%", "armyrank_5", "head_2002", "piece_GreenDiamond" }, Row(c[0]));
        // BaseID 2 gives head_1002 for a real player, while the fake row shows head_2002.
        Assert.Equal(new[] { "李四", "Lv.30", "战斗力：8000", "成功率：40%", "armyrank_3", "head_1002", "piece_GreenDiamond" }, Row(c[1]));
        var r = ui.RecordList.GetComponentsInChildren<SnatchingRecord>(true);
        // Record rows are spaced 80 apart, so the second sits at y -80.
        Assert.Equal(-80f, r[1].transform.localPosition.y);
        Assert.Equal(new[] { "王五抢走了你1个蓝宝石碎片", "赵六抢走了你1个紫宝石碎片" }, r.Select(x => x.Content.text));

        // Refresh asks again for gem type 0 and sends nothing else, making three messages in all.
        ui.SendMessage("OnRefreshClick");
        Assert.Equal(0u, Sent<CMD_ROB_ENEMYLISTCS>().m_dwGemType);
        Assert.Equal(3, Got.Count);
        c[1].SendMessage("OnClick");
        // A real competitor's fight carries its RoleID with revenge false, and the manager keeps
        // its name.
        Assert.Equal((false, 123456, false, 0u), Fight());
        Assert.Equal("李四", mgr.TmpEnemyName);
        c[0].SendMessage("OnClick");
        Assert.Equal((true, 5001, false, 0u), Fight());
        // Pressing the revenge button sets its green channel to 200/255, and releasing it restores
        // 184/255.
        r[1].SendMessage("OnPress", true);
        Assert.Equal(200f / 255, r[1].Revenge.color.g);
        r[1].SendMessage("OnPress", false);
        Assert.Equal(184f / 255, r[1].Revenge.color.g);
        r[1].SendMessage("OnClick");
        // Revenge fights role 88 with revenge set and gem type 2, taken from that record's
        // PurpleDiamond piece.
        Assert.Equal((false, 88, true, 2u), Fight());

        // The collider is enabled exactly while the loading screen shows, checked one frame after
        // each change.
        foreach (bool loading in new[] { false, true, false })
        {
            SceneLoading.Instance.Show(loading);
            Engine.Frame(0.1f);
            Assert.Equal(loading, ui.CachedCollider.enabled);
        }

        // Once the screen is closed, an enemy reply no longer rebuilds the list, so its two rows
        // remain.
        block.ShowUI(false);
        GameServerStandIn.Reply(CMD_ROB_ENEMYLISTSC.ID, new CMD_ROB_ENEMYLISTSC());
        Assert.Equal(2, ui.CompetitorList.transform.childCount);
    }

    /// <summary>
    /// With 3 of 3 snatches used, clicking a competitor row sends nothing and shows the
    /// no-snatches-left notice.
    /// </summary>
    [Fact]
    public void NoSnatchLeftSendsNoFight()
    {
        BuildScene();
        mgr.MaxSnatchingTimes = 3;
        mgr.SnatchedTimes = 3;
        // A bare row with no competitor data is enough to reach the limit check.
        var row = Template<SnatchingCompetitor>(new GameObject("Row"));
        row.SendMessage("OnClick");
        Assert.Empty(Got);
        Assert.Equal("今日夺宝次数已用完", Notice);
    }

    /// <summary>
    /// A fight result shows when the screen next opens. The notice matches win and count, and
    /// opening sends two enemy list requests. A win flies one icon per piece, and the icons are
    /// gone after 11 frames of 0.1 s.
    /// </summary>
    [Fact]
    public void FightResultShowsItsMessageAndIconsOnTheNextOpening()
    {
        BuildScene();
        Transform flyer = IconFlyin.Instance.transform;
        foreach (var (win, gem, count, text) in new[] { (1, 3u, 2, "夺宝成功，抢到2个橙宝石碎片"), (1, 3u, 0, "战斗胜利，但没有抢到碎片"), (0, 1u, 3, "夺宝失败") })
        {
            GameServerStandIn.Reply(CMD_ROB_FIGHT_RESULTSC.ID, new CMD_ROB_FIGHT_RESULTSC { m_dwWin = win, m_dwGemType = gem, m_dwRobCnt = count });
            Got.Clear();
            block.ShowUI(true);
            Assert.Equal(text, Notice);
            Assert.Equal(2, Got.OfType<CMD_ROB_ENEMYLISTCS>().Count());
            // win * count icons: 2 for the first case, none for a win with no pieces or for a
            // loss.
            Assert.Equal(Enumerable.Repeat("piece_OrangeDiamond_s", win * count), flyer.GetComponentsInChildren<UISprite>(true).Select(i => i.spriteName));
            // 1.1 s is enough for every icon to finish and be removed.
            Engine.RunFrames(11, 0.1f);
            Assert.Equal(0, flyer.childCount);
            block.ShowUI(false);
        }
    }

    /// <summary>
    /// Clicking a tab highlights only that tab, asks for that gem type's enemies and sets the
    /// current gem, while clicking the selected tab again sends nothing. The selection survives
    /// closing and reopening the screen and is cleared by Select(false).
    /// </summary>
    [Fact]
    public void TabSelectionKeepsOneTab()
    {
        BuildScene();
        block.ShowUI(true);
        Got.Clear();
        ui.Tabs[2].SendMessage("OnClick");
        Assert.Equal("normal,normal,hl", TabSprites);
        // Tab 2 sends gem type 2 and makes PurpleDiamond the current gem.
        Assert.Equal(2u, Sent<CMD_ROB_ENEMYLISTCS>().m_dwGemType);
        Assert.Equal(DiamondType.PurpleDiamond, mgr.CurDiamType);
        ui.Tabs[2].SendMessage("OnClick");
        // Clicking the already selected tab adds no request.
        Assert.Single(Got);
        ui.Tabs[1].SendMessage("OnClick");
        Assert.Equal("normal,hl,normal", TabSprites);
        Assert.Same(ui.Tabs[1], SnatchingTab.SelectedTab);

        block.ShowUI(false);
        block.ShowUI(true);
        Assert.Equal("normal,hl,normal", TabSprites);
        // Reopening asks for the selected tab's gem type, 1, instead of 0.
        Assert.Equal(1u, Sent<CMD_ROB_ENEMYLISTCS>().m_dwGemType);
        ui.Tabs[1].Select(false);
        Assert.Null(SnatchingTab.SelectedTab);
    }

    [Fact]
    public void GemNumberingNamesEachGem()
    {
        // Record type + 1 and result server type + 2 both give DiamondType + 1.
        InlayManager inlay = InlayManager.Instance;
        // Values 2 to 6 name the five gem kinds in order.
        Assert.Equal("绿宝石,蓝宝石,紫宝石,橙宝石,红宝石", string.Join(",", Enumerable.Range(2, 5).Select(inlay.GetDiamondName)));
        // true asks for the small piece icon, the name ending in _s, as the flying result icons
        // use.
        Assert.Equal("piece_RedDiamond_s", inlay.GetPieceIcon(DiamondType.RedDiamond, true));
    }
}
