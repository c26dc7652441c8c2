/*
 * Parses a custom push message from JSON into title, text, custom and extra values and passes them
 * to doOnReceiveCustomMesage. CreateSDKManager creates one persistent GameObject carrying this
 * component and keeps it in obj so that later calls reuse it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XGSDKMiniJSON;

public class MessageCallback : MonoBehaviour
{
	public static GameObject obj;
	// Use this for initialization
	void Start ()
	{
	    Debug.Log("MessageCallback start");
	}
	
	public static void CreateSDKManager(){
		Debug.Log ("CreateMessageSDKManager start");
	    // Reuses the existing object; its one MessageCallback component is added with it.
	    if(null == obj) {
	        obj = new GameObject("MessageCallback");
	        obj.AddComponent<MessageCallback>();
	    }
	    // This also runs when the object is reused, and it keeps the object alive across scene
	    // loads.
	    DontDestroyOnLoad(obj);
	    Debug.Log ("CreateMessageSDKManager end");
	}

	 public void onReceiveCustomMessage(string msgJson)  
    {  
          Debug.Log ("onReceiveCustom, custom msg: "+msgJson); 
          // Input that is not a JSON object leaves dict null, and a missing key throws on the
          // lookups below.
          Dictionary<string,object> dict  = Json.Deserialize(msgJson) as Dictionary<string,object>;
          string title  = dict["title"] as string;
          string text= dict["text"] as string;
          string custom = dict["custom"] as string;  

            // Each extra value becomes text: for example, 3 gives "3" and true gives "True". An
            // extra that is not an object yields a null dictionary.
            Dictionary<string,string> extra = (dict["extra"] as Dictionary<string,object>)?.ToDictionary(kv => kv.Key, kv => System.Convert.ToString(kv.Value)); 

          Debug.Log ("title : " + title + ", text : " + text + ", custom : " +custom + ", extra : "+extra );   
          doOnReceiveCustomMesage (title, text, custom, extra);
         } 

       public void doOnReceiveCustomMesage(string title, string text, string custom, Dictionary<string,string> extra) {  
          string msg = "title : " + title + ", text : " + text + ", custom : " + custom + ", extra : "+extra;  
         }  

}
