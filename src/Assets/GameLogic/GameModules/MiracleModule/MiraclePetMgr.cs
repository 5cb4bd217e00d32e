/*
 * Assigning CurrentPet is the only thing that raises the change event, always with reason Show.
 * Every handler added with RegisterEvent therefore hears about each assignment, including an
 * assignment of null or of the same pet again.
 */
namespace Assets.GameLogic.GameModules.MiracleModule
{
    public enum MiracleChangeReason
    {
        Show
    }

    public delegate void MiracleChange(MiracleChangeReason reason);

    /// <summary>
    /// 宠物管理：服务器设置出战宠物时通知注册者宠物已显示。
    /// </summary>
    public class MiraclePetMgr
    {
        private event MiracleChange _changeEvent;
        private Pet _currentPet;

        public Pet CurrentPet
        {
            get { return _currentPet; }
            set
            {
                // The pet is stored before the handlers run, so a handler that reads CurrentPet
                // already sees the new pet.
                _currentPet = value;
                // With no handler registered the event field is null, and invoking it would throw.
                if (_changeEvent != null)
                {
                    _changeEvent(MiracleChangeReason.Show);
                }
            }
        }

        public void RegisterEvent(MiracleChange handler)
        {
            _changeEvent += handler;
        }

        public void UnregisterEvent(MiracleChange handler)
        {
            _changeEvent -= handler;
        }
    }
}
