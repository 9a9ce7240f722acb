// Stands in for Unity's WWW and WWWForm: real HTTP through HttpClient, run off the frame.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly WebCall call;

        // A GET of the URL.
        public WWW(string url)
        {
            call = new WebCall("GET", url, null, null);
        }

        // A POST of the form's data with its headers.
        public WWW(string url, WWWForm form)
        {
            call = new WebCall("POST", url, form.data, form.headers);
        }

        public bool isDone { get { return call.isDone; } }

        public override bool keepWaiting { get { return !call.isDone; } }

        // null while loading and on success; else the failure or the HTTP status, e.g. "404 Not Found".
        public string error
        {
            get
            {
                if (!call.isDone)
                    return null;
                if (call.networkError != null)
                    return call.networkError;
                return call.responseCode >= 400 ? call.responseCode + " " + call.reason : null;
            }
        }

        public byte[] bytes { get { return call.isDone ? call.data : new byte[0]; } }

        public int bytesDownloaded { get { return bytes.Length; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public void Dispose()
        {
            call.Abort();
        }
    }

    public class WWWForm
    {
        // No field is added by any caller: the body is empty.
        public byte[] data { get { return new byte[0]; } }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
