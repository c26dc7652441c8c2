/*
 * Forwards push, tag, alias and local-notification requests to a Java wrapper class over Unity's
 * Android bridge. Each public method names a Java method and passes its arguments through
 * callSdkApi, which discards any result, or callRetSdkApi, which returns the Java method's string
 * so the alias and notification methods can turn it into a bool.
 */
using UnityEngine;

/// <summary>
/// message sdk instance
/// provides interfaces for push messages, tags, aliases and local notifications
/// </summary>

namespace MessageSDK
{
public class instance:MonoBehaviour
{
	/// <summary>
	/// This name is looked up on every call, so it must match the wrapper class in the Android
	/// build.
	/// </summary>
	private const string SDK_JAVA_CLASS = "com.xgsdk.client.message.unity3d.MessageUnity3DWrapper";

	private void Awake()
	{
	}
		//调用成功与否不返回信息		
		private static void callSdkApi(string apiName, params object[] args) {
			Debug.Log("callSdkApi is ----------- "+apiName +",class name:" + SDK_JAVA_CLASS);

			// The Java class handle and the instance are disposed after each call, and the instance
			// is fetched again every time.
			using (AndroidJavaClass xg = new AndroidJavaClass(SDK_JAVA_CLASS)){
				using AndroidJavaObject xgunity3d = xg.CallStatic<AndroidJavaObject>("getInstance");
				// The params array is passed on as it is, so the count and types of its elements
				// decide which Java method signature is called.
				xgunity3d.Call(apiName, args);
			}
		}

		
		//调用成功与否返回true/false
		private static string callRetSdkApi(string apiName, params object[] args) {

			Debug.Log("call xgsdk callRetSdkApi...");
			string ret = string.Empty;

			Debug.Log("callback is ----------- "+apiName);

			using (AndroidJavaClass xg = new AndroidJavaClass(SDK_JAVA_CLASS)){
				using AndroidJavaObject xgunity3d = xg.CallStatic<AndroidJavaObject>("getInstance");
				// 注：此处修改为接收返回值
				ret = xgunity3d.Call<string>(apiName, args);
			
			}

			Debug.Log("callRetSdkApi is ----------- "+apiName+",ret:"+ret);
			return ret;
		}




		public static void setCallback(){
			Debug.Log("call message setCallback...");
			callSdkApi("setCallback");
		}

		public static void startXGMsgPush(string uid){
			callSdkApi("startXGMsgPush", uid);
		}
		public static  void addTag(string tags) {
			Debug.Log("start to add tag");
			callSdkApi("addTag",tags);
		}

		public static  void deleteTag(string tags) {
			Debug.Log("start to deleteTag");
			callSdkApi("deleteTag",tags);
		}
		public static void updateTag(string tags) {
			Debug.Log("start to updateTag");
			callSdkApi("updateTag",tags);
		}
		public static void listTag() {
			Debug.Log("start to listTag");
			callSdkApi("listTag");
		}

		public static bool addExclusiveAlias(string exclusiveAlias, string aliasType) {
			Debug.Log("start to addExclusiveAlias");
			string ret = callRetSdkApi("addExclusiveAlias",exclusiveAlias,aliasType);
			// Convert.ToBoolean accepts "true" or "false" in any case, and any other text throws
			// FormatException, so the Java side must answer with one of those.
			return System.Convert.ToBoolean(ret);
			}

		public static bool addAlias(string alias, string aliasType) {
			Debug.Log("start to addAlias");
			string ret = callRetSdkApi("addAlias",alias,aliasType);
			return System.Convert.ToBoolean(ret);
		}

		public static bool removeAlias(string alias, string aliasType)  {
			Debug.Log("start to removeAlias");
			string ret = callRetSdkApi("removeAlias",alias,aliasType);
			return System.Convert.ToBoolean(ret);
		}

		/*添加本地通知*/

		public static bool addLocalNotification(int year, int month, int date, int hourOfDay, int minute, int second, int repeatNum, int repeatInterval, int repeatUnit) {
	   		Debug.Log("start to addLocalNotification");
			// The nine ints are boxed into the params array in this order, so the Java method has
			// to take nine int parameters in the same order.
			string ret = callRetSdkApi("addLocalNotification",year,month,date,hourOfDay,minute,second,repeatNum,repeatInterval,repeatUnit);
			return System.Convert.ToBoolean(ret);
		}
}
}
