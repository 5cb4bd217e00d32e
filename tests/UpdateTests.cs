/*
 * Tests the game data update path against a local directory reached through a file URL. Layout
 * writes a version page, a bundle list and a zipped gamedata bundle for both the server side and
 * the local copy, points the engine and UrlMgr at them and starts ResourceMgr. BundleOnlineLoader
 * then reports each GameDataFetchState into _results. Tests read item 1's name to see which
 * gamedata is loaded and search the log for the branch a fetch took. Each test works in its own
 * temporary directory, which Layout rebuilds and Dispose deletes, and Dispose also restores the
 * data path and server URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.Core;
using Assets.Core.Helper;
using Assets.Core.ResMgr;
using Assets.GameLogic.GameModules.PackModule;
using UnityEngine;
using Xunit;

public class UpdateTests : IDisposable
{
    /// <summary>
    /// Saved so Dispose can restore the engine's data path.
    /// </summary>
    readonly string _defaultData = Engine.PersistentDataPath;
    /// <summary>
    /// A fresh directory for each test instance, so tests never share files.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Every state passed to onGameDataFetched, in order.
    /// </summary>
    readonly List<GameDataFetchState> _results = new List<GameDataFetchState>();
    BundleOnlineLoader _loader;

    string Server => Path.Combine(_dir, "server");
    /// <summary>
    /// Local resources sit under data/res, and data itself becomes PersistentDataPath.
    /// </summary>
    string Local => Path.Combine(_dir, "data", "res");

    // The update server and the local copy: version page, bundle list and a gamedata bundle each.
    void Layout(string serverPage, int serverBundleVer, string serverItem, bool serverHasBundle = true)
    {
        Engine.Quit();
        _results.Clear();
        // Layout can run several times in one test, so the previous tree is removed first.
        if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        // The local copy is version 1.0.0.10.0 with gamedata at bundle version 1, holding item 1.
        Write(Local, "version.txt", "ver=1.0.0.10.0");
        Write(Local, "bundles.txt", "gamedata\t1\t1\t0\t0\n");
        Zip(Path.Combine(Local, "gamedata.zip"), "1\t本地铜钱袋\n");
        Write(Server, "version.txt", serverPage);
        // serverBundleVer fills the third column of the gamedata line, where the local list has 1;
        // the server list also carries a ui bundle.
        Write(Server, "bundles.txt", "ui\t2\t9\t0\t0\ngamedata\t1\t" + serverBundleVer + "\t0\t0\n");
        // Without the zip the download fails, which FetchEndsOkOrErrByBranch uses to reach
        // GDS_ERR.
        if (serverHasBundle) Zip(Path.Combine(Server, "gamedata.zip"), serverItem);

        Engine.PersistentDataPath = Path.Combine(_dir, "data");
        // File names are appended to this URL, hence the trailing slash.
        UrlMgr.strServerUrl = "file://" + Server + "/";
        TestScene.Add<ResourceMgr>("ResourceMgr", r => r.bDynamicRes = true);
        // Two frames let ResourceMgr load the local version and bundles before PackObjManager is
        // made fresh and reads item data.
        Engine.RunFrames(2, 0.1f);
        TestScene.Fresh<PackObjManager>();
        _loader = new BundleOnlineLoader();
        _loader.onGameDataFetched = _results.Add;
    }

    static void Write(string dir, string file, string text)
    {
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, file), text);
    }

    /// <summary>
    /// Writes one Data/ItemData.bytes entry as UTF-8 without a byte order mark.
    /// </summary>
    static void Zip(string path, string items)
    {
        using ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create);
        using StreamWriter entry = new StreamWriter(zip.CreateEntry("Data/ItemData.bytes").Open(), new UTF8Encoding(false));
        entry.Write(items);
    }

    string Fetch()
    {
        // Returns the log of one fetch followed by five frames, enough for each branch tested here
        // to finish.
        return TestScene.Log(() =>
        {
            _loader.FetchGameData();
            Engine.RunFrames(5, 0.1f);
        });
    }

    public void Dispose()
    {
        Engine.Quit();
        Engine.PersistentDataPath = _defaultData;
        UrlMgr.strServerUrl = null;
        if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
    }

    /// <summary>
    /// A newer server version with a higher gamedata bundle version downloads the bundle, registers
    /// it for gamedata and its item file, and reloads item data. A second FetchGameData during the
    /// download reports DOWNLOADING again and logs that a fetch is running. A fetch after the swap
    /// finds the data already newest.
    /// </summary>
    [Fact]
    public void NewerGameDataIsDownloadedAndSwappedIn()
    {
        Layout("ver=1.0.0.11.0&dyndata=1", 2, "1\t新铜钱袋\n");
        Assert.Equal("1.0.0.10.0", ResourceMgr.Instance.GetCurrentResVersion.GetVersion());
        Assert.Equal("本地铜钱袋", PackObjManager.Instance.GetItemData(1).name);

        _loader.FetchGameData();
        Engine.RunFrames(2, 0.1f);
        Assert.Equal(new[] { GameDataFetchState.GDS_DOWNLOADING }, _results);
        // The repeat call adds its second DOWNLOADING at once, before any further frames run.
        string log = TestScene.Log(() => _loader.FetchGameData());
        Assert.Contains("FetchGameData in Fetch", log);
        Assert.Equal(2, _results.Count);
        Engine.RunFrames(3, 0.1f);

        Assert.Equal(new[] { GameDataFetchState.GDS_DOWNLOADING, GameDataFetchState.GDS_DOWNLOADING, GameDataFetchState.GDS_OK }, _results);
        Assert.Same(_loader.resBDDownload, ResourceMgr.Instance.LookupBundleByBundleName("gamedata"));
        Assert.Same(_loader.resBDDownload, ResourceMgr.Instance._ResName2Bundle["Data/ItemData"]);
        Assert.Equal("新铜钱袋", PackObjManager.Instance.GetItemData(1).name);
        Assert.Contains("Already newest", Fetch());
    }

    /// <summary>
    /// Walks each ending of a fetch. The same version gives OK, and a newer version whose server
    /// bundle is not newer gives OK and keeps the new version. A missing server bundle gives ERR
    /// after DOWNLOADING and keeps the local bundle, and a version page without a version gives ERR
    /// at once.
    /// </summary>
    [Fact]
    public void FetchEndsOkOrErrByBranch()
    {
        Layout("ver=1.0.0.10.0&dyndata=1", 2, "1\t新铜钱袋\n");
        Fetch();
        Assert.Equal(new[] { GameDataFetchState.GDS_OK }, _results);

        Layout("ver=1.0.0.12.0&dyndata=1", 1, "1\t新铜钱袋\n");
        Assert.Contains("resGameBundle.Ver >= gamedataBundle.Ver1", Fetch());
        // The second fetch sees 1.0.0.12.0 as the local version.
        Assert.Contains("FetchGameData localVer1.0.0.12.0", Fetch());
        Assert.Equal(new[] { GameDataFetchState.GDS_OK, GameDataFetchState.GDS_OK }, _results);

        Layout("ver=1.0.0.11.0&dyndata=1", 2, null, false);
        Fetch();
        Assert.Equal(new[] { GameDataFetchState.GDS_DOWNLOADING, GameDataFetchState.GDS_ERR }, _results);
        Assert.True(ResourceMgr.Instance.LookupBundleByBundleName("gamedata").OK);
        Assert.Equal("本地铜钱袋", PackObjManager.Instance.GetItemData(1).name);

        Layout("no version here", 2, null, false);
        Fetch();
        Assert.Equal(new[] { GameDataFetchState.GDS_ERR }, _results);
    }

    /// <summary>
    /// With dyndata=0 on the version page, or with bDynamicRes off, FetchGameData reports OK at
    /// once without running any frames.
    /// </summary>
    [Fact]
    public void DynamicDataOffAnswersAtOnce()
    {
        Layout("ver=1.0.0.11.0&dyndata=0", 2, "1\t新铜钱袋\n");
        Fetch();
        _results.Clear();
        _loader.FetchGameData();
        Assert.Equal(new[] { GameDataFetchState.GDS_OK }, _results);

        ResourceMgr.Instance.bDynamicRes = false;
        // Dynamic data is switched on here, yet bDynamicRes false still gives OK at once.
        UrlMgr.Instance.strDynData = "1";
        _loader.FetchGameData();
        Assert.Equal(new[] { GameDataFetchState.GDS_OK, GameDataFetchState.GDS_OK }, _results);
    }

    /// <summary>
    /// PreloadState fetches game data on each entry and logs each state. The first run with
    /// dyndata=0 gives only OK; after the page switches to dyndata=1, the next run downloads and
    /// loads the new items.
    /// </summary>
    [Fact]
    public void PreloadReadsTheDynDataSwitchBeforeEachFetch()
    {
        Layout("ver=1.0.0.11.0&dyndata=0", 2, "1\t新铜钱袋\n");
        StateManager.Instance.StatesRoot = "Assets.GameLogic.GameStates";
        string Preload() => string.Join(",", Regex.Matches(TestScene.Log(() =>
        {
            StateManager.Instance.ChangeState("PreloadState");
            Engine.RunFrames(5, 0.1f);
        }), @"game data (\w+)").Select(m => m.Groups[1].Value));

        Assert.Equal("GDS_OK", Preload());
        Assert.Equal("本地铜钱袋", PackObjManager.Instance.GetItemData(1).name);
        Write(Server, "version.txt", "ver=1.0.0.11.0&dyndata=1");
        Assert.Equal("GDS_DOWNLOADING,GDS_OK", Preload());
        Assert.Equal("新铜钱袋", PackObjManager.Instance.GetItemData(1).name);
        // Pops the states so none of them stays on the stack after the test.
        StateManager.Instance.PopAllState();
    }

    /// <summary>
    /// LoadMgr downloads its queue from the front: maps, added before Init, loads first, and
    /// DownloadFirst moves heroes ahead of absent. The bundle with no file ends with OK false while
    /// the queue still empties.
    /// </summary>
    [Fact]
    public void QueueDownloadsFromTheFrontAndPassesOverAMissingBundle()
    {
        // No gamedata zip on the server here; only maps and heroes are zipped below.
        Layout("ver=1.0.0.10.0", 1, null, false);
        Zip(Path.Combine(Server, "maps.zip"), "1\t地图\n");
        Zip(Path.Combine(Server, "heroes.zip"), "1\t英雄\n");
        ResBundle Online(string name) => new ResBundle(new SBundleVersion { bundleName = name }, false, null);
        ResBundle maps = Online("maps"), absent = Online("absent"), heroes = Online("heroes");
        Queue queue = new Queue();
        queue.AddRes2Load(maps);
        queue.Init(new List<ResBundle> { absent, heroes });

        Engine.RunFrames(1, 0.1f);
        // After one frame maps has loaded and owns Data/ItemData, with absent and heroes still
        // queued.
        Assert.Same(maps, ResourceMgr.Instance._ResName2Bundle["Data/ItemData"]);
        Assert.Equal(new[] { absent, heroes }, queue.List);
        queue.DownloadFirst(heroes);
        Engine.RunFrames(3, 0.1f);
        Assert.Empty(queue.List);
        Assert.False(absent.OK);
        // heroes loads last, so its item file is what Load returns.
        Assert.Equal("1\t英雄\n", (ResourceMgr.Load("Data/ItemData") as TextAsset).text);
    }

    /// <summary>
    /// Exposes LoadMgr's _loadList so tests can read and reorder the queue.
    /// </summary>
    class Queue : LoadMgr
    {
        public List<ResBundle> List => _loadList;
    }

    /// <summary>
    /// A bundle whose name and suggested priority both come from prior.
    /// </summary>
    static ResBundle Bundle(int prior)
    {
        SBundleVersion ver = new SBundleVersion { bundleName = "b" + prior, nSuggestPrior = prior };
        return new ResBundle(ver, true, null);
    }

    /// <summary>
    /// Checks version parsing and comparison, queue ordering and removal, the bundle map's ready
    /// check and bundle version equality.
    /// </summary>
    [Fact]
    public void VersionAndQueueRules()
    {
        // A string with fewer than five parts yields 1.0.0.0.0.
        Assert.Equal("1.0.0.0.0", new VersionDRAVEVAN("2.0.3").GetVersion());
        VersionDRAVEVAN v = new VersionDRAVEVAN("9.1.5.20.3");
        // Each outcome here matches the third parts: 5 against 1, 4 and 6 gives greater, greater
        // and less, and a non-numeric third part compares equal.
        Assert.True(v.CompareTo(new VersionDRAVEVAN("10.1.1.20.3")) > 0);
        Assert.Equal(1, v.CompareTo(new VersionDRAVEVAN("9.7.4.99.9")));
        Assert.Equal(-1, v.CompareTo(new VersionDRAVEVAN("9.0.6.1.0")));
        Assert.Equal(0, v.CompareTo(new VersionDRAVEVAN("9.0.x.1.0")));
        // Compared on the fourth part, 20: above 19, below 21, and 0 against a non-numeric part.
        Assert.Equal((1, -1, 0), (v.BuildVerCompareTo(19), v.BuildVerCompareTo(new VersionDRAVEVAN("1.0.0.21.0")), v.BuildVerCompareTo(new VersionDRAVEVAN("1.0.0.b.0"))));

        TestScene.Add<ResourceMgr>("ResourceMgr");
        Queue queue = new Queue();
        ResBundle a = Bundle(3), b = Bundle(1), c = Bundle(2);
        queue.AddRes2Load(a);
        queue.Init(new List<ResBundle> { b, c });
        // a was added first and b and c by Init, giving a, b, c; DownloadFirst moves c to the
        // front, and a bundle that is not queued is not added.
        queue.DownloadFirst(c);
        queue.DownloadFirst(Bundle(0));
        Assert.Equal(new[] { c, a, b }, queue.List);
        Assert.Same(a, queue.RemoveBundleFromDownList(a));
        // Removing a bundle that is no longer queued returns null.
        Assert.Null(queue.RemoveBundleFromDownList(a));
        queue.List.Add(a);
        // SortBundle orders by nSuggestPrior ascending: 1, 2, 3.
        queue.List.Sort(new SortBundle());
        Assert.Equal(new[] { b, c, a }, queue.List);

        CPrefab2BundleMap map = new CPrefab2BundleMap();
        // A map with no bundles counts as ready.
        Assert.True(map.AllReady());
        map = new CPrefab2BundleMap();
        map.bundles.Add(a);
        Assert.False(map.AllReady());
        a.OK = true;
        Assert.True(map.AllReady());

        SBundleVersion x = new SBundleVersion { bundleName = "ui", ver = 2 }, y = new SBundleVersion { bundleName = "ui", ver = 2 };
        y.depends_name.Add("gamedata");
        // Equal with the same name and version even though only y has a dependency; a differing
        // version makes them unequal.
        Assert.True(x.EqualAnother(y));
        y.ver = 3;
        Assert.False(x.EqualAnother(y));
    }
}
