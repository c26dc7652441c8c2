/*
 * Packs a directory tree into a series of numbered zip volumes, each filled until a rough byte
 * budget is passed, and unpacks one zip into a directory. CreateZipFile makes one pass over the
 * whole tree per volume through the recursive CompressZip. The two share static state: the running
 * count, the limit, the already-packed list and the exclusion list. The loop stops at the first
 * pass that packs nothing. UnZipFile streams the entries out and skips any entry whose path would
 * leave the target directory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

public class CompressUtil : MonoBehaviour
{
    private const int ONE_M = 1024 * 1024;
    /// <summary>
    /// Bytes counted into the current volume; it starts at -1 so the while loop is entered, and a
    /// pass that packs nothing leaves it at 0.
    /// </summary>
    private static int _currentLength = 0;
    /// <summary>
    /// Per-volume limit in bytes, for example m = 0.5 gives 524288.
    /// </summary>
    private static int _oneFileBytes;
    /// <summary>
    /// Files written to any earlier volume, so that later passes over the same tree skip them.
    /// </summary>
    private static List<string> _hasCompressList;
    /// <summary>
    /// 压缩文件。
    /// </summary>
    /// <param name="dicPath">待压缩的目录。</param>
    /// <param name="m">压缩大小m。</param>
    /// <param name="zipPath">压缩文件全路径。</param>
    public static bool CreateZipFile(string dicPath, string zipPath, float m, List<string> exceptList, out string err)
    {
        try
        {
            err = string.Empty;
            _exceptList = exceptList;
            _currentLength = -1;
            _hasCompressList = new List<string>();
            _oneFileBytes = Mathf.RoundToInt(m * ONE_M);
            string zipDir = Path.GetDirectoryName(zipPath);
            if (!Directory.Exists(zipDir))
            {
                Directory.CreateDirectory(zipDir);
            }
            else
            {
                // Everything in the folder is cleared, subfolders with their files included.
                DeletePath(zipDir);
            }
            int index = 1;
            // Pass n writes zipPath + n + .zip, for example out/pack1.zip and then out/pack2.zip;
            // if a pass packs no file, its empty zip is deleted and the loop ends.
            while (_currentLength != 0)
            {
                _currentLength = 0;
                string zipFileName = zipPath + index + ".zip";
                Debug.LogError("zipFileName" + zipFileName);
                if (File.Exists(zipFileName))
                {
                    File.Delete(zipFileName);
                }

                using (ZipOutputStream zos = new ZipOutputStream(File.Create(zipFileName)))
                {
                    zos.SetLevel(6);
                    CompressZip(dicPath, zos);

                    zos.Finish();
                    zos.Close();
                }
                if (_currentLength == 0)
                {
                    File.Delete(zipFileName);
                }
                index++;
            }
            _hasCompressList = null;
            _exceptList = null;
        }
        catch(Exception ex)
        {
            err = ex.Message;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Empties the directory but keeps it: subdirectories are deleted recursively and files one by
    /// one.
    /// </summary>
    private static void DeletePath(string path)
    {
        string[] allList = Directory.GetFileSystemEntries(path);
        foreach(var item in allList)
        {
            if(Directory.Exists(item))
            {
                Directory.Delete(item, true);
            }
            else if(File.Exists(item))
            {
                File.Delete(item);
            }
        }
    }

    public static void CompressZip(string source, ZipOutputStream zos)
    {
        string[] filenames = Directory.GetFileSystemEntries(source);
        foreach (string file in filenames)
        {
            if (Directory.Exists(file))
            {
                CompressZip(file, zos);
            }
            else
            {
                // The limit is checked before a file is added, so the file that crosses it is
                // still written whole and a volume can end larger than the limit.
                if (!hasExceptFile(file) && _currentLength <= _oneFileBytes && !_hasCompressList.Contains(file))
                {
                    using (FileStream fs = File.OpenRead(file))
                    {
                        byte[] buffer = new byte[4096];
                        // Entry names drop the StreamingAssets prefix and every ANDROID or IOS
                        // folder segment, in either slash style, so both platform folders give the
                        // same relative names.
                        string path = file.Replace(Application.streamingAssetsPath, string.Empty);
                        path = path.Replace("\\ANDROID\\", string.Empty);
                        path = path.Replace("\\IOS\\", string.Empty);
                        
                        path = path.Replace("/ANDROID/", string.Empty);
                        path = path.Replace("/IOS/", string.Empty);
                        
                        ZipEntry entry = new ZipEntry(path);
                        entry.DateTime = DateTime.Now;
                        zos.PutNextEntry(entry);

                        int sourceBytes;
                        do
                        {
                            sourceBytes = fs.Read(buffer, 0, buffer.Length);
                            zos.Write(buffer, 0, sourceBytes);
                            // The count grows by the buffer size per read, not by the bytes read,
                            // and the final empty read also counts: a 10000-byte file reads 4096,
                            // 4096, 1808 and 0 bytes and adds 16384.
                            _currentLength += 4096;
                        } while (sourceBytes > 0);
                    }
                    _hasCompressList.Add(file);
                }
            }
        }
    }


    /// <summary>
    /// 解压功能(解压压缩文件到指定目录)
    /// </summary>
    /// <param name="zipFilePath">待解压的文件</param>
    /// <param name="unZipDir">指定解压目标目录</param>
    public static bool UnZipFile(string zipFilePath, string unZipDir, out string err)
    {
        err = string.Empty;
        //待解压的文件
        if (zipFilePath == string.Empty)
        {
            err = "压缩文件不能为空！";
            return false;
        }
        if (!File.Exists(zipFilePath))
        {
            err = "压缩文件不存在:" + zipFilePath;
            return false;
        }

        //指定解压目标目录
        if (unZipDir == string.Empty) {
            // Without a target, the zip path with its file name replaced by the name without
            // extension is used, so a/b/data.zip unpacks into a/b/data.
            unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
			}
        if (!unZipDir.EndsWith("//"))
        {
            unZipDir += "//";
        }
        if (!Directory.Exists(unZipDir))
        {
            Directory.CreateDirectory(unZipDir);
        }

        try
        {
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFilePath)))
            {
               
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string entryFullPath;
                    if (!TryGetEntryPath(unZipDir, theEntry.Name, out entryFullPath))
                    {
                        // Entries whose names resolve outside unZipDir, such as ../x.txt, are
                        // skipped silently and extraction carries on.
                        continue;
                    }
                    string directoryName = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    if (directoryName.Length > 0)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(entryFullPath));
                    }
                    if (!directoryName.EndsWith("//"))
                    {
                        directoryName += "//";
                    }
                    // An empty file name marks a directory entry, which only gets its folder
                    // created above.
                    if (fileName != String.Empty)
                    {
                        using (FileStream streamWriter = File.Create(entryFullPath))
                        {

                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch(Exception ex)
        {
            err = ex.Message;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Resolves entryName against baseDir and reports whether the result stays inside it. The base
    /// gets exactly one trailing separator, so a sibling such as out2 cannot pass the prefix test
    /// for out, and the ordinal comparison makes the check case-sensitive.
    /// </summary>
    private static bool TryGetEntryPath(string baseDir, string entryName, out string fullPath)
    {
        string root = Path.GetFullPath(baseDir).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        fullPath = Path.GetFullPath(Path.Combine(root, entryName));
        return fullPath.StartsWith(root, StringComparison.Ordinal);
    }

    static List<string> _exceptList = null;
    /// <summary>
    /// True when the full path contains any exclusion string as a plain substring anywhere; a null
    /// or empty list excludes nothing.
    /// </summary>
    static bool hasExceptFile(string fileName)
    {
        if(_exceptList != null && _exceptList.Count > 0)
        {
            for(int i = 0, imax = _exceptList.Count; i < imax; i++)
            {
                if(fileName.Contains(_exceptList[i]))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
