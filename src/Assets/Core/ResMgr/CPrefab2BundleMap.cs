/*
 * SBundleVersion describes one bundle entry of a version list: name, id, version, priority,
 * streaming flag and dependencies. CPrefab2BundleMap ties a resource name to the bundles it needs
 * and reports when all of them have loaded.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Core.ResMgr
{
    public class SBundleVersion
    {
        public SBundleVersion()
        {
            depends_id = new List<int>();
            depends_name = new List<string>();
            // -1 is the default for these two fields when they are not filled in.
            nLevelDep = -1;
            nSuggestPrior = -1;
        }
        public bool EqualAnother(SBundleVersion other)
        {
            // Compares only the scalar fields; the two dependency lists are not compared.
            return bundleName == other.bundleName && id == other.id && ver == other.ver && prior == other.prior && streamed == other.streamed && nLevelDep == other.nLevelDep && nSuggestPrior == other.nSuggestPrior;
        }
        public string bundleName;
        public int id;
        public int ver;
        public int prior;
        public int streamed;
        public List<int> depends_id;
        public List<string> depends_name;
        public int nLevelDep;
        public int nSuggestPrior;
    }



    public class CPrefab2BundleMap
    {
        public CPrefab2BundleMap()
        {
            bundles = new List<ResBundle>();
            bAllReady = false;
        }
        /// <summary>
        /// Once it returns true the answer is cached and never rechecked. An empty bundle list
        /// gives true.
        /// </summary>
        public bool AllReady()
        {
            if (bAllReady)
                return true;
            bAllReady = true;
            foreach (ResBundle bundle in bundles)
            {
                bAllReady = bAllReady && bundle.OK;
            }
            return bAllReady;
        }

        public string resName;
        public List<ResBundle> bundles;
        public bool bAllReady;
    }
}
