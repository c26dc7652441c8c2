/*
 * Tests HTTP posts and multithreaded downloads against an HttpServer. Each test gets a server on a
 * free port serving a "served" folder under DataRoot, plus a downloads folder under
 * persistentDataPath. Dispose stops the server, restores OrderUrl and deletes both folders. The
 * tests cover an SDK order reply reaching Lua, a failed post that is only logged, files downloaded
 * on worker threads with the speed read afterwards, and DoDownload's errors.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using RalraTo.SDK;
using StubServers;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class HttpPostAndDownloadTests : IDisposable
{
    readonly LuaState lua = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;
    readonly string root = Path.Combine(GameFixture.DataRoot, "served");
    readonly string dest = Path.Combine(Application.persistentDataPath, "downloads");
    readonly HttpServer server;
    /// <summary>
    /// Saved so Dispose can restore it even if a test changes it.
    /// </summary>
    readonly string orderUrl = AppConst.OrderUrl;

    public HttpPostAndDownloadTests(GameFixture game)
    {
        Directory.CreateDirectory(root);
        Directory.CreateDirectory(dest);
        server = new HttpServer(root);
        server.Start(0);
    }

    public void Dispose()
    {
        server.Stop();
        AppConst.OrderUrl = orderUrl;
        Directory.Delete(root, true);
        Directory.Delete(dest, true);
    }

    string Url(string path)
    {
        return "http://127.0.0.1:" + server.Port + path;
    }

    [Fact]
    public void TheOrderPostsReplyReachesLuaAsSdkRequestOrderReturn()
    {
        // The boot InterfaceManager is kept in OrderTest.saved and put back in finally.
        lua.DoString(@"OrderTest = { saved = InterfaceManager }
            InterfaceManager = { OnMessage = function(name, body) if name == 'SDK_REQUEST_ORDER_RETURN' then OrderTest.good = body end end }");
        string url = AppConst.OrderUrl;
        AppConst.OrderUrl = Url(HttpServer.OrderPath);
        try
        {
            // The order post's reply reaches Lua as SDK_REQUEST_ORDER_RETURN with "6001" as its
            // body.
            SDKManager.Instance.RequestOrder("6001");
            Assert.True(NetWait.Until(() => lua["OrderTest.good"] != null));
            Assert.Equal("6001", lua["OrderTest.good"]);
        }
        finally
        {
            AppConst.OrderUrl = url;
            lua.DoString("InterfaceManager = OrderTest.saved OrderTest = nil");
        }
    }

    [Fact]
    public void APostThatFailsIsLoggedAndNotCalledBack()
    {
        HttpManager http = AppFacade.Instance.GetManager<HttpManager>(ManagerName.Http);
        bool failed = false;
        // |= keeps the flag true once the failure line has been seen.
        Action<string, string, LogType> log = (text, stack, type) => failed |= text.Contains("/no-such-page failed");
        Debug.LogWritten += log;
        List<string> replies = new List<string>();
        // The reply callback adds to replies, which must stay empty on failure.
        http.HttpPost(Url("/no-such-page"), new Dictionary<string, string> { { "Id", "1" } }, replies.Add);
        bool logged = NetWait.Until(() => failed);
        Debug.LogWritten -= log;
        Assert.True(logged);
        // Two frames give any queued callback the chance to run before checking.
        GameFixture.Frames(2);
        Assert.Empty(replies);
    }

    [Fact]
    public void FilesOfDifferentSizesDownloadOnTheWorkerThreadsWithTheSpeedReadAndTheWorkersFreeAfterAnActionThrows()
    {
        int[] sizes = { 1, 8192, 70000, 300001 };
        // A fixed seed makes the file contents repeatable.
        System.Random random = new System.Random(3);
        MultithreadingDownload downloader = new MultithreadingDownload();
        ConcurrentDictionary<int, bool> done = new ConcurrentDictionary<int, bool>();
        downloader.Run();
        try
        {
            // The first action throws; the later downloads and IsFree show the workers carry on.
            downloader.PushAction2(() => throw new IOException("download failed"));
            for (int i = 0; i < sizes.Length; i++)
            {
                byte[] data = new byte[sizes[i]];
                random.NextBytes(data);
                File.WriteAllBytes(Path.Combine(root, "f" + i + ".bin"), data);
                // Each lambda gets its own copy of the index; capturing i would leave every lambda
                // with its final value.
                int index = i;
                Action download = () =>
                {
                    string err;
                    done[index] = MultithreadingDownload.DoDownload(downloader, index, Url("/f" + index + ".bin"), Path.Combine(dest, "f" + index + ".bin"), out err);
                };
                // The first file goes through queue 1 and the rest through queue 2.
                if (i == 0) downloader.PushAction1(download);
                else downloader.PushAction2(download);
            }
            Assert.True(NetWait.Until(() => done.Count == sizes.Length && downloader.IsFree()));
            for (int i = 0; i < sizes.Length; i++)
            {
                Assert.True(done[i]);
                Assert.Equal(File.ReadAllBytes(Path.Combine(root, "f" + i + ".bin")), File.ReadAllBytes(Path.Combine(dest, "f" + i + ".bin")));
            }
            // The speed is sampled once a second of frames: the bytes of the last second, in MB.
            Assert.True(NetWait.Until(() => { downloader.Update(); return downloader.GetDownloadSpeed() > 0; }));
            // The reported speed times 1024 * 1024 equals all the bytes, 1 + 8192 + 70000 + 300001
            // = 378194.
            Assert.Equal(sizes.Sum(), downloader.GetDownloadSpeed() * 1024 * 1024);
        }
        finally
        {
            // Stop runs even when an assert fails.
            downloader.Stop();
            // Its finalizer would Stop again, and the running flag is shared by every downloader.
            GC.SuppressFinalize(downloader);
        }
    }

    [Fact]
    public void AFileMissingOnTheServerOrAFolderMissingHereFailsWithTheError()
    {
        string err;
        // A null downloader with index 0 is accepted, and the error text carries the 404 status.
        Assert.False(MultithreadingDownload.DoDownload(null, 0, Url("/missing.bin"), Path.Combine(dest, "missing.bin"), out err));
        Assert.Contains("404", err);
        File.WriteAllBytes(Path.Combine(root, "f.bin"), new byte[] { 1 });
        // The target folder is not created, so the error names DirectoryNotFoundException.
        Assert.False(MultithreadingDownload.DoDownload(null, 0, Url("/f.bin"), Path.Combine(dest, "no-such-folder", "f.bin"), out err));
        Assert.Contains("DirectoryNotFoundException", err);
    }
}
