/*
 * Stop disables this component, so Unity stops calling its per-frame methods until it is enabled
 * again.
 */
using UnityEngine;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    // 寻路移动控制，停止后不再移动角色
    public class NavMotionControler : MonoBehaviour
    {
        public void Stop()
        {
            enabled = false;
        }
    }
}
