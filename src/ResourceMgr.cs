/*
 * Resource lookup and local bundle startup. Load uses a bundle from _ResName2Bundle only when it
 * reports OK, and otherwise falls back to Resources.Load. With bDynamicRes on, Start reads the
 * local version and bundle list from LocalResPath, registers one ResBundle per listed bundle by
 * name, and starts each load as a coroutine without waiting.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Assets.Core.Helper;
using Assets.Core.ResMgr;

/// <summary>
/// 资源管理：名字在已加载的包里时从包中加载，否则从 Resources 加载。
/// 开启动态资源时，启动时读取本地版本、包列表（与更新服务器同格式）并加载本地包。
/// </summary>
public class ResourceMgr : MonoBehaviour
{
    public static ResourceMgr Instance = null;

    /// <summary>
    /// Only Start reads this flag.
    /// </summary>
    public bool bDynamicRes = false;

    public Dictionary<string, ResBundle> _BundleName2Bundle = new Dictionary<string, ResBundle>();
    public Dictionary<string, ResBundle> _ResName2Bundle = new Dictionary<string, ResBundle>();

    /// <summary>
    /// Holds an empty version until Start reads the local one, and stays empty when dynamic
    /// resources are off.
    /// </summary>
    private VersionDRAVEVAN _curVersion = new VersionDRAVEVAN(string.Empty);

    // 本地动态资源目录：version.txt、bundles.txt 和各个包
    public static string LocalResPath
    {
        // Placed under persistentDataPath, so the files there survive restarts and can be written.
        get { return Application.persistentDataPath + "/res/"; }
    }

    public VersionDRAVEVAN GetCurrentResVersion
    {
        get { return _curVersion; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (bDynamicRes)
        {
            // version.txt is parsed as URL parameters and only the ver value is kept. A missing
            // file gives an empty string to parse.
            _curVersion = new VersionDRAVEVAN(DRAVEVANHelper.ParseUrlParaByKey(ReadLocal("version.txt"), "ver"));
            foreach (SBundleVersion ver in NetVerList.ParseBundleList(ReadLocal("bundles.txt")))
            {
                ResBundle bundle = new ResBundle(ver, true, null);
                // A repeated bundle name replaces the earlier entry, whose load has already
                // started.
                _BundleName2Bundle[ver.bundleName] = bundle;
                // Loads run concurrently and Start does not wait, so the count logged below is of
                // bundles registered, not bundles loaded.
                RunTask(bundle.LoadBundle(true));
            }
            Debug.Log("ResourceMgr local version " + _curVersion.GetVersion() + ", " + _BundleName2Bundle.Count + " bundles");
        }
    }

    public static Object Load(string name)
    {
        ResBundle bundle;
        // Before Awake, Instance is null. That case, a name with no mapping, or a bundle that is
        // not OK all fall through to Resources.
        if (Instance != null && Instance._ResName2Bundle.TryGetValue(name, out bundle) && bundle.OK)
        {
            return bundle.Load(name);
        }
        return Resources.Load(name);
    }

    public void RunTask(IEnumerator task)
    {
        StartCoroutine(task);
    }

    public ResBundle LookupBundleByBundleName(string name)
    {
        ResBundle bundle;
        return _BundleName2Bundle.TryGetValue(name, out bundle) ? bundle : null;
    }

    private static string ReadLocal(string file)
    {
        string path = LocalResPath + file;
        // A missing file reads as an empty string instead of throwing.
        return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
    }
}
