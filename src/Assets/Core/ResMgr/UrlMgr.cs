/*
 * Fetches version.txt from the update server and parses its version and dynamic-data values. The
 * server address is read from Settings once and kept in the static strServerUrl, which NetVerList
 * and ResBundle also use.
 */
using System.Collections;
using UnityEngine;
using Assets.Core.Helper;

namespace Assets.Core.ResMgr
{
    /// <summary>
    /// 读取更新服务器的版本页（"ver=1.0.0.13.0&amp;dyndata=1" 形式），服务器地址来自设置 update_url。
    /// </summary>
    public class UrlMgr
    {
        public static UrlMgr Instance = new UrlMgr();
        public static string strServerUrl = null;

        public string strDynData;
        public bool InitOK = false;
        public VersionDRAVEVAN curVersion;

        public UrlMgr()
        {
            // Each new UrlMgr replaces the static Instance, so the most recently constructed one
            // is the shared one.
            Instance = this;
        }

        public IEnumerator Init()
        {
            // Reset first, so a failed retry does not leave an earlier success reported.
            InitOK = false;
            if (strServerUrl == null)
            {
                strServerUrl = DRAVEVANHelper.ParseUrlParaByKey((ResourceMgr.Load("Settings") as TextAsset).text, "update_url");
            }
            WWW www = new WWW(strServerUrl + "version.txt");
            yield return www;
            if (www.error != null)
            {
                UnityNSLogger.Log("UrlMgr " + www.error);
                yield break;
            }
            string ver = DRAVEVANHelper.ParseUrlParaByKey(www.text, "ver");
            // A page without ver aborts here with InitOK false. If dyndata is absent, strDynData
            // becomes an empty string.
            if (ver == string.Empty)
            {
                UnityNSLogger.Log("UrlMgr no version in " + www.text);
                yield break;
            }
            curVersion = new VersionDRAVEVAN(ver);
            strDynData = DRAVEVANHelper.ParseUrlParaByKey(www.text, "dyndata");
            InitOK = true;
        }
    }
}
