using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// HTTP posts whose replies come back on the main thread.
    /// </summary>
    public class HttpManager : MonoBehaviour
    {
        public void HttpPost(string url, Dictionary<string, string> form, Action<string> onText)
        {
        }
    }
}
