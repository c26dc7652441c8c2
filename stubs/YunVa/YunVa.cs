// Stand-in for the YunVa IM voice SDK (namespaces YunvaIM, YunVaIMClientUnity): declarations the
// game calls.
using System;
using UnityEngine;

namespace YunVaIMClientUnity
{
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
                if (inst == null) inst = new GameObject(typeof(T).Name).AddComponent<T>();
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
        public void ReleaseSDK() { }
    }

    public class YunVaImSDK : MonoSingleton<YunVaImSDK>
    {
        public int YunVa_Init(uint context, uint appid, string path, bool isTest, bool oversea) => 0;
        public void YunVaOnLogin(string tt, string gameServerId, string[] wildcard, int readStatus, Action<ImThirdLoginResp> response) { }
        public void SpeechSetLanguage(Yvimspeech_language lang, yvimspeech_outlanguage outLang) { }
        public void RecordStartRequest(string filePath, int speech, string ext) { }
        public void RecordStopRequest(Action<ImRecordStopResp> response, Action<ImUploadFileResp> upload, Action<ImSpeechStopResp> speech) { }
        public void UploadFileRequest(string filePath, string fileId, Action<ImUploadFileResp> response) { }
        public void SpeechStartRequest(string filePath, string ext, Action<ImSpeechStopResp> response, int type, string url) { }
        public void RecordStartPlayRequest(string filePath, string url, string ext, Action<ImRecordFinishPlayResp> response) { }
        public void RecordStopPlayRequest() { }
        public void DownLoadFileRequest(string url, string filePath, string fileId, Action<ImDownLoadFileResp> response, bool progress = false) { }
    }
}
