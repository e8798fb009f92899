/*
 * Exercises game jobs that nothing in the game calls, by invoking them directly. Update and
 * download jobs talk to a LocalServer: an HttpListener on a loopback port that answers GETs from
 * its Files map, records POST bodies and counts every requested path. RunUntil waits for
 * asynchronous work by pumping Unity frames until a condition holds or ten seconds pass.
 * Program.RunFrames advances a fixed span for work that only needs frames. Zip and GZip build the
 * archives the server hands out. Each test deletes the files it wrote under the data path in a
 * finally block, so later tests in the shared Game collection do not find them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs that parts of the game offer to a caller though nothing in the game calls them:
/// updates and downloads against a local HTTP server, the HTTP helpers, the resource cache's
/// lookups and release, server time, local
/// notifications, splash and Unity ads, debug markers, the icon preview and the GM panel.
/// </summary>
[Collection("Game")]
public class CallerJobsTests
{
    [Fact]
    public void ResourceUpdateDownloadsAndUnpacksTheNewVersion()
    {
        using (LocalServer server = new LocalServer())
        {
            // The version answer offers version 2 and a pack URL on this same server, so the
            // update has to fetch 2.zip from here.
            server.Files["/version.txt"] = Encoding.UTF8.GetBytes("{\"ret\":1,\"version\":2,\"url\":\"" + server.Url + "/2.zip\"}");
            server.Files["/2.zip"] = Zip("Res/ver2.txt", "2");
            // The asset info file is there, as an earlier unpack left it, so the check goes to the server.
            FileUtils.SaveStringFile(FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name), "");
            string unpacked = FilePath.GetDataFilePath("Res/ver2.txt");
            try
            {
                Singleton<UpdateManager>.Instance.CheckResource(server.Url);
                // The update counts as finished once version.txt has been requested twice; the
                // assertions below show that, by then, the pack is unpacked and the new version is
                // stored.
                RunUntil(() => server.Count("/version.txt") == 2);

                Assert.Equal("2", File.ReadAllText(unpacked));
                // The downloaded archive is removed after unpacking, and only its contents remain.
                Assert.False(File.Exists(FilePath.GetDataFilePath("2.zip")));
                Assert.Equal(2, Singleton<UpdateManager>.Instance.serverResVersion);
                // Both the in-memory server version and the persisted clientResVersion end at 2.
                Assert.Equal(2, PlayerPrefs.GetInt("clientResVersion"));
            }
            finally
            {
                File.Delete(FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name));
                File.Delete(unpacked);
            }
        }
    }

    [Fact]
    public void ResourceUpdateTakesTheVersionAnEarlierLaunchUnpacked()
    {
        using (LocalServer server = new LocalServer())
        {
            server.Files["/version.txt"] = Encoding.UTF8.GetBytes("{\"ret\":1,\"version\":3,\"url\":\"" + server.Url + "/3.zip\"}");
            server.Files["/3.zip"] = Zip("Res/ver3.txt", "3");
            string info = FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name);
            FileUtils.SaveStringFile(info, "");
            // With clientResVersion already equal to the offered version 3, the update must skip
            // the pack and go on to the checksum list.
            PlayerPrefs.SetInt("clientResVersion", 3);
            try
            {
                Singleton<UpdateManager>.Instance.CheckResource(server.Url);
                // After the version check come the per-file checksums.
                RunUntil(() => server.Count("/" + GlobalVariable.Resource_AssetBundle_Info_Name + ".gz") > 0);

                // No request for the pack shows that the stored version stopped the download.
                Assert.Equal(0, server.Count("/3.zip"));
            }
            finally
            {
                File.Delete(info);
            }
        }
    }

    [Fact]
    public void ResourceUpdateFetchesTheFilesWhoseChecksumChanged()
    {
        using (LocalServer server = new LocalServer())
        {
            // Version 0 with an empty URL offers no pack, so the update goes straight to comparing
            // checksums.
            server.Files["/version.txt"] = Encoding.UTF8.GetBytes("{\"ret\":1,\"version\":0,\"url\":\"\"}");
            // List entries are name:checksum joined by '#'. changed.txt goes from m1 locally to m2
            // here, and same.txt stays at s1.
            server.Files["/" + GlobalVariable.Resource_AssetBundle_Info_Name + ".gz"] = GZip("Res/changed.txt:m2#Res/same.txt:s1");
            server.Files["/Res/changed.txt.gz"] = GZip("new");
            string info = FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name);
            string changed = FilePath.GetDataFilePath("Res/changed.txt");
            string same = FilePath.GetDataFilePath("Res/same.txt");
            FileUtils.SaveStringFile(info, "Res/changed.txt:m1#Res/same.txt:s1");
            FileUtils.SaveStringFile(changed, "old");
            FileUtils.SaveStringFile(same, "same");
            try
            {
                Singleton<UpdateManager>.Instance.CheckResource(server.Url);
                // Completion shows as the local list being rewritten to carry the server's
                // checksum for changed.txt.
                RunUntil(() => File.ReadAllText(info).Contains("Res/changed.txt:m2"));

                Assert.Equal("new", File.ReadAllText(changed));
                // A file whose checksum did not change is never requested.
                Assert.Equal(0, server.Count("/Res/same.txt.gz"));
            }
            finally
            {
                File.Delete(info);
                // Deletes the server-list file the update may write beside the local list.
                File.Delete(info + "server");
                File.Delete(changed);
                File.Delete(same);
            }
        }
    }

    [Fact]
    public void ResourcePackUnzipsOnTheTryAfterAFailedOne()
    {
        string pack = FilePath.GetDataFilePath("Resource.zip");
        string info = FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name);
        // No pack copied out yet: the unzip fails, and its retry asks Android (not here) for a copy.
        Singleton<UpdateManager>.Instance.UnZipResource(false);
        // Lets the failed attempt run before any pack exists.
        Program.RunFrames(0.1f);
        // The pack's single entry is the asset info file, so a successful unzip shows as that file
        // appearing.
        File.WriteAllBytes(pack, Zip(GlobalVariable.Resource_AssetBundle_Info_Name, ""));
        try
        {
            // The copy done, Android calls back to unzip it.
            DownLoadHelper.GetInstance().startUnZip("");
            RunUntil(() => File.Exists(info));

            // Unzipping consumes the pack, which is deleted afterwards.
            Assert.False(File.Exists(pack));
        }
        finally
        {
            FileUtils.DeleteFile(info);
            File.Delete(pack);
        }
    }

    [Fact]
    public void DataUpdateDownloadsTheChangedTablesForTheDataManager()
    {
        using (LocalServer server = new LocalServer())
        {
            // Takes the shipped language table and appends a tab-separated row with id 999999, so
            // a downloaded table can be told apart from the shipped one.
            string table = File.ReadAllText(Path.Combine(Application.dataPath, "Resources/ResTxt/LanguageConfig.bytes")).TrimEnd('\n', '\r') + "\n999999\t更新\t更新\tUpdated\n";
            // kept.txt keeps checksum k1 on both sides, so only LanguageConfig.bytes should be
            // fetched. This list also ends with a '#' that the local one lacks.
            server.Files["/md5_list.txt"] = Encoding.UTF8.GetBytes("LanguageConfig.bytes:new#kept.txt:k1#");
            server.Files["/LanguageConfig.bytes"] = Encoding.UTF8.GetBytes(table);
            string md5Path = FilePath.GetDataFilePath("ResTxt/md5_list.txt");
            string tablePath = FilePath.GetDataFilePath("ResTxt/LanguageConfig.bytes");
            string keptPath = FilePath.GetDataFilePath("ResTxt/kept.txt");
            FileUtils.SaveStringFile(md5Path, "LanguageConfig.bytes:old#kept.txt:k1");
            FileUtils.SaveStringFile(keptPath, "kept");
            try
            {
                Singleton<UpdataDataManger>.Instance.StartCheckDataUpdate(server.Url);
                // The data update is done once the local md5 list carries the server's checksum
                // for the table.
                RunUntil(() => File.ReadAllText(md5Path).Contains("LanguageConfig.bytes:new"));

                Assert.Equal(0, server.Count("/kept.txt"));
                // A DataManager as the next start makes it (the running one has read its tables).
                DataManager next = (DataManager)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(DataManager));
                // Finding the appended row 999999 shows that the lookup reads the downloaded
                // table.
                Assert.Equal("更新", next.GetLanguageConfig(999999).Cn);
            }
            finally
            {
                File.Delete(md5Path);
                File.Delete(tablePath);
                File.Delete(keptPath);
            }
        }
    }

    [Fact]
    public void DownloadOfAGzUnpacksIt()
    {
        using (LocalServer server = new LocalServer())
        {
            server.Files["/list.txt.gz"] = GZip("a:1#b:2");
            string gz = FilePath.GetDataFilePath("list.txt.gz");
            string outFile = FilePath.GetDataFilePath("list.txt");
            bool? ok = null;
            try
            {
                // The .gz path is the download target and outFile the unpacked result. The status
                // callback sets ok, and the progress callback is ignored.
                DownLoadHelper.GetInstance().StartDownload(server.Url + "/list.txt.gz", gz, outFile, status => ok = status, (tip, progress) => { });
                RunUntil(() => ok != null);

                Assert.True(ok);
                Assert.Equal("a:1#b:2", File.ReadAllText(outFile));
                // The compressed download is removed once it is unpacked.
                Assert.False(File.Exists(gz));
            }
            finally
            {
                File.Delete(outFile);
            }
        }
    }

    [Fact]
    public void DownloadOfAZipWithoutCallbacksUnpacksIt()
    {
        using (LocalServer server = new LocalServer())
        {
            server.Files["/pack.zip"] = Zip("Res/pack.txt", "p");
            string zip = FilePath.GetDataFilePath("pack.zip");
            string unpacked = FilePath.GetDataFilePath("Res/pack.txt");
            FileUtils.ensureFolder(zip);
            try
            {
                // With no callbacks, the third argument is the folder to unpack into: the data
                // root, so the entry Res/pack.txt lands under Res.
                DownLoadHelper.GetInstance().StartDownload(server.Url + "/pack.zip", zip, FilePath.GetDataFilePath(""));
                // No callback reports completion, so the test waits until the unpacked file exists
                // and the zip is gone.
                RunUntil(() => File.Exists(unpacked) && !File.Exists(zip));

                Assert.Equal("p", File.ReadAllText(unpacked));
            }
            finally
            {
                FileUtils.DeleteFile(unpacked);
            }
        }
    }

    [Fact]
    public void HttpHelpersGetAndPostAgainstTheServer()
    {
        using (LocalServer server = new LocalServer())
        {
            server.Files["/hello.txt"] = Encoding.UTF8.GetBytes("hello");
            string answer = null;
            // The asynchronous GET reports through one of two callbacks, and either one sets
            // answer, so the wait below ends on success or failure.
            HttpHelpMono.GetInstance().HttpRequest(server.Url + "/hello.txt", text => answer = text, error => answer = "error " + error);
            HttpHelpMono.GetInstance().SendPostMsg(server.Url + "/post", "k 1", "消息");
            RunUntil(() => answer != null && server.Posts.Count > 0);

            Assert.Equal("hello", answer);
            Assert.Equal("key=k+1&msg=" + WWW.EscapeURL("消息"), server.Posts[0]);
            // The synchronous helper returns the response body directly.
            Assert.Equal("hello", GlobalFunction.httpRequest(server.Url + "/hello.txt"));
        }
    }

    [Fact]
    public void HttpHelpersReportAnUnreachableServer()
    {
        // FreeUrl stops its probe before returning, so requests to this port are expected to be
        // refused.
        string closed = FreeUrl() + "/x";
        string error = null;
        HttpHelpMono.GetInstance().HttpRequest(closed, text => error = "answered " + text, e => error = e);
        RunUntil(() => error != null);

        // Only the error callback may fire; a success answer would start with "answered".
        Assert.False(error.StartsWith("answered"));
        // On failure, the synchronous helper returns an empty string rather than throwing.
        Assert.Equal("", GlobalFunction.httpRequest(closed));
    }

    [Fact]
    public void ResourceCallersOfOneLoadGetTheirOwnParameters()
    {
        List<object> got = new List<object>();
        // Two requests for the same resource, each with its own parameter, are made before any
        // frame runs.
        Singleton<ResourceManager>.Instance.CreateResource("battle_soundpkg", (id, param) => got.Add(param), "first");
        Singleton<ResourceManager>.Instance.CreateResource("battle_soundpkg", (id, param) => got.Add(param), "second");
        Program.RunFrames(0.1f);

        // Each callback gets its own parameter, in the order of the requests.
        Assert.Equal(new object[] { "first", "second" }, got);
    }

    [Fact]
    public void ResourcesLoadedAsObjectsHaveNoBundleAndReleasedSoundsLoadAgain()
    {
        ResourceManager res = Singleton<ResourceManager>.Instance;
        res.CreateResource("shilaimu_soundpkg");
        Program.RunFrames(0.1f);
        Assert.NotNull(res.GetResource("shilaimu_soundpkg"));
        // The sound is loaded as a plain object and not from an asset bundle, so both bundle
        // lookups find nothing.
        Assert.Null(res.GetResourceFromBundle("shilaimu_soundpkg"));
        Assert.Null(res.FindResourceBundle(EAssetType.Sound, "shilaimu_soundpkg"));

        // Releasing unused resources drops the sound from the cache, and a new CreateResource
        // loads it again.
        res.ReleaseUselessResource();
        Assert.Null(res.GetResource("shilaimu_soundpkg"));
        res.CreateResource("shilaimu_soundpkg");
        Program.RunFrames(0.1f);
        Assert.NotNull(res.GetResource("shilaimu_soundpkg"));
    }

    [Fact]
    public void ServerTimeMovesOnWithTheClock()
    {
        // Sets the server clock to 1000000; the second argument is passed as it stands.
        Singleton<ServerTimeManager>.Instance.SetServerTime(1000000, 8);
        Assert.Equal(1000000, Singleton<ServerTimeManager>.Instance.GetCurrentServerTime());
        Thread.Sleep(1100);

        int now = Singleton<ServerTimeManager>.Instance.GetCurrentServerTime();
        // After sleeping 1.1 s, the clock should have moved on by one to three seconds, which
        // allows for rounding and slow runs.
        Assert.InRange(now, 1000001, 1000003);
        // TodayTimeStamp equals now plus GetTodayLastSecond: with now 1000001 and a
        // GetTodayLastSecond of 5000, it would be 1005001.
        Assert.Equal(now + Singleton<ServerTimeManager>.Instance.GetTodayLastSecond(), Singleton<ServerTimeManager>.Instance.GetTodayTimeStamp());
    }

    [Fact]
    public void LocalPushSchedulesTheDailyPushesAndCancelsThem()
    {
        // Pending and Cancelled are static and shared across tests, so both are emptied first.
        NotificationManager.Pending.Clear();
        NotificationManager.Cancelled.Clear();
        LocalPushManager push = LocalPushManager.GetInstance();
        // With push 2 switched off, SetLocalPush(100, true) schedules ids 1 and 3 only, as the
        // next assertion checks.
        push.SetLocalPush(2, false);
        try
        {
            push.SetLocalPush(100, true);
            Assert.Equal(new[] { 1, 3 }, NotificationManager.Pending.Select(s => s.Id).OrderBy(id => id));
            // Each push repeats every 86400000 ms, which is 24 hours.
            Assert.All(NotificationManager.Pending, s => Assert.Equal(86400000L, s.RepeatIntervalMs));
            // The first firing of each push falls within the next day.
            Assert.All(NotificationManager.Pending, s => Assert.InRange(s.DelayMs, 1L, 86400000L));

            push.SetLocalPush(100, false);
            Assert.Empty(NotificationManager.Pending);
            // Switching everything off cancels the two scheduled pushes.
            Assert.Equal(2, NotificationManager.Cancelled.Count);
        }
        finally
        {
            // Restores push 2 so that later tests see it enabled.
            push.SetLocalPush(2, true);
        }
    }

    [Fact]
    public void SplashAdLoadsAndShows()
    {
        GameObject go = new GameObject("Splash");
        try
        {
            // Logs.During collects every message logged while the ad calls run.
            List<string> log = Logs.During(() =>
            {
                SplashExample splash = go.AddComponent<SplashExample>();
                splash.PreloadSplash();
                splash.LoadSplash();
                splash.ShowSplashAd();
            });

            Assert.Contains("gdt splash: OnAdLoaded", log);
            Assert.Contains("gdt splash: OnAdShown", log);
            Assert.Contains("gdt splash: OnAdClosed", log);
        }
        finally
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void UnityAdsRewardReachesTheAdManager()
    {
        GameObject go = new GameObject("UnityAds");
        try
        {
            go.AddComponent<UnityAds>();
            Program.RunFrames(0.1f);
            int rewards = 0;
            // The first ShowAd runs while the ad system settles. Any reward it gives is counted
            // into before, so the next check counts only the direct ShowUnityADS call.
            AdManager.instance.ShowAd(() => rewards++);
            Program.RunFrames(0.5f);
            int before = rewards;

            Assert.True(UnityAds.Instance.ShowUnityADS());
            // One show grants exactly one reward.
            Assert.Equal(before + 1, rewards);
        }
        finally
        {
            UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void DebugMarkersShowOnlyWhenDebugging()
    {
        DebugManager debug = DebugManager.GetInstace();
        Vector3 a = new Vector3(1, 2, 3);
        Vector3 b = new Vector3(4, 5, 6);
        debug.ShowPostionList(new List<Vector3> { a, b });
        // While isDebug is false, ShowPostionList creates no markers.
        Assert.Equal(0, Markers(a) + Markers(b));

        debug.isDebug = true;
        try
        {
            debug.ShowPostionList(new List<Vector3> { a, b });
            // One marker per listed position.
            Assert.Equal(1, Markers(a));
            Assert.Equal(1, Markers(b));

            debug.clearPostion(a);
            // Unity destroys objects at the end of the frame, so a frame runs before counting.
            Program.RunFrames(0.1f);
            Assert.Equal(0, Markers(a));
            Assert.Equal(1, Markers(b));
        }
        finally
        {
            // Removes the remaining markers and turns debugging back off for later tests.
            debug.clearPostionList();
            debug.isDebug = false;
        }
    }

    [Fact]
    public void IconPreviewShowsAnImagePerIcon()
    {
        GameObject go = new GameObject("IconPreview");
        // The object stays inactive while icons are assigned: Unity runs the component's start-up
        // code only on activation, so that code sees the icons.
        go.SetActive(false);
        IconPreview preview = go.AddComponent<IconPreview>();
        Sprite first = new Sprite();
        Sprite second = new Sprite();
        preview.icons = new[] { first, second };
        go.SetActive(true);

        // One child per icon, named icon0, icon1 and so on, each showing its sprite.
        Assert.Equal(2, go.transform.childCount);
        Assert.Same(first, go.transform.Find("icon0").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Same(second, go.transform.Find("icon1").GetComponent<UnityEngine.UI.Image>().sprite);
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void GmPanelOpensAndCloses()
    {
        GMUI.Instance.Open();
        Program.RunFrames(0.5f);
        try
        {
            // At first only the open button is shown; the panel itself stays hidden.
            Assert.True(Screen.Shown("Tip/GMUI/BtnOpenGM"));
            Assert.False(Screen.Shown("Tip/GMUI/UI"));

            Taps.Tap("Tip/GMUI/BtnOpenGM");
            Assert.True(Screen.Shown("Tip/GMUI/UI/item/Button"));

            Taps.Tap("Tip/GMUI/UI/closebtn");
            Assert.False(Screen.Shown("Tip/GMUI/UI"));
        }
        finally
        {
            // Closes the GM panel even if an assertion failed.
            GMUI.Instance.CloseUI();
            Program.RunFrames(0.1f);
        }
    }

    /// <summary>
    /// The debug markers (scaled cubes) at a position.
    /// </summary>
    private static int Markers(Vector3 pos)
    {
        // Markers are matched by local position using Unity's Vector3 ==, which compares within a
        // small tolerance.
        return UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.transform.localPosition == pos);
    }

    /// <summary>
    /// Runs frames until done, for at most ten seconds of real time (the HTTP answers come on their own threads).
    /// </summary>
    private static void RunUntil(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (!done() && DateTime.UtcNow < end)
        {
            Application.RunFrame();
            // The short sleep gives the server and HTTP threads time between frames.
            Thread.Sleep(2);
        }
        // The condition is checked once more after the loop, so a timeout fails with "timed out".
        Assert.True(done(), "timed out");
    }

    /// <summary>
    /// http://127.0.0.1 at a port that was free a moment ago.
    /// </summary>
    private static string FreeUrl()
    {
        // Port 0 lets the system pick a free port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        // The port is free again after Stop, so another listener could take it before the caller
        // binds it.
        probe.Stop();
        return url;
    }

    private static byte[] Zip(string name, string text)
    {
        MemoryStream ms = new MemoryStream();
        // leaveOpen keeps the stream usable. The archive writes its central directory only when
        // disposed, so ToArray must come after the using block.
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
        {
            w.Write(text);
        }
        return ms.ToArray();
    }

    private static byte[] GZip(string text)
    {
        MemoryStream ms = new MemoryStream();
        // The gzip trailer is written when the stream is disposed, so the bytes are read only
        // after the using block.
        using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress, true))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            gz.Write(bytes, 0, bytes.Length);
        }
        return ms.ToArray();
    }

    /// <summary>
    /// An HTTP server on 127.0.0.1 at a free port: GET answers the file at the path (404 if none),
    /// POST records its body; every path asked for is counted.
    /// </summary>
    private sealed class LocalServer : IDisposable
    {
        /// <summary>
        /// Keys are absolute request paths, with their leading slash.
        /// </summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly List<string> Posts = new List<string>();
        /// <summary>
        /// Locked because the Serve thread appends while the test thread counts.
        /// </summary>
        private readonly List<string> asked = new List<string>();
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        public LocalServer()
        {
            // The port from FreeUrl could be taken between the probe and Start.
            Url = FreeUrl();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // A background thread does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Count(string path)
        {
            lock (asked)
            {
                return asked.Count(p => p == path);
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext blocks until a request arrives. It throws once the listener is
                    // closed, and that exception ends this thread.
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                lock (asked)
                {
                    asked.Add(path);
                }
                byte[] body;
                if (context.Request.HttpMethod == "POST")
                {
                    lock (Posts)
                    {
                        // The whole POST body is stored as one string.
                        Posts.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                    }
                    body = Encoding.UTF8.GetBytes("ok");
                }
                else if (!Files.TryGetValue(path, out body))
                {
                    // A path not in Files gets 404 with an empty body.
                    context.Response.StatusCode = 404;
                    body = new byte[0];
                }
                // The length is set before writing, so the response is sent with a fixed length.
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Closing the listener makes the blocked GetContext throw, which ends Serve.
            listener.Close();
        }
    }
}
