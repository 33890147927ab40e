/*
 * Sends the same kinds of GET and JSON POST requests as Http, but tracks failures. Each failed
 * request goes through HandleError, whether it is a network or HTTP error or a body that does not
 * parse as JSON. HandleError bumps a counter, reports an analytics event and calls the failure
 * callback. A successful, parseable response resets the counter, so ConnectionError reports ten or
 * more failures in a row. A 401 also forces the backend to initialise again before the failure is
 * reported.
 */
using Common.Client;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace DrataVia
{
    public class HttpAdv : BaseObj, IHttpConnection
    {

        public bool ConnectionError
        {
            get
            {
                // Compared with >=, so the tenth straight failure already sets it.
                return failedRequestCount >= FailedRequestThreshold;
            }
        }
        private const int FailedRequestThreshold = 10;
        private int failedRequestCount = 0;

        public void SendGet(string url, Action<string> successCallback, Action<string> failedCallback)
        {
            UnityWebRequest www = UnityWebRequest.Get(url);
            StartCoroutine(SendCycle(www, successCallback, failedCallback));
        }

        public void SendGet(string url, string header, string headerValue, Action<string> successCallback, Action<string> failedCallback)
        {
            UnityWebRequest www = UnityWebRequest.Get(url);
            www.SetRequestHeader(header, headerValue);

            StartCoroutine(SendCycle(www, successCallback, failedCallback));
        }

        public void SendPost(string url, string data, Action<string> successCallback, Action<string> failedCallback)
        {
            var www = PostJson(url, data);
            StartCoroutine(SendCycle(www, successCallback, failedCallback));
        }

        public void SendPost(string url, string data, string header, string headerValue, Action<string> successCallback, Action<string> failedCallback)
        {
            var www = PostJson(url, data);
            www.SetRequestHeader(header, headerValue);
            StartCoroutine(SendCycle(www, successCallback, failedCallback));
        }

        private IEnumerator SendCycle(UnityWebRequest www, Action<string> successCallback, Action<string> failedCallback)
        {
            // Uses UnityWebRequest's own 30-second timeout instead of a frame counter.
            www.timeout = 30;

            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                var code = www.responseCode;
                var err = www.error;
                if (code == 401)
                {
                    Debug.LogError("code = 401");
                    var eventName = "starting_code401";
                    // The analytics calls are skipped when App.Analytics is null; the backend
                    // reinitialisation runs either way.
                    App.Analytics?.DebugEvent(eventName);
                    App.Analytics?.ForceSend();
                    App.Backend.force = true;
                    App.Backend.Initialize();
                }

                // The code and error text are read into locals first, because the request is
                // disposed before the error is handled.
                www.Dispose();
                HandleError(failedCallback, err, code);
            }
            else
            {
                var url = www.url;
                var res = www.downloadHandler.text;
                www.Dispose();
                // A body that Json.Deserialize cannot turn into an object counts as a failure with
                // code 0. Its message carries the body and the URL.
                if (Json.Deserialize(res) != null)
                {
                    successCallback(res);
                    // The counter resets only after the callback returns, so an exception thrown
                    // inside the callback leaves the count unchanged.
                    failedRequestCount = 0;
                }
                else
                {
                    HandleError(failedCallback, "Invalid json = " + res + " " + url, 0);
                }
            }
        }

        private void HandleError(Action<string> failedCallback, string errMsg, long code)
        {
            failedRequestCount++;
            Debug.LogWarningFormat("Http Failed Request Count \"{0}\"", failedRequestCount);
            var eventName = "starting_HttpFailedRequest";
            var param = new Dictionary<string, object>();
            param.Add("Failed_Request_Count", failedRequestCount);
            param.Add("Code", code);
            param.Add("Error_Message", errMsg);

            App.Analytics?.DebugEvent(eventName, param);
            App.Analytics?.ForceSend();

            // The caller gets "code message", for example "0 Invalid json = ..." for a bad body.
            failedCallback(string.Format("{0} {1}", code, errMsg));
        }

        public static UnityWebRequest PostJson(string uri, string postData)
        {
            UnityWebRequest request = new UnityWebRequest(uri, "POST");
            byte[] data = null;
            if (!string.IsNullOrEmpty(postData))
                data = Encoding.UTF8.GetBytes(postData);

            request.uploadHandler = new UploadHandlerRaw(data);
            request.uploadHandler.contentType = "application/json";
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }
    }
}
