/*
 * Exercises the world-map team march, the treasure-chest event and two uScript action nodes
 * against a simulated engine. The constructor resets the manager singletons, and each test then
 * builds scene objects with small factories (Child, Unit, Master, Formation, Team, Center, Chest).
 * It calls the component under test, steps time with Run and asserts on parenting, active flags,
 * playing clips, label text and module state. Dispose passes the map-event result message ID to
 * UIMsgCenter and then quits the engine.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.GameModules.BattleFormation;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.MiracleModule;
using Assets.GameLogic.GameModules.Worldmap;
using CProto;
using UnityEngine;
using Xunit;

public class WorldMapTests : IDisposable
{
    /// <summary>
    /// Every manager the tests touch is recreated before each test, and StatesRoot is set on the
    /// StateManager instance Fresh has just made.
    /// </summary>
    public WorldMapTests()
    {
        TestScene.Fresh<CharacterManager>();
        TestScene.Fresh<MiracleMgr>();
        TestScene.Fresh<BuddyManager>();
        TestScene.Fresh<BattleFormationMgr>();
        TestScene.Fresh<WorldmapModule>();
        TestScene.Fresh<DungeonModule>();
        TestScene.Fresh<StateManager>();
        StateManager.Instance.StatesRoot = "Assets.GameLogic.GameStates";
    }

    public void Dispose()
    {
        UIMsgCenter.OnNetMsg(CMD_MAPEVENT_RESULTSC.ID);
        Engine.Quit();
    }

    /// <summary>
    /// Each frame advances 0.02 s, so 50 frames make one second; Run(48) is 0.96 s.
    /// </summary>
    static void Run(int frames) => Engine.RunFrames(frames, 0.02f);

    /// <summary>
    /// Parents the new object only when parent is non-null. The first clip name adds the Animation
    /// component, later names reuse it, and with no names no Animation is added at all, which is
    /// what the bare chest relies on.
    /// </summary>
    static GameObject Child(string name, Component parent = null, params string[] clips)
    {
        var go = new GameObject(name);
        go.transform.parent = parent ? parent.transform : null;
        foreach (string c in clips) (go.animation ?? go.AddComponent<Animation>()).AddClip(new AnimationClip(), c);
        return go;
    }

    // A fighter: a model with walk/stand clips and a head bar.
    static T Unit<T>(uint id) where T : FightBase
    {
        var u = new GameObject("Unit").AddComponent<T>();
        Child("Model", u, "walk", "stand");
        CharacterBar bar = Child("Bar", u).AddComponent<CharacterBar>();
        // Only a Player gets the role ID and the bar reference; a Pet's Bar child stays unlinked,
        // so TeamJob finds it by name.
        if (u is Player p) { p.RoleDynamicInfo.m_dwRoleID = id; p.CharacterBar = bar; }
        return u;
    }

    /// <summary>
    /// Role ID 1 matters because formation cells with that role are matched to the master; TeamJob
    /// expects Init to disable the NavMotionControler added here.
    /// </summary>
    static Player Master()
    {
        var m = Unit<Player>(1);
        m.gameObject.AddComponent<NavMotionControler>();
        CharacterManager.Instance.Master = m.gameObject;
        return m;
    }

    /// <summary>
    /// Values are read as (Order, PlayerRoleID) pairs; an odd count would index past the end on
    /// pairs[i + 1].
    /// </summary>
    static void Formation(params int[] pairs)
    {
        var f = new BattleFormation();
        for (int i = 0; i < pairs.Length; i += 2) f.Cells.Add(new BattleFormationCell { Order = pairs[i], PlayerRoleID = (uint)pairs[i + 1] });
        BattleFormationMgr.Instance.ActiveFormation = f;
    }

    /// <summary>
    /// Layer 9 and duration 1 are what Init is expected to copy to the units and the surface tween.
    /// The surface TweenRotation starts disabled so Rolling can be seen enabling it, and no petLoc
    /// is assigned here.
    /// </summary>
    static TeamController Team() => TestScene.Add<TeamController>("Team", t =>
    {
        t.gameObject.layer = 9;
        t.duration = 1f;
        GameObject Slot() => Child("Slot", t, "Staff@walk", "Staff@stand");
        t.masterLoc = Slot();
        t.buddyLocs = new[] { Slot(), Slot() };
        (t.surface = Child("Surface")).AddComponent<TweenRotation>().enabled = false;
        t.surfacePvp = Child("SurfacePvp");
        t.gizmos = Child("Gizmos");
        Child("Camera", t);
    });

    /// <summary>
    /// Placement means direct parenting to the slot, not being somewhere below it.
    /// </summary>
    static bool In(GameObject slot, Component u) => u.transform.parent == slot.transform;
    /// <summary>
    /// The first Animation found in the children is the Model's, since units carry none of their
    /// own.
    /// </summary>
    static bool Plays(Component c, string clip) => c.GetComponentInChildren<Animation>().IsPlaying(clip);

    [Fact]
    public void TeamJob()
    {
        Player master = Master(), b2 = Unit<Player>(2), b3 = Unit<Player>(3);
        var pet = Unit<Pet>(0);
        MiracleMgr.Instance.PetMgr.CurrentPet = pet;
        BuddyManager.Instance.BuddyTeam.Buddies.AddRange(new[] { b2, b3 });
        // Master takes order 1, b2 order 2 goes to buddyLocs[0] and b3 order 3 to buddyLocs[1].
        Formation(1, 1, 2, 2, 3, 3);
        WorldmapModule.Instance.CurrentMap.PvpScene = true;
        UITweener fold = null;
        // The fold TweenPosition starts disabled and is kept in fold so Rolling can be checked for
        // enabling it.
        TestScene.Add<MainUI>("MainUI", m => m.ButtonController = TestScene.Add<MainUIButtonController>("Buttons", b =>
            (fold = b.FoldTween = b.gameObject.AddComponent<TweenPosition>()).enabled = false));
        var team = Team();
        // No helper rotates gizmos, so this 9 degrees around z is already applied before Init
        // runs.
        Assert.Equal(9f, team.gizmos.transform.localRotation.eulerAngles.z, 3);

        team.Init();
        Assert.True(In(team.masterLoc, master) && In(team.buddyLocs[0], b2) && In(team.buddyLocs[1], b3) && In(team.petLoc, pet) && master.gameObject.layer == 9);
        Assert.False(master.CharacterBar.gameObject.activeSelf || pet.transform.Find("Bar").gameObject.activeSelf || master.GetComponent<NavMotionControler>().enabled);
        Assert.True(team.petLoc.transform.parent == team.transform && team.petLoc.transform.childCount == 1);
        var ground = team.surface.GetComponent<TweenRotation>();
        var cam = team.transform.Find("Camera");
        // surfacePvp is expected active because PvpScene was set above.
        Assert.True(ground.duration == 1f && cam.GetComponent<GrayscaleEffect>() && team.surfacePvp.activeSelf);

        team.Rolling();
        Assert.True(team.masterLoc.animation.IsPlaying("Staff@walk") && team.petLoc.animation.IsPlaying("Staff@walk"));
        Assert.True(Plays(master, "walk") && Plays(b3, "walk") && ground.enabled && fold.enabled);
        // Two Rolling calls 0.96 s apart: still moving after 96 frames (1.92 s), stopped by 102
        // (2.04 s), so the second call prolongs the march.
        Run(48);
        team.Rolling();
        Run(48);
        Assert.False(team.IsStopped());
        Run(6);
        Assert.True(team.IsStopped() && team.buddyLocs[1].animation.IsPlaying("Staff@stand") && Plays(b2, "stand") && !ground.enabled);
        // With an event in progress, the roll stops between 23 and 28 frames, 0.46 to 0.56 s, well
        // short of the 1 s duration.
        DungeonModule.Instance.State.EventProcessing = true;
        team.Rolling();
        Run(23);
        Assert.False(team.IsStopped());
        Run(5);
        Assert.True(team.IsStopped());

        // Over 30 frames (0.6 s) the camera moves to y 0 when the team is shown and back to y 5
        // when hidden.
        team.ShowTeam(true);
        Run(30);
        Assert.Equal(0f, cam.localPosition.y, 3);
        team.ShowTeam(false);
        Run(30);
        Assert.Equal(5f, cam.localPosition.y, 3);

        team.Terminate();
        foreach (FightBase u in new FightBase[] { master, b2, b3, pet })
            Assert.True(u.transform.parent == null && !u.gameObject.activeSelf && u.gameObject.layer == 0);
        GameObject.DestroyImmediate(team.gameObject);
        CharacterManager.Instance.Master = null;
        // Runs after the team is destroyed, so reassigning the formation must not depend on a live
        // TeamController.
        Formation(1, 2);
    }

    [Fact]
    public void BuddiesFillSlotsByOrderSkippingOrderZeroTheMasterAndStrangers()
    {
        var team = Team();
        team.Init();
        // With no master and no pet, Init leaves petLoc unset.
        Assert.Null(team.petLoc);

        Player master = Master(), b2 = Unit<Player>(2), b3 = Unit<Player>(3), b4 = Unit<Player>(4);
        BuddyManager.Instance.BuddyTeam.Buddies.AddRange(new[] { b2, b3, b4 });
        // Order 0 (role 4) is skipped, role 1 is the master, and role 9 is no buddy. The rest sort
        // by order: order 3 is b3, going to buddyLocs[0], and order 4 is b2, going to
        // buddyLocs[1].
        Formation(4, 2, 0, 4, 1, 1, 3, 3, 2, 9);
        team.Init();
        Assert.True(In(team.masterLoc, master) && In(team.buddyLocs[0], b3) && In(team.buddyLocs[1], b2));
        Assert.False(b4.transform.parent || team.surfacePvp.activeSelf);
        // Assigning the formation alone re-places the team without Init: b2 moves to slot 0, while
        // b3, no longer listed, is detached and deactivated.
        Formation(2, 2);
        Assert.True(In(team.buddyLocs[0], b2) && !b3.transform.parent && !b3.gameObject.activeSelf);

        var pet = Unit<Pet>(0);
        MiracleMgr.Instance.PetMgr.CurrentPet = pet;
        // The second pet does not replace the first; petLoc still holds one child.
        MiracleMgr.Instance.PetMgr.CurrentPet = Unit<Pet>(5);
        Assert.True(In(team.petLoc, pet) && team.petLoc.transform.childCount == 1);
    }

    static UIMsgCenter Center() => TestScene.Add<UIMsgCenter>("UIMsgCenter", m =>
    {
        m.NoticeLabel = m.gameObject.AddComponent<UILabel>();
        m.SystemLabel = Child("System").AddComponent<UILabel>();
        (m.WaitBlock = Child("WaitBlock")).SetActive(false);
    });

    // bare: models of their own with no Animation, placed before InitEvent, which hides them.
    static TreasureEvent Chest(LinkEvent ev, out Transform gizmo, bool bare = false)
    {
        var g = gizmo = Child("Gizmo").transform;
        var root = Child("Root", g);
        var chest = TestScene.Add<TreasureEvent>("Chest", c =>
        {
            if (bare) { Child("Appearance", c); Child("Appearance", root.transform); }
            c.gameObject.AddComponent<BoxCollider>();
            c.effect = Child("Fx");
            c.battleEffect = Child("BattleFx");
            c.Event = ev;
            c.Gizmo = g.gameObject;
        });
        // With true, InitEvent builds the Appearance models with their clips; TreasureJob expects
        // the Root copy at local scale x 2 and the gizmo inactive.
        chest.InitEvent(!bare);
        return chest;
    }

    /// <summary>
    /// set fills the nested treasure result of the reply being built, so each test lists only the
    /// fields it needs.
    /// </summary>
    static CMD_MAPEVENT_RESULTSC Result(byte code, Action<TreasureEventResult> set)
    {
        var r = new CMD_MAPEVENT_RESULTSC { m_bResult = code };
        set(r.m_treasureEventResult);
        return r;
    }

    static Animation Look(Transform host) => host.Find("Appearance").animation;

    [Fact]
    public void TreasureJob()
    {
        var ui = Center();
        TestScene.Add<AudioManager>("Audio");
        // Read only to create the singleton before the chest is activated.
        _ = GameOnlineManager.Instance;
        var chest = Chest(new LinkEvent { BindId = 1 }, out Transform gizmo);
        Animation widget = Look(chest.transform), model = Look(gizmo.Find("Root"));
        Assert.True(widget.gameObject.activeSelf && !gizmo.gameObject.activeSelf && model.transform.localScale.x == 2f);
        // After 6 frames the chest is touchable and its widget idle.
        Run(6);
        Assert.True(chest.collider.enabled && !widget.isPlaying);

        chest.Touch();
        Assert.True(AudioManager.Instance.transform.Find("E19") && widget.IsPlaying("enable") && model.IsPlaying("enable"));
        chest.Activate();
        Assert.False(chest.collider.enabled);
        // The wait block stays hidden through 99 frames and shows by 101, about two seconds after
        // Activate; the reply hides it again.
        Run(99);
        Assert.False(ui.WaitBlock.activeSelf);
        Run(2);
        Assert.True(ui.WaitBlock.activeSelf);
        var r = Result(1, t => { t.m_dwCostItem = 2; t.m_wBaseID0 = 1; t.m_bCount0 = 3; t.m_wBaseID1 = 101; t.m_bCount1 = 1; t.m_dwCopper = 500; });
        GameServerStandIn.Reply(CMD_MAPEVENT_RESULTSC.ID, r);
        Assert.False(ui.WaitBlock.activeSelf);

        // Code 1 gives a cost line, one line per item and the copper line. Copper 500 is also
        // recorded in Outputs under key 32.
        chest.PostActivate(r);
        Assert.Equal("打开宝箱消耗了宝箱钥匙\n从宝箱中获得铜钱袋×3\n从宝箱中获得绿宝石碎片×1\n从宝箱中获得铜钱500\n", ui.SystemLabel.text);
        Assert.Equal("铜钱+500", ui.NoticeLabel.text);
        Assert.Equal(new Dictionary<int, int> { { 32, 500 } }, DungeonModule.Instance.State.Outputs);
        Assert.True(AudioManager.Instance.transform.Find("E21") && widget.IsPlaying("activate") && model.IsPlaying("activate") && widget.transform.Find("Fx(Clone)"));
    }

    [Fact]
    public void RewardsGoToOutputsAndBattleStartsASecondLater()
    {
        var ui = Center();
        var view = TestScene.Add<WorldMapView>("View", v => v.EliteProgress = v.gameObject.AddComponent<UILabel>());
        // With DungeonType 2 the view's EliteProgress label is updated on an elite result.
        DungeonModule.Instance.DungeonType = 2;
        var state = DungeonModule.Instance.State;
        state.Current.BattleScene = "Battle7";
        var chest = Chest(new LinkEvent { BindId = 2 }, out Transform gizmo);
        chest.PostActivate(Result(1, t => { t.m_dwGold = 7; t.m_dwExp = 8; t.m_dwContribution = 9; t.m_dwReputation = 10; t.m_dwClover = 11; t.m_dwMonsterGroupID = 5000; t.m_dwPlayerRank = 3; }));
        // Traced mapping: gold 7 to key 31, exp 8 to 0, contribution 9 to 38, reputation 10 to 37,
        // clover 11 to 35.
        Assert.Equal(new Dictionary<int, int> { { 31, 7 }, { 0, 8 }, { 38, 9 }, { 37, 10 }, { 35, 11 } }, state.Outputs);
        Assert.EndsWith("夜魄铜11\n[ff0000]宝箱里跳出了精英怪物！[-]\n[ff0000]有玩家来抢宝箱！[-]\n", ui.SystemLabel.text);
        // A monster group suspends the dungeon state and spawns BattleFx under the gizmo's model.
        Assert.True(state.Suspended && gizmo.Find("Root/Appearance/BattleFx(Clone)"));
        Assert.Equal("已完成精英怪物事件：1", view.EliteProgress.text);
        // No state after 48 frames, BattleState by 51, matching a delay of about 50 frames (one
        // second).
        Run(48);
        Assert.Null(StateManager.Instance.CurrentState());
        Run(3);
        Assert.Equal("BattleState", StateManager.Instance.CurrentState().Name());
        Assert.Equal("Battle7", WorldmapModule.Instance.BattleScene);

        ui.SystemLabel.text = "";
        // Group 4999 gives the plain monster line, 5000 the elite one, and a nonzero player rank
        // adds the red line about other players.
        chest.PostActivate(Result(1, t => t.m_dwMonsterGroupID = 4999));
        Assert.Equal("[ff0000]宝箱里跳出了怪物！[-]\n", ui.SystemLabel.text);
        ui.SystemLabel.text = "";
        chest.PostActivate(Result(1, t => t.m_dwCostItem = 2));
        Assert.Equal("打开宝箱消耗了宝箱钥匙\n宝箱是空的\n", ui.SystemLabel.text);
        Assert.Equal("什么也没有", ui.NoticeLabel.text);
    }

    [Fact]
    public void FailuresReopenTheChestAndOpenedChestsStayShut()
    {
        var ui = Center();
        // A chest with LastResult counts as won and one with Param0 1 as taken; both start with
        // colliders off and with "activate" held at its last frame.
        var won = Chest(new LinkEvent { BindId = 1, LastResult = Result(1, t => { }) }, out Transform gizmo);
        var taken = Chest(new LinkEvent { BindId = 1, Param0 = 1 }, out _);
        Animation[] opened = { Look(won.transform), Look(gizmo.Find("Root")), Look(taken.transform) };
        Assert.False(won.collider.enabled || taken.collider.enabled);
        Run(6);
        foreach (Animation a in opened) Assert.True(a["activate"].enabled && a["activate"].normalizedTime == 1f);
        // Touching and activating an opened chest plays nothing and never raises the wait block.
        won.Touch();
        won.Activate();
        Run(110);
        Assert.False(opened[0].IsPlaying("enable") || ui.WaitBlock.activeSelf);

        var bare = Chest(new LinkEvent { BindId = 1, Param0 = 1 }, out _, true);
        // Appearance objects without an Animation must not make the frame updates throw.
        Assert.DoesNotContain("Exception", TestScene.Log(() => Run(6)));
        Assert.False(bare.transform.Find("Appearance").gameObject.activeSelf || bare.collider.enabled);

        var chest = Chest(new LinkEvent { BindId = 1 }, out _);
        chest.Activate();
        // Code 6 with a cost item re-enables the collider and posts the missing-key notice.
        chest.PostActivate(Result(6, t => t.m_dwCostItem = 2));
        Assert.True(chest.collider.enabled);
        Assert.Equal("缺少宝箱钥匙，无法打开宝箱", ui.NoticeLabel.text);
        ui.NoticeLabel.text = "";
        chest.Activate();
        // Code 6 without a cost item and code 2 still leave the chest reopenable but add no text.
        chest.PostActivate(Result(6, t => { }));
        chest.PostActivate(Result(2, t => t.m_dwCostItem = 2));
        Assert.True(chest.collider.enabled);
        Assert.Equal("", ui.NoticeLabel.text + ui.SystemLabel.text);
    }

    [Fact]
    public void UScriptNodesJudgeAliveAndFindBindPointsOrChildren()
    {
        var fighter = new GameObject("Fighter").AddComponent<FightBase>();
        var handler = Child("Model", fighter).AddComponent<AnimationEventHandler>();
        var hit = Child("Hit", handler).transform;
        hit.localPosition = new Vector3(1f, 2f, 3f);
        handler.BindPoints = new[] { null, hit };
        Child("Deep", handler);
        var rock = new GameObject("Rock");
        Child("Deep", Child("Mid", rock.transform).transform).transform.localPosition = new Vector3(0f, 4f, 0f);

        // A GameObject without a FightBase leaves the previous verdict unchanged: after the HP 1
        // fighter it stays Alive, after the HP 0 fighter it stays Dead.
        var alive = new uScriptAct_GameObjectAlive();
        alive.In(null);
        Assert.True(alive.Dead && !alive.Alive);
        fighter.CurrentHP = 1;
        alive.In(fighter.gameObject);
        alive.In(rock);
        Assert.True(alive.Alive && !alive.Dead);
        fighter.CurrentHP = 0;
        alive.In(fighter.gameObject);
        alive.In(rock);
        Assert.True(alive.Dead);

        // With an AnimationEventHandler only BindPoints are searched, skipping the null entry, so
        // "Deep" fails there. Rock has no handler and is searched recursively, finding Mid/Deep.
        var get = new uScriptAct_GetChildRecursively();
        Assert.True(get.In(fighter.gameObject, "Hit") == new Vector3(1f, 2f, 3f) && get.Success && !get.Failed);
        Assert.True(get.In(fighter.gameObject, "Deep") == Vector3.zero && get.Failed);
        Assert.True(get.In(rock, "Deep") == new Vector3(0f, 4f, 0f) && get.Success);
        Assert.True(get.In(rock, "Nowhere") == Vector3.zero && get.Failed && !get.Success);
    }
}
