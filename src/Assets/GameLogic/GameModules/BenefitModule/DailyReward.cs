/*
 * Plain data record for one daily reward entry; nothing here updates or validates its counts.
 */
namespace Assets.GameLogic.GameModules.BenefitModule
{
    // 每日奖励：类型、消耗金块、已领次数、获得铜钱、图标和名字
    public class DailyReward
    {
        public BenefitModule.RewardType Type;
        public int ConsumeGold;
        public int CurrentTimes;
        public int CoinGain;
        public string icon;
        public string name;
    }
}
