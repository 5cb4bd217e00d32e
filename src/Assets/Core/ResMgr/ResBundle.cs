/*
 * Wraps one AssetBundle described by an SBundleVersion. LoadBundle is a coroutine that fetches the
 * zip from the local path or the update server, sets Loading while waiting and OK on success. It
 * can also register every asset name with ResourceMgr, so later lookups by name reach this bundle.
 * Load and Unload act on the loaded bundle.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Core.ResMgr
{
    /// <summary>
    /// 一个资源包：本地包从 ResourceMgr.LocalResPath 读取，否则从更新服务器下载。
    /// </summary>
    public class ResBundle
    {
        private SBundleVersion _ver;
        private bool _bLocal;
        private AssetBundle _bundle = null;

        public bool Loading = false;
        public bool OK = false;

        public ResBundle(SBundleVersion ver, bool bLocal, UrlMgr urlMgr)
        {
            _ver = ver;
            _bLocal = bLocal;
        }

        public int Ver
        {
            get { return _ver.ver; }
        }

        public int SuggestPrior
        {
            get { return _ver.nSuggestPrior; }
        }

        /// <summary>
        /// 加载包；bRegister 时把包里的每个资源名登记到 ResourceMgr，之后按名字从本包加载。
        /// </summary>
        public IEnumerator LoadBundle(bool bRegister)
        {
            Loading = true;
            string url = (_bLocal ? "file://" + ResourceMgr.LocalResPath : UrlMgr.strServerUrl) + _ver.bundleName + ".zip";
            WWW www = new WWW(url);
            yield return www;
            Loading = false;
            if (www.error != null)
            {
                UnityNSLogger.Log("LoadBundle " + url + " " + www.error);
                yield break;
            }
            _bundle = www.assetBundle;
            // OK is true only when the download produced a non-null bundle.
            OK = _bundle != null;
            if (OK && bRegister && ResourceMgr.Instance != null)
            {
                foreach (string name in _bundle.GetAllAssetNames())
                {
                    // A bundle loaded later overwrites the mapping for any asset name it shares
                    // with an earlier one.
                    ResourceMgr.Instance._ResName2Bundle[name] = this;
                }
            }
        }

        public Object Load(string name)
        {
            // Needs a loaded bundle; after Unload the bundle reference is null.
            return _bundle.Load(name);
        }

        public void Unload()
        {
            if (_bundle != null)
            {
                // Unload(false) frees the bundle but keeps the assets already loaded from it
                // alive.
                _bundle.Unload(false);
                _bundle = null;
            }
            OK = false;
        }
    }
}
