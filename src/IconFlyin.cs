/*
 * Flies a new icon from this object's origin to a target's position over duration seconds.
 * Instance points at the last one to wake.
 */
using UnityEngine;

/// <summary>
/// 获得物品时图标飞向界面上的目标（例如锻造按钮），飞到后消失。
/// </summary>
public class IconFlyin : MonoBehaviour
{
	public enum FlyTarget
	{
		forge
	}

	public static IconFlyin Instance = null;

	public GameObject IconPrefab;
	/// <summary>
	/// Indexed by the FlyTarget value, so forge uses Targets[0].
	/// </summary>
	public Transform[] Targets;		// 按 FlyTarget 排列
	public float duration = 1f;

	void Awake()
	{
		Instance = this;
	}

	// keep 为 false 时图标飞到后删除
	public void AddIcon(string icon, FlyTarget target, bool keep)
	{
		GameObject go = NGUITools.AddChild(gameObject, IconPrefab);
		go.GetComponent<UISprite>().spriteName = icon;
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.from = Vector3.zero;
		// The target's localPosition is used as the end point in the icon's parent space, so it
		// only lines up when the target shares this object's coordinates.
		tween.to = Targets[(int)target].localPosition;
		tween.duration = duration;
		tween.Play(true);
		if (!keep)
		{
			// Destroyed after the same number of seconds the tween lasts, so the icon disappears
			// just as it arrives.
			Destroy(go, duration);
		}
	}
}
