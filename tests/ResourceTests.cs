/*
 * Audio, animation-clip, data-table and prefab-cache tests, each run against its own temporary
 * copy of the shipped resources. The constructor copies every shipped file, adds two music clips
 * and three empty animation files, and points Engine.ResourcesRoot at the copy; Dispose quits the
 * engine, restores the shipped root and deletes the copy. Timing checks count frames of 0.02 s on
 * the simulated clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameSettingModule;
using UnityEngine;
using Xunit;

public class ResourceTests : IDisposable
{
    static readonly string Shipped = Engine.ResourcesRoot;
    /// <summary>
    /// A fresh Guid gives each test instance its own folder, so files written by one test never
    /// show up in another.
    /// </summary>
    readonly string _root = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));

    // A resource folder of the test's own: the shipped resources plus the clips the code does not name.
    public ResourceTests()
    {
        foreach (string file in Directory.GetFiles(Shipped, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(_root, Path.GetRelativePath(Shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Write("Audio/Music/A.wav", File.ReadAllBytes(Path.Combine(Shipped, "Audio/Effect/E19.wav")));
        Write("Audio/Music/B.wav", File.ReadAllBytes(Path.Combine(Shipped, "Audio/Effect/E21.wav")));
        // The animation files are zero bytes long; the loader tests only check whether a clip is
        // present.
        foreach (string clip in new[] { "run", "attack02", "skill01" }) Write("Anim/" + clip + ".anim", new byte[0]);
        Engine.ResourcesRoot = _root;
        GameSettingModule.Instance.Effect = true;
        GameSettingModule.Instance.Music = true;
    }

    void Write(string path, byte[] data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(_root, path)));
        File.WriteAllBytes(Path.Combine(_root, path), data);
    }

    public void Dispose()
    {
        Engine.Quit();
        Engine.ResourcesRoot = Shipped;
        Directory.Delete(_root, true);
    }

    static AudioManager Manager(GameObject host = null) => TestScene.Add<AudioManager>("AudioManager", a => a.audioHostPrefab = host);

    [Fact]
    public void EffectsPlayThroughTheManager()
    {
        AudioManager manager = Manager();
        AudioControl effect = manager.PlayEffect("E19", false, 0.5f, 1.5f);
        Engine.Frame(0.02f);
        Assert.Same(manager.transform, effect.transform.parent);
        Assert.Equal("E19", effect.Source.clip.name);
        Assert.True(effect.Source.isPlaying);
        Assert.Equal((0.5f, 1.5f, 255, false), (effect.Source.volume, effect.Source.pitch, effect.Source.priority, effect.Source.mute));
        Assert.Null(manager.PlayEffect("NoSuchEffect"));

        TestScene.Add<SoundEffect>("Sound", s => s.audioClip = Resources.Load("Audio/Effect/E21") as AudioClip);
        Engine.Frame(0.02f);
        Assert.Equal(2, manager.transform.childCount);

        int vibrations = Handheld.VibrateCount;
        manager.Vibrate();
        manager.Volume = 0.25f;
        Assert.Equal((vibrations + 1, 0.25f), (Handheld.VibrateCount, AudioListener.volume));

        manager.TerminateEffects();
        // Destroyed effects leave the hierarchy only once a frame has passed, so the children are
        // counted after one.
        Engine.Frame(0.02f);
        Assert.Equal(0, manager.transform.childCount);
    }

    [Fact]
    public void MuteFollowsSettingsAndSwitches()
    {
        AudioManager manager = Manager();
        GameSettingModule.Instance.Effect = false;
        AudioControl effect = manager.PlayEffect("E19");
        manager.PlayMusic("A");
        Assert.True(effect.Source.mute);
        AudioControl music = manager.transform.Find("A").GetComponent<AudioControl>();
        Assert.False(music.Source.mute);
        Assert.Equal((0, true), (music.Source.priority, music.repeatable));

        // MuteEffect and MuteMusic change sources that are already playing; the setting flipped
        // after them governs the next PlayMusic.
        manager.MuteEffect(false);
        manager.MuteMusic(true);
        Assert.False(effect.Source.mute);
        Assert.True(music.Source.mute);
        GameSettingModule.Instance.Music = false;
        manager.PlayMusic("B");
        Assert.True(manager.transform.Find("B").GetComponent<AudioControl>().Source.mute);
    }

    [Fact]
    public void EffectsEndAfterTheirClipAndMusicFades()
    {
        AudioManager manager = Manager();
        AudioControl effect = manager.PlayEffect("E19");
        manager.PlayMusic("A");
        AudioControl first = manager.transform.Find("A").GetComponent<AudioControl>();
        // 25 frames of 0.02 s are 0.5 s, at which point the music's volume reads 0.5 to two
        // decimal places.
        Engine.RunFrames(25, 0.02f);
        Assert.Equal(0.5f, first.Source.volume, 2);
        Assert.True(first.Source.loop);
        Engine.RunFrames(20, 0.02f);
        // The engine's == sees destruction: at 0.9 s in total the effect is still alive and at 1.1
        // s it is gone; Assert.NotNull would miss that.
        Assert.True(effect != null);
        Engine.RunFrames(10, 0.02f);
        Assert.True(effect == null);

        // While B plays, A stays at 0.5 for the next 0.5 s; 30 frames later A has been destroyed
        // and B has reached 0.5.
        manager.PlayMusic("B", 0f, 0.5f);
        Engine.RunFrames(25, 0.02f);
        Assert.Equal(0.5f, first.Source.volume, 2);
        Assert.True(manager.transform.Find("B").GetComponent<AudioControl>().Source.isPlaying);
        Engine.RunFrames(30, 0.02f);
        Assert.True(first == null);
        Assert.Equal(0.5f, manager.transform.Find("B").GetComponent<AudioControl>().Source.volume);

        // A delayed effect lives for its delay, its clip and the half second.
        AudioControl late = manager.PlayEffect(Resources.Load("Audio/Effect/E19") as AudioClip, 2f);
        // 125 frames are 2.5 s, past the 2 s delay, so the clip is playing; after 155 frames, 3.1
        // s, the effect is gone.
        Engine.RunFrames(125, 0.02f);
        Assert.True(late.Source.isPlaying);
        Engine.RunFrames(30, 0.02f);
        Assert.True(late == null);

        // A host with an interval plays its clip again after the clip length plus the interval.
        AudioControl host = new GameObject("Host").AddComponent<AudioControl>();
        host.repeatInterval = 1f;
        AudioControl repeat = Manager(host.gameObject).PlayEffect("E19", true);
        // At 0.8 s the clip has ended and the interval is running; at 1.6 s the clip has started
        // again.
        Engine.RunFrames(40, 0.02f);
        Assert.False(repeat.Source.isPlaying);
        Engine.RunFrames(40, 0.02f);
        Assert.True(repeat.Source.isPlaying);
    }

    [Fact]
    public void ClipsLoadOnDemandAndUnloadToTheBaseOnes()
    {
        StateManager.Instance.StatesRoot = "Assets.GameLogic.GameStates";
        StateManager.Instance.PushState("GameBaseState");
        AnimationLoader loader = TestScene.Add<AnimationLoader>("Hero", l =>
        {
            l.gameObject.AddComponent<Animation>();
            l.ani = new[]
            {
                new AniMap { strAniName = "run", strResPath = "Anim/run" },
                new AniMap { strAniName = "attack02", strResPath = "Anim/attack02" },
                new AniMap { strAniName = "skill01", strResPath = "Anim/skill01" },
                new AniMap { strAniName = "empty", strResPath = string.Empty },
            };
        });
        Animation anim = loader.animation;
        Assert.Null(anim["attack02"]);
        // A second LoadAni of the same clip keeps the state object already loaded, and an empty
        // resource path or an unmapped name loads nothing.
        loader.LoadAni("attack02");
        AnimationState loaded = anim["attack02"];
        loader.LoadAni("attack02");
        loader.LoadAni("empty");
        loader.LoadAni("unknown");
        Assert.Same(loaded, anim["attack02"]);
        Assert.Null(anim["empty"]);
        Assert.Null(anim["run"]);

        // Entering BattleState loads run and skill01 into the existing loader without any LoadAni
        // call, and a loader created during the battle gets skill01 straight away.
        StateManager.Instance.PushState("BattleState");
        Assert.NotNull(anim["run"]);
        Assert.NotNull(anim["skill01"]);
        AnimationLoader inBattle = TestScene.Add<AnimationLoader>("Buddy", l =>
        {
            l.gameObject.AddComponent<Animation>();
            l.ani = new[] { new AniMap { strAniName = "skill01", strResPath = "Anim/skill01" } };
        });
        Assert.NotNull(inBattle.animation["skill01"]);

        UnityEngine.Object.DestroyImmediate(inBattle.gameObject);
        // After the buddy is destroyed and every state is popped, only run remains; attack02,
        // loaded on demand, and skill01, from the battle, are unloaded.
        StateManager.Instance.PopAllState();
        Assert.NotNull(anim["run"]);
        Assert.Null(anim["attack02"]);
        Assert.Null(anim["skill01"]);
    }

    [Fact]
    public void TablesKeepTheFirstOfOneKey()
    {
        DataManager<ItemData> items = new DataManager<ItemData>();
        items.Load("Data/ItemData");
        // Keys come back boxed as short, so the expected list casts each one; boxed ints would not
        // compare equal.
        Assert.Equal(4, items.GetDataCount());
        Assert.Equal("宝箱钥匙", ((ItemData)items.GetData(2)).name);
        Assert.Null(items.GetData(99));
        List<object> keys = null;
        items.GetKeyList(ref keys);
        Assert.Equal(new object[] { (short)1, (short)2, (short)3, (short)101 }, keys);

        // Key 7 appears twice: the first row is kept and an error is logged, and the count of 2
        // shows that this load replaced the four earlier rows.
        Write("Data/Dup.bytes", System.Text.Encoding.UTF8.GetBytes("7\tfirst\n7\tsecond\n8\tother\n"));
        string log = TestScene.Log(() => items.Load("Data/Dup"));
        Assert.Contains("Same key (7) already existed in file: Data/Dup", log);
        Assert.Equal(("first", 2), (((ItemData)items.GetData(7)).name, items.GetDataCount()));
    }

    [Fact]
    public void PrefabCacheKeepsWhatLoaded()
    {
        PrefabCache.Instance.Clear();
        GameObject host = PrefabCache.Instance.Load("Prefabs/AudioHost");
        Assert.Null(PrefabCache.Instance.Load("Prefabs/Later"));
        Write("Prefabs/Later.prefab", System.Text.Encoding.UTF8.GetBytes("AudioSource\n"));
        Engine.ResourcesRoot = Path.Combine(_root, "Empty");
        // AudioHost comes from the cache as the same object as before, while Later, whose earlier
        // miss was not cached, cannot load from the missing Empty folder.
        Assert.Same(host, PrefabCache.Instance.Load("Prefabs/AudioHost"));
        Assert.Null(PrefabCache.Instance.Load("Prefabs/Later"));
        Engine.ResourcesRoot = _root;
        // Back on the real root, the file written above loads, so a failed load is not remembered.
        Assert.NotNull(PrefabCache.Instance.Load("Prefabs/Later"));

        PrefabCache.Instance.Clear();
        Engine.ResourcesRoot = Path.Combine(_root, "Empty");
        // Clear emptied the cache, so with no files reachable AudioHost is null.
        Assert.Null(PrefabCache.Instance.Load("Prefabs/AudioHost"));
    }
}
