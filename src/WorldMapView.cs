/*
 * Each call adds one finished monster event to a per-instance counter and rewrites the progress
 * label.
 */
using UnityEngine;

/// <summary>
/// 世界地图界面：显示精英副本里已完成的怪物事件数。
/// </summary>
public class WorldMapView : MonoBehaviour
{
	public static WorldMapView Instance = null;

	public UILabel EliteProgress;

	private int _eliteMonsterEvents = 0;

	void Awake()
	{
		Instance = this;
	}

	public void OnEliteCopyMonsterEventSucess()
	{
		++_eliteMonsterEvents;
		// The count fills {0}, so after the third call the text shows 3.
		EliteProgress.text = string.Format(Localization.GetString("elite_monster_events"), _eliteMonsterEvents);
	}
}
