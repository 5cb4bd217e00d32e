namespace Assets.GameLogic.GameStates
{
    // 游戏中状态：在这个状态里平台账号重新登录时要提示重新登录（YingYongBaoSDK 查它）
    public class InGameState : GameBaseState
    {
    }
}
