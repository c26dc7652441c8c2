// Stand-in for the YunVa IM voice SDK (namespaces YunvaIM, YunVaIMClientUnity): a plain voice
// service and microphone on this machine. Recording writes a silent AMR file (no-data frames of
// 20 ms) as long as the recording lasted in game time, to the path the game names; upload keeps a
// copy in the data folder under a file:// URL; download copies such a URL back to the path asked;
// playing lasts the clip's length. Speech to text answers a plain description of the clip, it
// recognises nothing. Upload, speech and download need the SDK initialised and logged in. Every
// request is answered through its callback on a later frame, as the SDK's callbacks arrive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace YunVaIMClientUnity
{
    /// <summary>Nothing of this namespace is used; the type lets the game's import of it compile.</summary>
    public class YunVaIMClient { }
}

namespace YunvaIM
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        static T inst;
        public static T instance
        {
            get
            {
                if (inst == null)
                {
                    inst = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(inst.gameObject);
                }
                return inst;
            }
        }
    }

    public enum Yvimspeech_language { im_speech_zn = 1, im_speech_ct = 2, im_speech_en = 3 }
    public enum yvimspeech_outlanguage { im_speechout_simplified = 0, im_speechout_traditional = 1 }

    public class ImThirdLoginResp { public int result; public string msg, nickName; public int userId; }
    public class ImRecordStopResp { public int result; public string msg, strfilepath, ext; public uint time; }
    public class ImSpeechStopResp { public int result; public string msg, text, url, ext; }
    public class ImUploadFileResp { public int result; public string msg, fileurl, fileid; public int percent; }
    public class ImDownLoadFileResp { public int result; public string msg, filename, fileid; public int percent; }
    public class ImRecordFinishPlayResp { public uint result; public string describe, ext; }

    public class YunVaImInterface : MonoSingleton<YunVaImInterface>
    {
        public void ReleaseSDK()
        {
            YunVaImSDK.instance.Release();
        }
    }

    public class YunVaImSDK : MonoSingleton<YunVaImSDK>
    {
        const int FramesPerSecond = 50;
        const byte NoDataFrame = 0x7C;
        static readonly byte[] AmrHeader = Encoding.ASCII.GetBytes("#!AMR\n");
        static readonly Dictionary<string, int> users = new Dictionary<string, int>();

        readonly List<Action> answers = new List<Action>();
        bool inited;
        string userId;
        string recordPath, recordExt;
        float recordStart;
        float playEnd = -1f;
        string playExt;
        Action<ImRecordFinishPlayResp> playDone;

        static string Store => Application.persistentDataPath + "/yunva-files/";

        void Update()
        {
            Action[] due = answers.ToArray();
            answers.Clear();
            foreach (Action a in due)
            {
                a();
            }
            if (playEnd >= 0 && Time.time >= playEnd)
            {
                Action<ImRecordFinishPlayResp> done = playDone;
                playEnd = -1f;
                playDone = null;
                done?.Invoke(new ImRecordFinishPlayResp { result = 0, describe = "finished", ext = playExt });
            }
        }

        void Answer<T>(Action<T> callback, T resp)
        {
            if (callback != null)
            {
                answers.Add(() => callback(resp));
            }
        }

        internal void Release()
        {
            inited = false;
            userId = null;
            recordPath = null;
            RecordStopPlayRequest();
        }

        static float ClipSeconds(string path)
        {
            return Math.Max(0, new FileInfo(path).Length - AmrHeader.Length) / (float)FramesPerSecond;
        }

        static string LocalPath(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile ? uri.LocalPath : null;
        }

        public int YunVa_Init(uint context, uint appid, string path, bool isTest, bool oversea)
        {
            inited = true;
            return 0;
        }

        public void YunVaOnLogin(string tt, string gameServerId, string[] wildcard, int readStatus, Action<ImThirdLoginResp> response)
        {
            if (!inited)
            {
                Answer(response, new ImThirdLoginResp { result = 1, msg = "not initialised" });
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(tt))
            {
                userId = doc.RootElement.GetProperty("uid").GetString();
                int id;
                if (!users.TryGetValue(userId, out id))
                {
                    users[userId] = id = users.Count + 1;
                }
                Answer(response, new ImThirdLoginResp { result = 0, nickName = doc.RootElement.GetProperty("nickname").GetString(), userId = id });
            }
        }

        /// <summary>The stand-in's text does not depend on the language.</summary>
        public void SpeechSetLanguage(Yvimspeech_language lang, yvimspeech_outlanguage outLang)
        {
        }

        public void RecordStartRequest(string filePath, int speech, string ext)
        {
            recordPath = filePath;
            recordExt = ext;
            recordStart = Time.time;
        }

        public void RecordStopRequest(Action<ImRecordStopResp> response, Action<ImUploadFileResp> upload, Action<ImSpeechStopResp> speech)
        {
            if (recordPath == null)
            {
                Answer(response, new ImRecordStopResp { result = 1, msg = "not recording" });
                return;
            }
            float seconds = Time.time - recordStart;
            byte[] data = new byte[AmrHeader.Length + (int)(seconds * FramesPerSecond)];
            AmrHeader.CopyTo(data, 0);
            for (int i = AmrHeader.Length; i < data.Length; i++)
            {
                data[i] = NoDataFrame;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(recordPath)));
            File.WriteAllBytes(recordPath, data);
            Answer(response, new ImRecordStopResp { result = 0, strfilepath = recordPath, ext = recordExt, time = (uint)Math.Round(seconds) });
            recordPath = null;
        }

        ImUploadFileResp Upload(string filePath, string fileId)
        {
            if (userId == null)
            {
                return new ImUploadFileResp { result = 1, msg = "not logged in" };
            }
            if (!File.Exists(filePath))
            {
                return new ImUploadFileResp { result = 2, msg = "no file " + filePath };
            }
            string name = Guid.NewGuid().ToString("N") + Path.GetExtension(filePath);
            Directory.CreateDirectory(Store);
            File.Copy(filePath, Store + name);
            return new ImUploadFileResp { result = 0, fileurl = new Uri(Store + name).AbsoluteUri, fileid = fileId, percent = 100 };
        }

        public void UploadFileRequest(string filePath, string fileId, Action<ImUploadFileResp> response)
        {
            Answer(response, Upload(filePath, fileId));
        }

        /// <summary>Uploads the file unless a url is given, and answers with its url and a description of the clip.</summary>
        public void SpeechStartRequest(string filePath, string ext, Action<ImSpeechStopResp> response, int type, string url)
        {
            ImUploadFileResp up = string.IsNullOrEmpty(url) ? Upload(filePath, string.Empty) : new ImUploadFileResp { fileurl = url };
            if (userId == null || up.result != 0)
            {
                Answer(response, new ImSpeechStopResp { result = userId == null ? 1 : up.result, msg = up.msg ?? "not logged in", url = url, ext = ext });
                return;
            }
            string path = LocalPath(up.fileurl);
            string text = path != null && File.Exists(path) ? string.Format("(voice, {0:0} s)", ClipSeconds(path)) : "(voice)";
            Answer(response, new ImSpeechStopResp { result = 0, text = text, url = up.fileurl, ext = ext });
        }

        /// <summary>Plays the file, or else the url; answers when the clip's length has passed.</summary>
        public void RecordStartPlayRequest(string filePath, string url, string ext, Action<ImRecordFinishPlayResp> response)
        {
            string path = string.IsNullOrEmpty(filePath) ? LocalPath(url) : filePath;
            if (path == null || !File.Exists(path))
            {
                Answer(response, new ImRecordFinishPlayResp { result = 1, describe = "nothing to play", ext = ext });
                return;
            }
            playEnd = Time.time + ClipSeconds(path);
            playDone = response;
            playExt = ext;
        }

        public void RecordStopPlayRequest()
        {
            playEnd = -1f;
            playDone = null;
        }

        public void DownLoadFileRequest(string url, string filePath, string fileId, Action<ImDownLoadFileResp> response, bool progress = false)
        {
            string from = LocalPath(url);
            ImDownLoadFileResp resp = new ImDownLoadFileResp { result = 0, filename = filePath, fileid = fileId, percent = 100 };
            if (userId == null || from == null || !File.Exists(from))
            {
                resp = new ImDownLoadFileResp { result = userId == null ? 1 : 2, msg = userId == null ? "not logged in" : "not found: " + url, fileid = fileId };
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
                File.Copy(from, filePath, true);
            }
            Answer(response, resp);
        }
    }
}
