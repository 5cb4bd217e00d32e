/*
 * Holds the active formation and raises ChangeEvent with ChangeReason.Active whenever it is
 * assigned.
 */
using Assets.Core;

namespace Assets.GameLogic.GameModules.BattleFormation
{
    public enum ChangeReason
    {
        Active
    }

    public delegate void FormationChange(ChangeReason reason);

    /// <summary>
    /// 阵型管理：服务器设置当前阵型时通知订阅者。
    /// </summary>
    public class BattleFormationMgr : Module<BattleFormationMgr>
    {
        public event FormationChange ChangeEvent;
        private BattleFormation _activeFormation;

        public BattleFormation ActiveFormation
        {
            get { return _activeFormation; }
            set
            {
                // The value is stored before the event fires, so handlers reading ActiveFormation
                // see the new value. Assigning the same formation or null still fires the event.
                _activeFormation = value;
                if (ChangeEvent != null)
                {
                    ChangeEvent(ChangeReason.Active);
                }
            }
        }
    }
}
