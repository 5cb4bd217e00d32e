/*
 * Holds the current VIP info, created empty together with the module, so welfareTimes reads 0
 * until something assigns new data.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.VIPModule
{
    // VIP 等级的基础数据
    public class VIPBaseData
    {
        public int welfareTimes;
    }

    public class VIPInfo
    {
        public VIPBaseData BasData = new VIPBaseData();
    }

    // VIP 模块：当前 VIP 信息由服务器设置
    public class VIPManager : Module<VIPManager>
    {
        public VIPInfo CurrentVipInfo = new VIPInfo();
    }
}
