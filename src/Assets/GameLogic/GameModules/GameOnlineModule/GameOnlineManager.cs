/*
 * Central network entry point. GameOnlineManager owns the account and server managers and sends
 * messages outward. On receipt it first tells UIMsgCenter the id, then calls the handler
 * registered for that id. NotifyLoginOut shows a localized message box; a YES result clears the
 * state stack and restarts from PreloadState.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Core;

namespace Assets.GameLogic.GameModules.GameOnlineModule
{
    /// <summary>
    /// 账号管理：设为当前的账号按账号名记住。
    /// </summary>
    public class GameAccountManager
    {
        private List<GameAccount> _accounts = new List<GameAccount>();
        private GameAccount _currentAccount = new GameAccount();

        public GameAccount CurrentAccount
        {
            get { return _currentAccount; }
            set
            {
                _currentAccount = value;
                // Accounts with an empty name are not remembered. The same object is added only
                // once, but two objects sharing a name are both kept, and GetAccountByName returns
                // the one added first.
                if (value.AccountName != string.Empty && !_accounts.Contains(value))
                {
                    _accounts.Add(value);
                }
            }
        }

        public GameAccount GetAccountByName(string name)
        {
            return _accounts.Find(account => account.AccountName == name);
        }
    }

    // 服务器列表管理
    public class GameServerManager
    {
        public GameServer CurrentServer = new GameServer();
    }

    public delegate void NetMsgHandler(object msg);

    /// <summary>
    /// 联网中心：账号、服务器，向游戏服务器发消息，收到的回包结束对它的等待并交给登记了它的模块。
    /// </summary>
    public class GameOnlineManager : Module<GameOnlineManager>
    {
        public GameAccountManager AccountManager = new GameAccountManager();
        public GameServerManager ServerManager = new GameServerManager();

        private Dictionary<int, NetMsgHandler> _handlers = new Dictionary<int, NetMsgHandler>();

        public GameOnlineManager()
        {
            // Incoming messages are routed here only after the singleton has been constructed.
            GameServerStandIn.Client = Receive;
        }

        public void Send(object msg)
        {
            GameServerStandIn.Send(msg);
        }

        public void Receive(int id, object msg)
        {
            // Runs for every id, including ids that have no registered handler.
            UIMsgCenter.OnNetMsg(id);
            NetMsgHandler handler;
            if (_handlers.TryGetValue(id, out handler))
            {
                handler(msg);
            }
        }

        public void RegisterHandler(int id, NetMsgHandler handler)
        {
            // Each id has one handler; registering again replaces the earlier one.
            _handlers[id] = handler;
        }

        /// <summary>
        /// 登录状态变了：提示玩家，确认后回到预加载重新登录；force 时只有确认按钮。
        /// </summary>
        public void NotifyLoginOut(string msgKey, bool force)
        {
            Debug.Log("NotifyLoginOut " + msgKey);
            UIMsgCenter.Instance.MessageBox.Show(Localization.GetString(msgKey),
                force ? UIMsgBox.ButtonType.OK : UIMsgBox.ButtonType.YESNO,
                OnLoginOut, null, Localization.GetString("ok"), Localization.GetString("cancle"), string.Empty);
        }

        private void OnLoginOut(UIMsgBox.Result result)
        {
            if (result.ResultID == UIMsgBox.ResultID.YES)
            {
                // PopAllState calls Exit on every state from the top down, and PreloadState is
                // then pushed onto the empty stack.
                StateManager.Instance.PopAllState();
                StateManager.Instance.ChangeState("PreloadState");
            }
        }
    }
}
