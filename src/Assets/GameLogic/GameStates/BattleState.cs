/*
 * Loads every animation on entry and unloads on exit. Base logging runs first on entry and last on
 * exit, so the log lines bracket both the load and the unload.
 */
namespace Assets.GameLogic.GameStates
{
    /// <summary>
    /// 战斗状态：进入时加载全部动画，离开时卸载非基础动画。
    /// </summary>
    public class BattleState : GameBaseState
    {
        public override void Enter()
        {
            base.Enter();
            AnimationMgr.instance.LoadAllAni();
        }

        public override void Exit()
        {
            AnimationMgr.instance.UnloadAni();
            base.Exit();
        }
    }
}
