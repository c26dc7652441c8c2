using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace RalraTo.Manager
{
    /// <summary>
    /// HTTP posts whose replies come back on the main thread.
    /// </summary>
    public class HttpManager : MonoBehaviour
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Posts the form (application/x-www-form-urlencoded) and calls onText with the reply text
        /// on a later frame; a failed post or an HTTP error status is logged and not called back.
        /// </summary>
        public void HttpPost(string url, Dictionary<string, string> form, Action<string> onText)
        {
            StartCoroutine(Post(url, PostAsync(url, form), onText));
        }

        private static async Task<string> PostAsync(string url, Dictionary<string, string> form)
        {
            using (HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form)).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

        private IEnumerator Post(string url, Task<string> post, Action<string> onText)
        {
            while (!post.IsCompleted)
            {
                yield return null;
            }
            if (post.IsCompletedSuccessfully)
            {
                onText(post.Result);
            }
            else
            {
                Util.LogError("HttpPost " + url + " failed: " + post.Exception.GetBaseException().Message);
            }
        }
    }
}
