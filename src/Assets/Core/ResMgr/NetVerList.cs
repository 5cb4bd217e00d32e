/*
 * Downloads the server's bundle list and turns each tab-separated line into an SBundleVersion.
 * Init is a coroutine that uses the shared server address set by UrlMgr, so UrlMgr.Init has to
 * finish first. The version it records comes from the UrlMgr passed in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Core.Helper;

namespace Assets.Core.ResMgr
{
    /// <summary>
    /// 服务器的包列表 bundles.txt：每行一个包 "名字\tid\t版本\t优先级\tstreamed"。
    /// </summary>
    public class NetVerList
    {
        public List<SBundleVersion> _bundlesVer = new List<SBundleVersion>();
        public VersionDRAVEVAN _ver;
        public bool InitOK = false;

        private UrlMgr _urlMgr;

        public NetVerList(UrlMgr urlMgr)
        {
            _urlMgr = urlMgr;
        }

        public IEnumerator Init()
        {
            WWW www = new WWW(UrlMgr.strServerUrl + "bundles.txt");
            yield return www;
            // On a failed download it logs and stops, leaving InitOK false and the previous list
            // in place.
            if (www.error != null)
            {
                UnityNSLogger.Log("NetVerList " + www.error);
                yield break;
            }
            _bundlesVer = ParseBundleList(www.text);
            _ver = _urlMgr.curVersion;
            InitOK = true;
        }

        public static List<SBundleVersion> ParseBundleList(string text)
        {
            List<SBundleVersion> list = new List<SBundleVersion>();
            foreach (string line in text.Split('\n'))
            {
                // Trim removes a trailing '\r' and blanks. Lines with fewer than five fields, such
                // as empty ones, are skipped, and any extra fields are ignored.
                string[] fields = line.Trim().Split('\t');
                if (fields.Length < 5)
                {
                    continue;
                }
                SBundleVersion ver = new SBundleVersion();
                ver.bundleName = fields[0];
                // The line "ui\t3\t12\t1\t0" gives id 3, ver 12, prior 1 and streamed 0. A
                // non-numeric field makes int.Parse throw and aborts the whole parse.
                ver.id = int.Parse(fields[1]);
                ver.ver = int.Parse(fields[2]);
                ver.prior = int.Parse(fields[3]);
                ver.streamed = int.Parse(fields[4]);
                list.Add(ver);
            }
            return list;
        }
    }
}
