/*
 * Round-trips a folder through CompressUtil's split zipping and checks how unzipping treats bad,
 * missing and path-climbing archives. Each test gets a fresh source folder under the Android
 * streaming assets and a fresh work folder, since xUnit builds a new instance per test and calls
 * Dispose after it, which deletes both trees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ZipTests : IDisposable
{
    readonly string source = Path.Combine(Application.streamingAssetsPath, "ANDROID", "ziptest");
    readonly string work = Path.Combine(GameFixture.DataRoot, "zipwork");

    public ZipTests()
    {
        Directory.CreateDirectory(Path.Combine(source, "sub"));
        Directory.CreateDirectory(work);
    }

    public void Dispose()
    {
        Directory.Delete(source, true);
        Directory.Delete(work, true);
    }

    [Fact]
    public void AFolderZipsIntoPartsNamedUnderStreamingAssetsAndUnzipsToTheSameFiles()
    {
        // A fixed seed keeps the file contents, and so the split into parts, the same on every
        // run.
        System.Random random = new System.Random(7);
        Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        // skip.log matches the 'skip' exclusion below and is expected to be left out of the
        // archive.
        foreach (var f in new[] { ("a.bin", 5000), ("b.txt", 4097), ("sub/c.bin", 8191), ("sub/d.bin", 6000), ("skip.log", 100) })
        {
            byte[] data = new byte[f.Item2];
            random.NextBytes(data);
            File.WriteAllBytes(Path.Combine(source, f.Item1), data);
            // Keys carry the source folder name because the entries are expected to unpack under
            // it.
            files["ziptest/" + f.Item1] = data;
        }
        // Each of these files counts three 4 KB reads against the 0.02 MB part size: two fit a part.
        string zipPath = Path.Combine(work, "parts", "res");
        string err;
        Assert.True(CompressUtil.CreateZipFile(source, zipPath, 0.02f, new List<string> { "skip" }, out err), err);

        string[] parts = Directory.GetFiles(Path.Combine(work, "parts")).OrderBy(p => p).ToArray();
        // The base name res gets a part number and .zip for each part.
        Assert.Equal(new[] { "res1.zip", "res2.zip" }, parts.Select(Path.GetFileName));
        string target = Path.Combine(work, "out");
        // All parts unpack into one target, so together they must give back exactly the four kept
        // files, byte for byte.
        foreach (string part in parts)
        {
            Assert.True(CompressUtil.UnZipFile(part, target, out err), err);
        }
        string[] unpacked = Directory.GetFiles(target, "*", SearchOption.AllDirectories);
        Assert.Equal(4, unpacked.Length);
        foreach (string name in files.Keys.Where(n => !n.Contains("skip")))
        {
            Assert.Equal(files[name], File.ReadAllBytes(Path.Combine(target, name)));
        }
    }

    [Fact]
    public void AnEntryLeavingTheTargetIsRefusedAndABadOrMissingZipFails()
    {
        string zip = Path.Combine(work, "evil.zip");
        // Writes one entry that climbs out of the target with ../ and one ordinary entry.
        using (ZipOutputStream zos = new ZipOutputStream(File.Create(zip)))
        {
            foreach (string name in new[] { "../evil.txt", "good/ok.txt" })
            {
                zos.PutNextEntry(new ZipEntry(name));
                zos.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
        }
        string target = Path.Combine(work, "out");
        string err;
        // The archive as a whole still succeeds: the ordinary entry is written and the climbing
        // one is not placed in the work folder.
        Assert.True(CompressUtil.UnZipFile(zip, target, out err));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(target, "good", "ok.txt")));
        Assert.False(File.Exists(Path.Combine(work, "evil.txt")));

        string bad = Path.Combine(work, "bad.zip");
        File.WriteAllText(bad, "not a zip archive");
        // A file that is not a zip and a path that does not exist both fail with a message, the
        // latter naming the file.
        Assert.False(CompressUtil.UnZipFile(bad, target, out err));
        Assert.NotEmpty(err);
        Assert.False(CompressUtil.UnZipFile(Path.Combine(work, "none.zip"), target, out err));
        Assert.Contains("none.zip", err);
    }
}
