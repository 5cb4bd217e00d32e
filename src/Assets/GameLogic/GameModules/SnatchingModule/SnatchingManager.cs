/*
 * Drives the rob feature over the network. The constructor registers one handler per reply id with
 * GameOnlineManager, so replies are handled from the moment the module exists, and the Request
 * methods only send and return. Info, opponent and record replies overwrite the cached fields and
 * then raise RefreshEvent with the matching reason. A fight reply only stores the result and sets
 * ShowFightResult, which the UI has to poll. Request methods take a DiamondType and convert it to
 * the server's gem numbering.
 */
using System.Collections.Generic;
using CProto;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.InlayModule;

namespace Assets.GameLogic.GameModules.SnatchingModule
{
    public delegate void SnatchingRefresh(SnatchingRefreshReason reason);

    /// <summary>
    /// 夺宝模块：向服务器请求对手、记录和战斗，回包更新缓存并触发 RefreshEvent。
    /// 服务器的宝石类型比 DiamondType 小 1。
    /// </summary>
    public class SnatchingManager : Module<SnatchingManager>
    {
        public event SnatchingRefresh RefreshEvent;

        /// <summary>
        /// Starts on green, the first real type, so icon and request calls have a usable type
        /// before anything is selected.
        /// </summary>
        public DiamondType CurDiamType = DiamondType.GreenDiamond;
        public string TmpEnemyName;
        public bool ShowFightResult = false;
        public CMD_ROB_FIGHT_RESULTSC FightResult;
        /// <summary>
        /// These three counters hold 0 until the first info reply arrives.
        /// </summary>
        public uint MaxSnatchingTimes;
        public uint SnatchedTimes;
        public uint RecoverTime;
        public List<SnatchingRecordInfo> RecordInfoList = new List<SnatchingRecordInfo>();
        public List<SnatchingCompetitorInfo> CompetitorInfoList = new List<SnatchingCompetitorInfo>();

        public SnatchingManager()
        {
            GameOnlineManager.Instance.RegisterHandler(CMD_ROB_INFOSC.ID, OnSnatchingInfo);
            GameOnlineManager.Instance.RegisterHandler(CMD_ROB_ENEMYLISTSC.ID, OnCompetitorList);
            GameOnlineManager.Instance.RegisterHandler(CMD_ROB_RECORDLISTSC.ID, OnRecordList);
            GameOnlineManager.Instance.RegisterHandler(CMD_ROB_FIGHT_RESULTSC.ID, OnFightResult);
        }

        public void RequestRecordList()
        {
            GameOnlineManager.Instance.Send(new CMD_ROB_RECORDLISTCS());
        }

        public void RequestCompetitorList(DiamondType type)
        {
            CMD_ROB_ENEMYLISTCS msg = new CMD_ROB_ENEMYLISTCS();
            // Green (1) is sent as gem type 0 and Red (5) as 4. None (0) wraps around to
            // uint.MaxValue under C#'s default unchecked arithmetic.
            msg.m_dwGemType = (uint)type - 1;
            GameOnlineManager.Instance.Send(msg);
        }

        public void RequestFighting(bool isFakePlayer, int roleID, bool revenge, DiamondType type)
        {
            // Cleared before sending, so a result left over from an earlier fight is not shown
            // while this one is pending; OnFightResult sets the flag again.
            ShowFightResult = false;
            CMD_ROB_FIGHTCS msg = new CMD_ROB_FIGHTCS();
            msg.m_bFakePlayer = isFakePlayer;
            msg.m_dwRoleID = roleID;
            msg.m_bRevenge = revenge;
            msg.m_dwGemType = (uint)type - 1;
            GameOnlineManager.Instance.Send(msg);
        }

        // 还有夺宝次数时才能夺宝，否则提示
        public bool CanSnatch()
        {
            // Before any info reply both counts are 0, so this refuses and shows the notice. With
            // a maximum of 5 and 5 used it also refuses; with 4 used it allows the fight.
            if (SnatchedTimes >= MaxSnatchingTimes)
            {
                UIMsgCenter.Notify(Localization.GetString("snatch_notimes"));
                return false;
            }
            return true;
        }

        public string GetCurrentDiamondPieceIcon()
        {
            // Always the large icon of the currently selected type.
            return InlayManager.Instance.GetPieceIcon(CurDiamType, false);
        }

        private void OnSnatchingInfo(object msg)
        {
            CMD_ROB_INFOSC info = (CMD_ROB_INFOSC)msg;
            MaxSnatchingTimes = info.m_dwMaxCnt;
            SnatchedTimes = info.m_dwRobCnt;
            RecoverTime = info.m_dwRecoverTime;
            Refresh(SnatchingRefreshReason.SnatchingInfo);
        }

        private void OnCompetitorList(object msg)
        {
            // The reply's own list object becomes the cache, replacing the old list rather than
            // merging into it.
            CompetitorInfoList = ((CMD_ROB_ENEMYLISTSC)msg).m_enemyList;
            Refresh(SnatchingRefreshReason.CompetitorList);
        }

        private void OnRecordList(object msg)
        {
            RecordInfoList = ((CMD_ROB_RECORDLISTSC)msg).m_recordList;
            Refresh(SnatchingRefreshReason.RecordList);
        }

        private void OnFightResult(object msg)
        {
            // No RefreshEvent is raised here. The stored message keeps the server's gem numbering,
            // one below DiamondType.
            FightResult = (CMD_ROB_FIGHT_RESULTSC)msg;
            ShowFightResult = true;
        }

        private void Refresh(SnatchingRefreshReason reason)
        {
            // Null when no one has subscribed, and invoking it then would throw.
            if (RefreshEvent != null)
            {
                RefreshEvent(reason);
            }
        }
    }
}
