/*
 * Sends GET and POST requests with UnityWebRequest as coroutines on this object and reports the
 * response text or an error string through callbacks. Every public send builds the request,
 * optionally sets one header, and hands it to SendCycle. SendCycle enforces its own ten-second
 * limit by counting frame time; when the limit runs out it raises OnTimedout before calling the
 * failure callback.
 */
using Common.Client;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace DrataVia
{
    public class Http : BaseObj, IHttpConnection
    {
        private const int REQUEST_TIMEOUT_SEC = 10;
        /// <summary>
        /// Starts with an empty handler, so raising the event never hits a null delegate.
        /// </summary>
        public event Action OnTimedout = () => { };
        public void SendPost(string url, string data, Action<string> successCallback, Action<string> failedCallback)
        {
            var www = PostJson(url, data);
            StartCoroutine(SendCycle(www, res => successCallback(res.text), failedCallback));
        }

        public static UnityWebRequest PostJson(string uri, string postData)
        {
            var request = new UnityWebRequest(uri, "POST");
            byte[] data = null;
            // A null or empty body leaves data null, so the request carries no bytes.
            if (!string.IsNullOrEmpty(postData))
                data = Encoding.UTF8.GetBytes(postData);

            request.uploadHandler = new UploadHandlerRaw(data);
            request.uploadHandler.contentType = "application/json";
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public void SendPost(string url, string data, string header, string headerValue, Action<string> successCallback, Action<string> failedCallback)
        {
            var www = PostJson(url, data);
            // The header must be set before StartCoroutine, because the coroutine runs up to its
            // first yield at once and sends the request there.
            www.SetRequestHeader(header, headerValue);
            StartCoroutine(SendCycle(www, res => successCallback(res.text), failedCallback));
        }

        public void SendGet(string url, string header, string headerValue, Action<string> successCallback, Action<string> failedCallback)
        {
            var www = UnityWebRequest.Get(url);
            www.SetRequestHeader(header, headerValue);
            StartCoroutine(SendCycle(www, res => successCallback(res.text), failedCallback));
        }

        public void SendGet(string url, Action<string> successCallback, Action<string> failedCallback)
        {
            UnityWebRequest www = UnityWebRequest.Get(url);
            StartCoroutine(SendCycle(www, res => successCallback(res.text), failedCallback));
        }

        private IEnumerator SendCycle(UnityWebRequest www, Action<DownloadHandler> successCallback, Action<string> failedCallback)
        {
            www.downloadHandler = new DownloadHandlerBuffer();

            // Counts down by Time.deltaTime once per frame, so the limit follows scaled game time,
            // not wall-clock time.
            float timeoutCounter = REQUEST_TIMEOUT_SEC;

            var op = www.SendWebRequest();
            while (!op.isDone && timeoutCounter > 0f)
            {
                yield return null;
                timeoutCounter -= Time.deltaTime;
            }

            if (!op.isDone)
            {
                OnTimedout();
                failedCallback(string.Format("Timedout {0}", REQUEST_TIMEOUT_SEC));
                yield break;
            }

            // A non-null error is reported as the response code and the error text joined by a
            // space.
            if (www.error != null)
            {
                failedCallback(string.Format("{0} {1}", www.responseCode, www.error));
            }
            else
            {
                successCallback(www.downloadHandler);
            }
        }
    }
}
