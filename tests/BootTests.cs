/*
 * Boot and scene-change tests drive the simulated Engine: each registers scene builders by name,
 * loads a level, advances frames of 0.05 s and checks the loaded level, screen settings, the
 * current state, PlayerPrefs and which objects still exist. BuildBootScene supplies the four boot
 * objects, either as a scene builder or called directly; xUnit makes a new instance per test and
 * calls Dispose after it, so every test ends with Engine.Quit.
 */
using System;
using System.IO;
using Assets.Core;
using Assets.GameLogic.GameModules.Worldmap;
using UnityEngine;
using Xunit;

public class BootTests : IDisposable
{
    static void BuildBootScene()
    {
        // The AudioManager gets the shipped Prefabs/AudioHost prefab as its audioHostPrefab; the
        // other three need no set-up.
        TestScene.Add<AudioManager>("AudioManager", a => a.audioHostPrefab = Resources.Load("Prefabs/AudioHost") as GameObject);
        new GameObject("UIRoot").AddComponent<UIRoot>();
        new GameObject("ResourceMgr").AddComponent<ResourceMgr>();
        new GameObject("BootScript").AddComponent<BootScript>();
    }

    public void Dispose() => Engine.Quit();

    [Fact]
    public void BootReachesPreloadPausesAndQuits()
    {
        Engine.RegisterScene("FirstScene", () => new GameObject("FirstScene").AddComponent<FirstScene>());
        Engine.RegisterScene("BootScene", BuildBootScene);
        Application.LoadLevel("FirstScene");
        // Only FirstScene is loaded here; three frames are enough for the boot to move on to
        // BootScene, as the next assertions check.
        Engine.RunFrames(3, 0.05f);

        Assert.Equal("BootScene", Application.loadedLevelName);
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(FirstScene)));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.False(Screen.autorotateToLandscapeLeft || Screen.autorotateToLandscapeRight || Screen.autorotateToPortrait);
        Assert.Equal("PreloadState", StateManager.Instance.CurrentState().Name());
        Assert.Equal("大地图冒险", BootScript.title);

        PlayerPrefs.SetInt("setting_on_push", 0);
        Engine.Broadcast("OnApplicationPause", false);
        Assert.Equal(0, PlayerPrefs.GetInt("setting_on_push"));
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal(1, PlayerPrefs.GetInt("setting_on_push"));

        AudioManager audio = AudioManager.Instance;
        // The prefs file is deleted first, so finding the key in it afterwards proves the quit
        // handler saved PlayerPrefs anew.
        File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
        Engine.Broadcast("OnApplicationQuit", null);
        Assert.False(TalkingDataFacade.Inst.Running);
        Assert.Contains("setting_on_push", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
        Assert.Null(StateManager.Instance.CurrentState());
        // The engine's == treats a destroyed object as null, so this sees the AudioManager
        // destroyed; Assert.Null would compare the raw reference and fail.
        Assert.True(audio == null);
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(UIRoot)));
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(ResourceMgr)));
    }

    [Fact]
    public void SceneChangeKeepsTheBootObjects()
    {
        GameObject panel = null, old = null;
        Engine.RegisterScene("BootScene", () =>
        {
            BuildBootScene();
            old = new GameObject("Terrain");
            panel = new GameObject("Panel");
            SceneLoading loading = TestScene.Add<SceneLoading>("SceneLoading", s => s.Panel = panel);
            loading.transform.parent = ((UIRoot)UnityEngine.Object.FindObjectOfType(typeof(UIRoot))).transform;
            panel.transform.parent = loading.transform;
        });
        Engine.RegisterScene("MainCity", () => new GameObject("MainCity"));
        Application.LoadLevel("BootScene");
        Engine.RunFrames(2, 0.05f);

        WorldmapModule.Instance.WarpMainCity();
        Assert.True(panel.activeSelf);
        string log = TestScene.Log(() => Engine.RunFrames(2, 0.05f));
        // \s+ allows only whitespace between the two messages, so the PreloadState update is the
        // next log line after MainCity loads.
        Assert.Matches("Scene loaded: MainCity\\s+PreloadState update", log);
        Assert.False(panel.activeSelf);
        // Terrain belonged only to the boot scene, so the change destroys it; the engine's ==
        // reports that as null.
        Assert.True(old == null);
        foreach (Type type in new[] { typeof(BootScript), typeof(AudioManager), typeof(UIRoot), typeof(ResourceMgr) })
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(type));
    }

    [Fact]
    public void UnknownStateRaisesAndStartLogsIt()
    {
        Assert.Throws<GameException>(() => StateManager.Instance.PushState("NoSuchState"));

        BuildBootScene();
        StateManager.Instance.Intialize();
        // StatesRoot is set after Intialize, so the PreloadState the boot asks for in the next
        // frames cannot be resolved; the failure must show up as a logged error, not an exception.
        StateManager.Instance.StatesRoot = "Nowhere";
        string log = TestScene.Log(() => Engine.RunFrames(2, 0.05f));

        Assert.Contains("ChangeState Error.Unknown state: PreloadState", log);
        Assert.DoesNotContain("Exception", log);
        Assert.Null(StateManager.Instance.CurrentState());
    }
}
