//本类的存在 只是为了加速load 没有它也能工作 
using System.Collections.Generic;

namespace Assets.Core
{
    using UnityEngine;

    public class PrefabCache
    {
        public static readonly PrefabCache Instance = new PrefabCache();
        /// <summary>
        /// Keyed by the exact path string passed to Load.
        /// </summary>
        private Dictionary<string, GameObject> _prefabDict = new Dictionary<string, GameObject>();

        public PrefabCache()
        {
        }

        /// <summary>
        /// Returns a cached prefab when one exists; otherwise it loads through ResourceMgr. Only
        /// non-null results are cached, so a path that failed, or that holds something other than a
        /// GameObject, is loaded again on the next call.
        /// </summary>
        public GameObject Load(string path)
        {
            if (_prefabDict.ContainsKey(path))
            {
                return _prefabDict[path];
            }

            var go = ResourceMgr.Load(path) as GameObject;
            if (go != null)
                _prefabDict[path] = go;

            return go;
        }

        /// <summary>
        /// After Clear, every path is loaded through ResourceMgr again on its next request.
        /// </summary>
        public void Clear()
        {
            _prefabDict.Clear();
        }
    }
}
