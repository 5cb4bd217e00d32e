using UnityEngine;
using Assets.GameLogic.GameModules.GameSettingModule;

public class FirstScene : MonoBehaviour 
{	
	void Awake()
    {
		// The screen stays awake while the boot scene loads.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Debug.Log("awake");
		Debug.Log("before bootscene");
		Application.LoadLevel("BootScene");
		// The loader object is destroyed once it has asked for the boot scene, so it does not
		// persist.
		Destroy(gameObject);
	}

	// Use this for initialization
	void Start()
	{

	}
	
	void OnGUI()
	{
		DrawContent();
	}
	
	private void DrawContent()
	{

	}
	
	private static Rect GetCenterRect(float width, float height, float offset)
	{
		return new Rect((Screen.width - width)/2, (Screen.height - height)/2 + offset, width, height);
	}
    
    // Update is called once per frame
    void Update()
    {

    }
}
