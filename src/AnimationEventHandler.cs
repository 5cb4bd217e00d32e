/*
 * Finds a bind point in the inspector-set array by GameObject name, skipping null slots; the first
 * match wins and null comes back if none matches.
 */
using UnityEngine;

// 模型动画事件处理，持有特效、受击等绑点
public class AnimationEventHandler : MonoBehaviour
{
    public Transform[] BindPoints;

    public Transform getBindPointbyName(string name)
    {
        foreach (Transform point in BindPoints)
        {
            if (point != null && point.name == name)
            {
                return point;
            }
        }
        return null;
    }
}
