/*
 * Static helpers called from Lua that hand voice recording and playback to SDKManager and the
 * YunVaImSDK instance, then report results to a Lua callback. FinishVoiceRecord chains two
 * asynchronous steps: the SDK stops the recording, then converts the saved file to text. Locals
 * captured by both closures carry the duration from the first step into the second.
 * PlayVoiceRecord downloads a url into AppConst.YAYA_RESOURCE_PATH and plays the local copy. Every
 * callback checks func for null, so Lua can pass nil when it wants no notification.
 */
using System;
using UnityEngine;
using LuaInterface;
using System.IO;
using YunvaIM;
using RalraTo.SDK;

namespace RalraTo
{
	namespace Tool
	{
    	public class Voice
    	{
    		public Voice ()
    		{
    		}

            /**
		     * lua测试
		     */
        	[NoToLuaAttribute]
    		public static void Test()
    		{
    			Util.Log("test voice ");
    		}


            // 开始录制
            public static void StartVoiceRecord(string ext)
            {
                SDKManager.Instance.StartVoiceRecord(ext);
            }

            // 取消录制
            public static void CancelVoiceRecord()
            {
                SDKManager.Instance.CancelVoiceRecord();
            }

            //停止录制
            public static void FinishVoiceRecord(LuaFunction func)
            {
                // Both closures below capture these locals; recordTime is set in callBack before
                // recognition starts, so stopRecoginzeResp reports the recorded duration.
                string recordResult = string.Empty;
                var recordUrl = string.Empty;
                var recordTime = 0f;

                // Runs after the recognition request started by callBack below. A result of 0 calls func
                // with (0, url, seconds, text, ext); any other result calls it with (-1, url,
                // seconds, empty text, ext).
                Action<ImSpeechStopResp> stopRecoginzeResp = delegate (ImSpeechStopResp data)
                {
                    if (data.result == 0)
                    {
                        Debug.Log("识别成功，识别内容:" + data.text + " url : " + data.url + " ext:" + data.ext);
                        recordResult = data.text;
                        recordUrl = data.url;

                        if (func != null)
                        {
                            Util.Log("上传成功:" + recordUrl);
                            func.Call(new object[] { 0, recordUrl, recordTime, recordResult, data.ext });
                        }
                    }
                    else
                    {
                        if (func != null)
                        {
                            func.Call(new object[] { -1, data.url, recordTime, string.Empty, data.ext });
                        }
                        Debug.Log("识别失败，原因:" + data.msg);
                    }

                };

    			// Runs when the SDK finishes recording. Result 0 starts text recognition on the
    			// saved file and passes ext through. Any other result calls func with (-2, empty,
    			// recordTime), and recordTime is still 0 then because it is only assigned on
    			// success.
    			Action<ImRecordStopResp> callBack = delegate (ImRecordStopResp data) {
					if (data.result == 0)
					{
						Debug.Log("停止录音返回:" + data.strfilepath + "  ext:" + data.ext + "  result :" + data.result + "  data.msg:" + data.msg);

						//连续语音识别
						recordTime = data.time;
						SDKManager.Instance.TranslatingVoiceToText(data.strfilepath, data.ext, stopRecoginzeResp);

					}
					else
					{

						if (func != null)
							func.Call(new object[] {-2, string.Empty, recordTime });
						Util.LogError("停止录音返回失败:" + data.strfilepath + "  ext:" + data.ext + "  result :" + data.result + "  data.msg:" + data.msg);

					}
				};
                // Returns at once; func is only called later from inside the SDK callbacks.
                SDKManager.Instance.FinishVoiceRecord(callBack);
            }

            /// <summary>
            /// Expects args[0] to be a LuaFunction and args[1] to be something whose string parses
            /// as an int. For example, "42" gives id 42, which is appended to a fixed address. A
            /// non-numeric args[1] throws FormatException, and a non-function args[0] leaves lf
            /// null.
            /// </summary>
            static void doSubAction(params object[] args)
            {
                LuaFunction lf = args[0] as LuaFunction;

                int id = int.Parse(args[1].ToString());

                lf.Call(new object[] { 0,  "http://www.helloworld.net/"+id,  id, "内网测试语音返回结果内网测试语音返回结果内网测试语音返回结果" });
            }

            // 停止播放
            public static void StopPlaying()
            {
                YunVaImSDK.instance.RecordStopPlayRequest();
            }

            /// <summary>
            /// func receives (url, status). "1" means the download finished and playback is
            /// starting, "2" means playback finished, and "0" means the download or playback failed.
            /// </summary>
            public static void PlayVoiceRecord(string url, LuaFunction func)
            {
                // The folder must exist before the download so the SDK can write recordPath into
                // it.
                if (!Directory.Exists(AppConst.YAYA_RESOURCE_PATH))
                {
                    Directory.CreateDirectory(AppConst.YAYA_RESOURCE_PATH);
                }

                // For a url ending in /abc.amr, recordName is "abc.amr" and recordPath is the
                // folder plus "abc.amr". This is plain concatenation, so YAYA_RESOURCE_PATH has to
                // end with a separator.
                string recordName = Path.GetFileName(url);
                var recordPath = AppConst.YAYA_RESOURCE_PATH + recordName;
                YunvaIM.YunVaImSDK.instance.DownLoadFileRequest(
                                                url,
                                                recordPath,
                                                recordName,
                                                delegate (ImDownLoadFileResp downloadResp) {
                                                    if (downloadResp.result == 0)
                                                    {
                                                        if (func != null)
                                                            func.Call(new object[] { url, "1" });

                                                        Action<YunvaIM.ImRecordFinishPlayResp> callBack = delegate (ImRecordFinishPlayResp data) {
                                                          if (data.result == 0)
                                                          {
                                                              if (func != null)
                                                              {
                                                                  func.Call(new object[] { url, "2" });
                                                              }

                                                          }
                                                          else
                                                          {
                                                              if (func != null)
                                                              {
                                                                  func.Call(new object[] { url, "0" });
                                                              }
                                                          }
                                                        };

                                                        // Playback starts only after a successful download
                                                        // and reads the local copy, not the url.
                                                        YunvaIM.YunVaImSDK.instance.RecordStartPlayRequest(recordPath, string.Empty, string.Empty, callBack);

                                                    }
                                                    else
                                                    {
                                                        Debug.Log("下载失败");
                                                        if (func != null)
                                                            func.Call(new object[] { url, "0" });
                                                    }
                                                });
            }

            [NoToLuaAttribute]
            public static void PlayRemoteVoiceRecord(string recordPath, LuaFunction func)
            {
                // func receives only recordPath whether playback succeeded or failed; the two
                // cases differ only in the log line.
                Action<YunvaIM.ImRecordFinishPlayResp> callBack = delegate (ImRecordFinishPlayResp data)
                {
                    if (data.result == 0)
                    {
                        Debug.Log("播放成功");
                        if (func != null)
                        {
                            func.Call(new object[] { recordPath });
                        }
                    }
                    else
                    {
                        Debug.Log("播放失败");
                        if (func != null)
                        {
                            func.Call(new object[] { recordPath });
                        }
                    }

                };

                SDKManager.Instance.PlayVoiceRecord(recordPath, callBack);
            }
    	}
    }
}
