/*
 * Module singleton that only defines the reward categories used by DailyReward.Type.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.BenefitModule
{
    // 福利模块
    public class BenefitModule : Module<BenefitModule>
    {
        public enum RewardType
        {
            Salary,
            Welfare,
            Recharge,
            GangSalary
        }
    }
}
