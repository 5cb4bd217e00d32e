/*
 * On first use of the singleton, reads the sdk key from the Settings text asset and creates the
 * Assets.Core.PAL adapter class of that name.
 */
using System;
using UnityEngine;
using Assets.Core.Helper;

namespace Assets.Core.PAL
{
    /// <summary>
    /// 平台抽象层：按设置 sdk（适配器类名）创建当前渠道的登录适配器。
    /// </summary>
    public class PlatformAbstractLayer : Module<PlatformAbstractLayer>
    {
        public SDKInterface SDK;

        public PlatformAbstractLayer()
        {
            string name = DRAVEVANHelper.ParseUrlParaByKey((ResourceMgr.Load("Settings") as TextAsset).text, "sdk");
            // For sdk=PPSDK this creates Assets.Core.PAL.PPSDK. With an unknown name Type.GetType
            // returns null and CreateInstance throws.
            SDK = (SDKInterface)Activator.CreateInstance(Type.GetType("Assets.Core.PAL." + name));
            Debug.Log("PlatformAbstractLayer SDK " + name);
        }
    }
}
