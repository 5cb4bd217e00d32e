// The engine's part of a run: the two scenes hold the objects below (their inspector fields wired as
// the scenes would), the first scene is loaded, frames run, the app is paused, resumed and quit.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.RegisterScene("FirstScene", () => new GameObject("FirstScene").AddComponent<FirstScene>());
        Engine.RegisterScene("BootScene", () =>
        {
            GameObject audio = new GameObject("AudioManager");
            audio.SetActive(false);
            audio.AddComponent<AudioManager>().audioHostPrefab = Resources.Load("Prefabs/AudioHost") as GameObject;
            audio.SetActive(true);
            new GameObject("UIRoot").AddComponent<UIRoot>();
            new GameObject("ResourceMgr").AddComponent<ResourceMgr>();
            new GameObject("BootScript").AddComponent<BootScript>();
        });

        Application.LoadLevel("FirstScene");
        Engine.RunFrames(4, 1f / 30f);
        Engine.Broadcast("OnApplicationPause", true);
        Engine.RunFrames(1, 1f / 30f);
        Engine.Broadcast("OnApplicationPause", false);
        Engine.RunFrames(1, 1f / 30f);
        Engine.Quit();
    }
}
