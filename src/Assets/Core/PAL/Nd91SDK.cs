/*
 * Extends its base login adapter with callbacks for native initialization, update checks, leaving
 * the platform screen, session loss and app pause. It also keeps Init from answering before the
 * native side is ready.
 */
using UnityEngine;

namespace Assets.Core.PAL
{
    /// <summary>
    /// 91 登录适配器：原生 SDK 初始化完成后才回复 Init；登录结果在 redefineRes 里，格式同小米。
    /// </summary>
    public class Nd91SDK : XiaoMiSDK, SDKInterface
    {
        public string UpdateResult;
        public bool Paused = false;

        /// <summary>
        /// Because the class lists SDKInterface again, interface calls to Init reach this hiding
        /// method rather than the base one.
        /// </summary>
        public new void Init(SDKInitCallBack initcallback)
        {
            // Init and OnSDKInit may arrive in either order, and whichever runs second invokes the
            // callback. The message is empty when Init is the second one.
            _initCallBack = initcallback;
            if (_bAlreadyInited)
            {
                _initCallBack(true, string.Empty);
            }
        }

        public void OnSDKInit(string result)
        {
            _bAlreadyInited = true;
            if (_initCallBack != null)
            {
                _initCallBack(true, result);
            }
        }

        // 版本更新检查的结果
        public void OnSDKCheckUpdate(string updateResult)
        {
            UpdateResult = updateResult;
            Debug.Log(GetSDKName() + " update check " + updateResult);
        }

        // 离开平台界面时还没登录，就回到登录面板
        public void OnLeavePlatform(string result)
        {
            if (!LoginStatus)
            {
                ShowSDKLogin();
            }
        }

        // 会话失效按登出处理
        public void OnSessionInvalid()
        {
            OnLogout();
        }

        public void OnApplicationPause(bool pause)
        {
            Paused = pause;
        }
    }
}
