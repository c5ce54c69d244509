using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Torronor
{
    /// <summary>
    /// Sends the ad client's GET requests to serverUrl, the server address that the scene sets.
    /// </summary>
    public class HTTPClientMain : SingletonGame<HTTPClientMain>
    {
        public string serverUrl;

        public void GET(string route, Dictionary<string, string> data, Action<HTTPResponse> callback)
        {
            StartCoroutine(Request(serverUrl + route + HTTPData.GenerateURL(data), callback));
        }

        IEnumerator Request(string url, Action<HTTPResponse> callback)
        {
            var www = new WWW(url);
            yield return www;
            // The body on success, null on error.
            callback(new HTTPResponse { json = www.error == null ? www.text : null });
        }
    }

    public class HTTPResponse
    {
        public string json;
    }
}
