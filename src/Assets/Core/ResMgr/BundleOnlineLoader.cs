/*
 * Checks the server for a newer "gamedata" bundle and swaps it in at runtime. FetchGameData
 * reports OK at once when dynamic resources are off or strDynData is "0". It ignores repeat calls
 * while a fetch is running, then starts the GetUrlMgr coroutine through ResourceMgr.RunTask. The
 * coroutine initialises a UrlMgr and compares build versions. It then reads the server version
 * list and compares the gamedata bundle version against the local one. If needed, it downloads the
 * new bundle, repoints ResourceMgr's maps to it and reloads data tables. The result is reported
 * once through onGameDataFetched at the end, and then the in-fetch flag is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.BabelModule;

namespace Assets.Core.ResMgr
{
    public class BundleOnlineLoader
    {
        public delegate void OnGameDataFetched(GameDataFetchState nState);
        public static BundleOnlineLoader Instance = new BundleOnlineLoader();    
        public OnGameDataFetched onGameDataFetched;
        public BundleOnlineLoader()
        {
            // The most recently constructed loader becomes Instance, and FetchGameData works on
            // Instance's fields rather than its own.
            Instance = this;
        }
        /// <summary>
        /// Resets the cached version and the fetch flag, unloads any downloaded bundle, and drops
        /// the callback.
        /// </summary>
        public void Destroy()
        {
            curVer = null;
            bInFetch = false;
            if (null != resBDDownload)
            {
                resBDDownload.Unload();
                resBDDownload = null;
            }
            onGameDataFetched = null;

        }
        public ResBundle resBDDownload = null;
        bool bInFetch = false;
        VersionDRAVEVAN curVer = null;

        public void FetchGameData()
        {
            if((ResourceMgr.Instance != null && !ResourceMgr.Instance.bDynamicRes) || UrlMgr.Instance.strDynData == "0")
            {
                if (null != BundleOnlineLoader.Instance.onGameDataFetched)
                    BundleOnlineLoader.Instance.onGameDataFetched(GameDataFetchState.GDS_OK);
                return;
            }
            // During a running download, a repeat call reports DOWNLOADING here and then returns
            // at the in-fetch check below.
            if (null != BundleOnlineLoader.Instance.resBDDownload && BundleOnlineLoader.Instance.resBDDownload.Loading && null != BundleOnlineLoader.Instance.onGameDataFetched)
            {
                BundleOnlineLoader.Instance.onGameDataFetched(GameDataFetchState.GDS_DOWNLOADING);
            }
            if (BundleOnlineLoader.Instance.bInFetch)
            {
                UnityNSLogger.Log("FetchGameData in Fetch");
                return;
            }
            BundleOnlineLoader.Instance.bInFetch = true;
            BundleOnlineLoader.Instance.resBDDownload = null;
            // The local version is read only once. After a successful check it is replaced with
            // the server list's version, so later fetches compare against that.
            if (null == BundleOnlineLoader.Instance.curVer)
            {
                BundleOnlineLoader.Instance.curVer = ResourceMgr.Instance.GetCurrentResVersion;
            }
            UnityNSLogger.Log("FetchGameData localVer" + BundleOnlineLoader.Instance.curVer.GetVersion());
            ResourceMgr.Instance.RunTask(BundleOnlineLoader.Instance.GetUrlMgr());

        }
        public IEnumerator GetUrlMgr()
        {
            UrlMgr urlMgr = new UrlMgr();
            // The inner enumerator is stepped by hand and each of its yields is forwarded, so this
            // coroutine waits until the inner one finishes.
            IEnumerator eInitFun = urlMgr.Init();
            while (eInitFun.MoveNext())
            {
                yield return eInitFun.Current;
            }
            // Stays ERR unless one of the paths below sets OK.
            GameDataFetchState nResult = GameDataFetchState.GDS_ERR;
            if (!urlMgr.InitOK)
            {
                UnityNSLogger.Log("!UrlMgr.Instance.InitOK");
            }
            else
            {
                UnityNSLogger.Log("FetchGameData curverPHP" + urlMgr.curVersion.GetVersion());

                bool bFinished = false;
                try
                {
                    // Build versions are compared as integers. For example, server "12" against
                    // local "12" gives OK with no download, while "13" against "12" goes on to the
                    // version list. A parse failure is logged and the result stays ERR.
                    int nProVerOther = int.Parse(urlMgr.curVersion.buildVer);
                    int nProVerThis = int.Parse(curVer.buildVer);
                    if (nProVerOther <= nProVerThis)
                    {
                        nResult = GameDataFetchState.GDS_OK;
                        UnityNSLogger.Log("FetchGameData Already newest");
                        bFinished = true;
                    }
                }
                catch (Exception ex)
                {
                    UnityNSLogger.Log("Fetch Err" + ex.Message);
                    bFinished = true;
                }

                if (!bFinished)
                {
                    NetVerList netVerList = new NetVerList(urlMgr);
                    eInitFun = netVerList.Init();
                    while (eInitFun.MoveNext())
                    {
                        yield return eInitFun.Current;
                    }
                    if (!netVerList.InitOK)
                    {
                        UnityNSLogger.Log("!netVerList.InitOK");
                    }
                    else
                    {
                        SBundleVersion gameDatabundleData = null;
                        foreach (SBundleVersion bundleData in netVerList._bundlesVer)
                        {
                            // The first entry named "gamedata" is used.
                            if (bundleData.bundleName == "gamedata")
                            {
                                gameDatabundleData = bundleData;
                                break;
                            }
                        }
                        if (null == gameDatabundleData)
                        {
                            UnityNSLogger.Log("gamedataBundle == null");
                        }
                        else
                        {
                            ResBundle resGameBundle = ResourceMgr.Instance.LookupBundleByBundleName("gamedata");
                            if (null == resGameBundle)
                            {
                                UnityNSLogger.Log("resGameBundle == null");
                            }
                            else
                            {
                                // When the local bundle is already at least as new, the result is
                                // OK with no download, and the cached version moves to the server
                                // list's version.
                                if (resGameBundle.Ver >= gameDatabundleData.ver)
                                {
                                    UnityNSLogger.Log("resGameBundle.Ver >= gamedataBundle.Ver" + resGameBundle.Ver);
                                    nResult = GameDataFetchState.GDS_OK;
                                    curVer = netVerList._ver;
                                }
                                else
                                {
                                    resBDDownload = new ResBundle(gameDatabundleData, false, urlMgr);
                                    if (null != onGameDataFetched)
                                    {
                                        onGameDataFetched(GameDataFetchState.GDS_DOWNLOADING);
                                    }
                                    // The old bundle is unloaded before the new one loads.
                                    resGameBundle.Unload();
                                    IEnumerator eLoadFun = resBDDownload.LoadBundle(true);
                                    while (eLoadFun.MoveNext())
                                    {
                                        yield return eLoadFun.Current;
                                    }
                                    // On failure the old bundle is loaded again, so gamedata
                                    // resources remain reachable, and the result is ERR.
                                    if (!resBDDownload.OK)
                                    {
                                        eLoadFun = resGameBundle.LoadBundle(true);
                                        while (eLoadFun.MoveNext())
                                        {
                                            yield return eLoadFun.Current;
                                        }
                                        UnityNSLogger.Log("!resBDDownload.OK");
                                        nResult = GameDataFetchState.GDS_ERR;
                                    }
                                    else
                                    {
                                        if (null != ResourceMgr.Instance)
                                        {
                                            // The bundle-name map points at the new bundle, and
                                            // every resource name that mapped to the old bundle is
                                            // repointed. The keys are collected first so the
                                            // dictionary is not modified while it is enumerated.
                                            ResourceMgr.Instance._BundleName2Bundle["gamedata"] = resBDDownload;
                                            List<string> resNameList = new List<string>();
                                            foreach (KeyValuePair<string, ResBundle> iter in ResourceMgr.Instance._ResName2Bundle)
                                            {
                                                if (iter.Value == resGameBundle)
                                                {
                                                    resNameList.Add(iter.Key);
                                                }
                                            }
                                            int nCount = resNameList.Count;
                                            for (int i = 0; i < nCount; ++i)
                                            {
                                                ResourceMgr.Instance._ResName2Bundle[resNameList[i]] = resBDDownload;
                                            }
                                        }

                                        // Each existing manager reloads its tables from the paths,
                                        // which now resolve to the new bundle.
                                        if (PackObjManager.Instance != null)
                                        {
                                            PackObjManager.Instance._itemData.Load("Data/ItemData");
                                            PackObjManager.Instance._equipData.Load("Data/EquipData");
                                            PackObjManager.Instance._tattooData.Load("Data/TattooData");
                                            PackObjManager.Instance._giftItemData.Load("Data/GiftItemData");
                                            PackObjManager.Instance._drugData.Load("Data/drugData");
                                        }

                                        if (EquipManager.Instance != null)
                                        {
                                            EquipManager.Instance._itemData.Load("Data/ItemData");
                                        }

                                        if (CharacterManager.Instance != null)
                                        {
                                            CharacterManager.Instance._roleData.Load("Data/RoleBaseParam");
                                        }

                                        if (BabelManager.Instance != null)
                                        {
                                            BabelManager.Instance._roleData.Load("Data/RoleBaseParam");
                                        }
                                        UnityNSLogger.Log("resBDDownload.OK");
                                        nResult = GameDataFetchState.GDS_OK;
                                        curVer = netVerList._ver;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (null != onGameDataFetched)
            {
                onGameDataFetched(nResult);
            }
            // The flag is cleared only after the callback, so a FetchGameData call made from
            // inside the callback still returns at the in-fetch check.
            bInFetch = false;
        }
    }
}
