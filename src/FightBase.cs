/*
 * Base of fighting units. It holds the current HP, finds the animation event handler under the
 * unit, and attaches the unit to a scene node or detaches and hides it.
 */
using UnityEngine;

/// <summary>
/// 战斗单位基类（玩家、宠物）：血量、动画事件（绑点），进出场景。
/// </summary>
public class FightBase : MonoBehaviour
{
    public int CurrentHP;

    public AnimationEventHandler getAnimationEventHandler()
    {
        // Searches this object and its active children only, and gives null when none of them has
        // the component.
        return GetComponentInChildren<AnimationEventHandler>();
    }

    // 挂到 parent 下的 localPos 处并显示
    public void MoveBackToScene(Transform parent, Vector3 localPos)
    {
        gameObject.SetActive(true);
        transform.parent = parent;
        // localPos is taken in the parent's space, so the same value lands at different world
        // spots under different parents.
        transform.localPosition = localPos;
    }

    // 从所在节点上取下并隐藏
    public void RemoveFromScene()
    {
        // Clearing the parent moves the object to the scene root and keeps its world position.
        transform.parent = null;
        gameObject.SetActive(false);
    }
}
