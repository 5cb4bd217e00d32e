/*
 * Base of every game state: Enter, Update and Exit are virtual hooks that each only write a log
 * line, so a subclass that does not override Update logs once per frame.
 */
using UnityEngine;

namespace Assets.GameLogic.GameStates
{
    /// <summary>
    /// 游戏状态基类：StateManager 按类名创建，进入、每帧更新、退出。
    /// </summary>
    public class GameBaseState
    {
        public string Name()
        {
            // Uses the runtime type name, so each subclass logs under its own name without
            // overriding this.
            return GetType().Name;
        }

        public virtual void Enter()
        {
            Debug.Log(Name() + " enter");
        }

        public virtual void Update()
        {
            Debug.Log(Name() + " update frame " + Time.frameCount);
        }

        public virtual void Exit()
        {
            Debug.Log(Name() + " exit");
        }
    }
}
