/*
 * Sends HTTP POST and GET requests and hands the outcome as a string to either the success
 * callback or the failure callback. The overloads differ only in whether they carry one extra
 * header name and its value.
 */
using System;

namespace Common.Client
{
    public interface IHttpConnection
    {
        void SendPost(string url, string data, Action<string> successCallback, Action<string> failedCallback);

        void SendPost(string url, string data, string header, string headerValue, Action<string> successCallback, Action<string> failedCallback);

        void SendGet(string url, string header, string headerValue, Action<string> successCallback, Action<string> failedCallback);

        void SendGet(string url, Action<string> successCallback, Action<string> failedCallback);
    }
}
