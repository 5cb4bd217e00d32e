/*
 * Starts the game from the boot object. Awake records startup info, builds the framework, caches
 * state types under a namespace root, and keeps the audio, UI and resource managers alive across
 * scene loads. Start reads the localized title and enters the preload state, and Update drives the
 * framework each frame. Pausing sets a push flag, and quitting saves prefs, unwinds states and
 * destroys the kept managers. A GameException is logged and skips only the rest of its block.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.Core.Helper;

public class BootScript : MonoBehaviour {
	private Framework _framework = null;
	
	private AudioManager _audioManager = null;
	private UIRoot _uiRoot = null;
	private ResourceMgr _resMgr = null;
    /// <summary>
    /// Filled in Start from the localized game_title_chinese string.
    /// </summary>
    public static string title;

    #region UnityMessage

    public static BootScript Instance;
	private void Awake()
    {
        Assets.Core.Helper.DRAVEVANHelper.fLastGCTime = Time.time;
        Assets.Core.Helper.DRAVEVANHelper.nIOSVersion70 = GetDeviceInfo.IsOsVersion70();
        Assets.Core.Helper.DRAVEVANHelper.PostStartGameInfo();
		try
		{
			// 1.初始化框架
			this._framework = new Framework();
			this._framework.Initialize();

			// 2.初始化状态
            StateManager.Instance.StatesRoot = "Assets.GameLogic.GameStates";
			// Both states are cached by name before Start switches to PreloadState.
			StateManager.Instance.CacheState("GameBaseState");
			StateManager.Instance.CacheState("PreloadState");
			
			// 3.初始化脚本组件基础设施
			this._audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
			this._uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
			this._resMgr = FindObjectOfType(typeof(ResourceMgr)) as ResourceMgr;
			// 切换场景时保留启动对象
			DontDestroyOnLoad(gameObject);
			DontDestroyOnLoad(this._audioManager);
			DontDestroyOnLoad(this._uiRoot);
			DontDestroyOnLoad(this._resMgr);
		}
		catch (GameException ex)
		{
			Debug.LogError(ex.Message);
		}
    }
    
    // Use this for initialization
    private void Start()
    {
        title = Localization.GetString("game_title_chinese");
        try
		{
			// 4.打开预加载状态
            StateManager.Instance.ChangeState("PreloadState");
		}
		catch (GameException ex)
		{
			Debug.LogError("ChangeState Error." + ex.Message);
		}
    }
    
    // Update is called once per frame
    private void Update()
    {
		try
		{
			this._framework.Update();
		}
        catch ( GameException ex )
		{
			Debug.LogError(ex.Message);
		}
    }

	private void OnApplicationPause(bool pauseStatus)
	{
		// Only entering pause schedules anything; resuming does nothing.
		if (pauseStatus) 
		{
			ScheduleLocalNotifications();
		}
	}

	private void OnApplicationQuit()
	{
        try
		{
            TalkingDataFacade.Inst.Uninit();
			PlayerPrefs.Save();
			// States are popped before the framework disposes the state manager.
			StateManager.Instance.PopAllState();
			this._framework.Dispose();
			DestroyImmediate(this._audioManager.gameObject);
			DestroyImmediate(this._uiRoot.gameObject);
			DestroyImmediate(this._resMgr.gameObject);
		}
		catch (GameException ex)
		{
			Debug.LogError(ex.Message);
		}
	}
    #endregion

	private void ScheduleLocalNotifications()
	{
		OpenAndroidNotification(true);
		PlayerPrefs.SetInt("setting_on_push", 1);
	}

	/// <summary>
	/// Has an empty body, so the flag passed in changes nothing.
	/// </summary>
	static public void OpenAndroidNotification(bool isOpen)
	{
	}

}
